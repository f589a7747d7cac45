using belsaTixWPF_Installer.Models;
using System.Diagnostics;
using System.Security.Principal;

namespace belsaTixWPF_Installer.Helpers
{
    /// <summary>
    /// Collection of Helpers, о процессах, установщике
    /// </summary>
    public class H_Process
    {
        /// <summary>
        /// Проверка на elevate запуск bundle.exe
        /// </summary>
        public static bool IsElevated => WindowsIdentity.GetCurrent().Owner.IsWellKnown(WellKnownSidType.BuiltinAdministratorsSid);

        /// <summary>
        /// Перезапуск bundle.exe В привилегированном режиме (для установки)
        /// </summary>
        public static void RestartBundleWithElevatedPrivileges(string Programpath, string? Arguments = null, Model Model = null)
        {
            // перезапускаем выполнение bundle.exe В привилегированном режиме
            // нужно для совместимости со старыми версиями .NET Framework и VC++ Runtine
            // если эти компоненты отсутствую в системе - необходимо их установить
            // установка из под обычного пользователя вызывает ошибку

            // копируем параметры запуска программы
            string[] argsArray = Environment.GetCommandLineArgs().Skip(1).ToArray();
            // Explicit Arguments replace the original ones. Otherwise this process's arguments are
            // rejoined with single spaces, so an argument that held spaces arrives split. Verb
            // "runas" needs UseShellExecute true. If the elevation prompt is refused,
            // Process.Start throws and the exit steps below are not reached.
            var startInfo = new ProcessStartInfo
            {
                FileName = Programpath,
                UseShellExecute = true,
                // запрос прав администратора
                Verb = "runas",
                // передаём все аргументы из массива argsArray
                Arguments = Arguments ?? String.Join(" ", argsArray)
            };
            // запускаем процесс в привилегированном режиме
            // этот вызов должен насильно кинуть пользователю диалог контроля учётных записей
            Process.Start(startInfo);
            // завершаем работу движка установщика
            Model?.Engine.Quit(0);
            // и закрываем выполняемый bundle.exe
            Environment.Exit(0);
        }
    }

}
