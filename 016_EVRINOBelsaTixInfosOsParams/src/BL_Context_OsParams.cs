namespace EVRINO.BelsaTix.Infos.OsParams
{
    /// <summary>
    /// Контекст параметров ОС: the load readers keep a counter between calls, so each owner of a
    /// context gets its own.
    /// </summary>
    public class BL_Context_OsParams
    {
        public Sysinfo_Cpu Sysinfo_Cpu { get; } = new Sysinfo_Cpu();
        public Sysinfo_Ram Sysinfo_Ram { get; } = new Sysinfo_Ram();
        public Sysinfo_Disk Sysinfo_Disk { get; } = new Sysinfo_Disk();
    }
}
