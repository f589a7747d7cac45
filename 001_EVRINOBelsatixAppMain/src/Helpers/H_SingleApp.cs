using System;
using System.Linq;
using System.Threading;
using System.Windows;

namespace EVRINO.Belsatix.App.Main.Helpers
{
    /// <summary>
    /// Keeps one running copy per machine, or per user when uniquePerUser is set, through a named
    /// system event; a second copy signals the first and exits.
    /// </summary>
    public static class H_SingleApp
    {
        private static bool AlreadyProcessedOnThisInstance = false;

        internal static void CheckForSecondRun(string appName, bool uniquePerUser = true)
        {
            // Guard so that repeat calls in the same process do not register a second wait.
            if (AlreadyProcessedOnThisInstance)
                return;

            AlreadyProcessedOnThisInstance = true;

            Application currentApp = System.Windows.Application.Current;

            // Добавим PC Имя и Пользователя Windows в имя EventName
            string EventIbName = uniquePerUser
                ? $"{appName}-{Environment.MachineName}-{Environment.UserDomainName}-{Environment.UserName}"
                : appName + "-" + Environment.MachineName;

            // Попытка получить событие уже запущенного экземпляра по имени
            bool createNew = true;
            EventWaitHandle? eventUserApp = null;
            try
            {
                // If this succeeds, another process has already created the event, so this process
                // is the second copy.
                eventUserApp = EventWaitHandle.OpenExisting(EventIbName);
            }
            catch
            {
                // Если получение события прошло неудачно, то это первый запуск
                createNew = false;
            }

            if (createNew)
            {
                if (eventUserApp != null)
                {
                    // Поднимаем событие для программы предыдущего запуска
                    ActivateFirstInstanceWindow(eventUserApp);
                }
                // Закрываем местную программу
                Environment.Exit(0);
            }

            // Регистрируем ожидание события для первого экземпляра
            RegisterFirstInstanceWindowActivation(currentApp, EventIbName);
        }

        /// <summary>
        /// Поднимаем событие первого экземпляра приложения
        /// </summary>
        /// <param name="eventWaitHandle"></param>
        private static void ActivateFirstInstanceWindow(System.Threading.EventWaitHandle eventWaitHandle)
        {
            eventWaitHandle.Set();
        }

        /// <summary>
        /// Создаём именованное событие и регистрируем ожидание на нём
        /// </summary>
        private static void RegisterFirstInstanceWindowActivation(Application app, string eventName)
        {
            var eventWaitHandle = new EventWaitHandle(false, EventResetMode.AutoReset, eventName);
            // Waits with no timeout and with executeOnlyOnce false, so every later launch raises
            // the existing window again.
            ThreadPool.RegisterWaitForSingleObject(eventWaitHandle, WaitOrTimerCallback, app, Timeout.Infinite, false);
            // Closes only this handle; the wait registration keeps its own handle, so signals from
            // later copies still arrive.
            eventWaitHandle.Close();
        }

        /// <summary>
        /// Вывод на переднем плане первого запущеного экземпляра приложения
        /// </summary>
        /// <param name="state"></param>
        /// <param name="timedOut"></param>
        private static void WaitOrTimerCallback(object? state, bool timedOut)
        {
            if (state != null)
            {
                Application application = (Application)state;
                // The callback runs on a thread-pool thread, so the window is touched only through
                // the UI dispatcher.
                application.Dispatcher.BeginInvoke(() =>
                {
                    MainWindow? mainWindow = Application.Current.Windows.OfType<MainWindow>().FirstOrDefault();

                    if (mainWindow != null)
                    {
                        mainWindow.TaskbarIconMenu_Show(typeof(H_SingleApp), new RoutedEventArgs());
                    }
                    else
                    {
                        Application.Current.MainWindow.Activate();
                    }
                });
            }
        }
    }
}
