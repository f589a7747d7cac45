/*
 * Probes the settings database and the log database by creating an operations object, building its
 * query and reading the first row. Any exception during the read yields false. A successful read
 * returns true even when the table is empty.
 */
using System.Linq;
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.Common;
using EVRINO.Belsatix.Database.Opers;
using EVRINO.Belsatix.Database_Logs;

namespace EVRINO.Belsatix.Busines.Helpers;

public static class H_Setups_Check
{
    /// <summary>
    /// Проверить работоспособность таблицы с настройками
    /// </summary>
    /// <returns></returns>
    public static bool CheckDbCorrect()
    {
        // The object is created before the try, so an exception from its constructor reaches the
        // caller instead of producing false.
        using var U = new SetupCheck_oper();
        try
        {
            var O = U.GetQuery();
            var R = O.FirstOrDefault();
            return true;
        }
        catch (System.Exception ex)
        {
            var log = AppLog.CreateLogger(typeof(H_Setups_Check));
            log.LogWarning(ex,"База данных недоступна.");
            return false;
        }
    }

    /// <summary>
    /// Проверить работоспособность таблицы с настройками
    /// </summary>
    /// <returns></returns>
    public static bool CheckDbCorrect_Logs()
    {
        using var U = new Log_oper();
        try
        {
            var O = U.GetQuery();
            var R = O.FirstOrDefault();
            return true;
        }
        catch (System.Exception)
        {
            return false;
        }
    }
}
