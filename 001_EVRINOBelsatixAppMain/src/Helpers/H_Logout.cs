/*
 * Logs the user out. It first removes the device record from the server when both device IDs are
 * set, then stops the VPN and clears the stored session. After that it deletes the locally stored
 * online entities and resets the status timestamps and flags in the app config. H_Logs copies the
 * SQLite log database into a backup file.
 */
using System.IO;
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.Busines;
using EVRINO.Belsatix.Busines.Helpers;
using EVRINO.Belsatix.Common;

namespace EVRINO.Belsatix.App.Main.Helpers
{
    internal static class H_Logout_WFP
    {
        private static readonly ILogger _log = AppLog.CreateLogger(typeof(H_Logout_WFP));

        public static void Logout()
        {
            BL_Context context;

            // Удаление устройства с сервера
            if (AppConfigWPF.DeviceID_ID != null && !string.IsNullOrWhiteSpace(AppConfigWPF.DeviceID))
            {
                Devices Devices = new Devices();
                // The result is not checked, so logout continues whether or not the server removal
                // succeeds.
                bool result = Devices.RemoveDevice((int)AppConfigWPF.DeviceID_ID, AppConfigWPF.DeviceID);
            }

            // Остановка VPN
            H_Vpn.StopVpn();

            // Удаление сессии с машины и очистка полей
            H_Logout.Logout();

            // Удаление только онлайн сущностей
            context = new BL_Context();
            // The delete calls run after the session is cleared, on a freshly created context.
            context.Devices.DeleteAll();
            context.Reports.DeleteAll();
            context.Talks_AI.DeleteAll();
            context.Setups.DeleteAll();

            // Сброс конфига
            context = new BL_Context();
            // Nulling the last-update timestamps and clearing the AI and VPN flags leaves no
            // status carried over to the next login.
            AppConfigWPF.ConnectedVpnServerID = null;
            AppConfigWPF.Status_DateLast_Chat = null;
            AppConfigWPF.Status_DateLast_Devices_Update = null;
            AppConfigWPF.Status_DateLast_Notifications = null;
            AppConfigWPF.Status_DateLast_Servers_Update = null;
            AppConfigWPF.Status_DateLast_Subscriptions = null;
            AppConfigWPF.Status_FlagAi = false;
            AppConfigWPF.Status_FlagVpn = false;
        }
    }

    class H_Logs
    {
        public static void Backup_Sqlite()
        {
            // Открытие исходной БД
            var sourceConnection = new Microsoft.Data.Sqlite.SqliteConnection(AppConfig.ConnectionString_Logs);
            // "log" is a relative path, so the backup file lands under the process's current
            // directory. The same file name is written on every run.
            sourceConnection.Open();

            // Путь к файлу резервной копии
            var backupPath = Path.Combine("log", "BackupSample.db");
            // Подключение к backup-файлу
            var backupConnection = new Microsoft.Data.Sqlite.SqliteConnection($"Data Source={backupPath}");

            // Резервное копирование
            sourceConnection.BackupDatabase(backupConnection);
        }
    }
}
