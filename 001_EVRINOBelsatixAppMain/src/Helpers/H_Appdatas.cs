using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.Busines;
using EVRINO.BelsaTix.Infos.OsParams;

namespace EVRINO.Belsatix.App.Main.Helpers;

/// <summary>
/// Collects system and database data into the shared app state.
/// </summary>
public static class H_Appdatas
{
    private static readonly BL_Context_OsParams bl_osparams = new BL_Context_OsParams();
    private static BL_Context bl = new BL_Context();

    /// <summary>
    /// Получение информаци о системе. 
    /// Эти данные не предпологают проверки на существование БД
    /// </summary>
    public static void GetAndSaveDatas_Static()
    {
        AppDatas_Os.Cpu_Name = Sysinfo_Cpu.Get_CPU_Name();
        AppDatas_Os.Ram_Size = Sysinfo_Ram.Get_RAM_Capacity_GB();
        AppDatas_Os.Video_Name = Sysinfo_Video.Get_GPU_Name() ?? string.Empty;
        AppDatas_Os.Os_Name = Sysinfo_Os.Get_OS_FullName();
        AppDatas_Os.Os_Bit = Sysinfo_Os.Get_OS_Bit();
    }

    /// <summary>
    /// Получение информаци, которые предпологают проверки на существование БД
    /// В этом методе НЕ обрабатываются исключения
    /// </summary>
    public static void GetAndSaveDatas_AfterLogin()
    {
        // Creates a new context on each call so data read after login reflects the current
        // database.
        bl = new BL_Context();

        AppVars.List_LocalReports = bl.Reports.GetList();
        AppDatas_Api.ClientData = bl.Clients.GetClientData();
    }
}
