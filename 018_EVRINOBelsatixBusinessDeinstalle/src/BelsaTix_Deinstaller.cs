using EVRINO.Belsatix.Business_Deinstaller.Common;
using EVRINO.Belsatix.Business_Deinstaller.Common.EventArguments;
using EVRINO.Belsatix.Business_Deinstaller.Helpers;

namespace EVRINO.Belsatix.Business_Deinstaller
{
    /// <summary>
    /// Static entry point that runs the uninstall phases in a fixed order and reports progress only
    /// through the static events below. All state is static, so two concurrent runs would share
    /// CurrentPhaseName and BelsaTixInstallPath.
    /// </summary>
    public static class BelsaTix_Deinstaller
    {

        ///<summary>Имя текущей фазы</summary>
        public static string CurrentPhaseName = "";

        ///<summary>Путь к BelsaTix</summary>
        public static string? BelsaTixInstallPath = null;

        ///<summary>Путь к кешу установщика</summary>
        private static string? BelsaTixBundleCachePath = null;


        #region Events
        /// <summary>
        /// Событие начала операции
        /// </summary>
        public static EventHandler UninstallBegin { get; set; }

        /// <summary>
        /// Событие завершения операции
        /// </summary>
        public static EventHandler? UninstallEnd;
        /// <summary>
        /// Событие смены фазы
        /// </summary>
        public static EventHandler<PhaseChangedEventArgs>? PhaseChanged;
        /// <summary>
        /// Событие о выполнении
        /// </summary>
        public static EventHandler<ActionDoneEventArgs>? ActionDone;
        #endregion

        /// <summary>
        /// Метод, запускающий удаление BelsaTix
        /// </summary>
        public static void Uninstall()
        {
            // Subscribers get the begin event before any phase starts and before CurrentPhaseName
            // is reset.
            UninstallBegin?.Invoke(null, new EventArgs());
            CurrentPhaseName = "--Начало очистки--";
            // Reset so a path found by an earlier run is never reused; Prepare fills it again from
            // the registry or the default location.
            BelsaTixInstallPath = null;
            // Prepare must run first: it closes the app, stops the driver and the scheduled task
            // so files are not locked, and sets BelsaTixInstallPath, which DeleteFiles relies on.
            Prepare();        
            // Packages are uninstalled before files and registry cleanup, because the product
            // lookup reads the Installer registry keys that DeleteRegestry removes later.
            DeleteMsies();
            // Checked after DeleteMsies, so files are deleted once no matching Installer product
            // entry is left. If a package could not be uninstalled, the file phase is skipped.
            if (H_Regestry.GetMsiProducts().Count == 0)
                DeleteFiles();
            // Runs even when the file phase was skipped, so leftover registry entries are always
            // attempted.
            DeleteRegestry();
            // The end event fires before CurrentPhaseName changes to the final value, so handlers
            // still see the last phase name.
            UninstallEnd?.Invoke(null, new EventArgs());
            CurrentPhaseName = "--Конец очистки--";
        }
        public static void Prepare()
        {
            
            // Closes the app, stops the driver and the startup task, and decides which install
            // path the file phase will use.
            CurrentPhaseName = "--Фаза подготовки--";
            PhaseChanged?.Invoke(null, new PhaseChangedEventArgs(CurrentPhaseName, "Начата фаза подготовки к очистке!")); 
            string ActionName = "Поиск файлов BelsaTix--";
            // Closing is attempted only when an belsaTix process other than this one is running.
            if (H_Processes.CheckIfBelsaTixOpened())
            {
                H_Processes.KillBelsaTix();
                ActionDone?.Invoke(null, new ActionDoneEventArgs("--Закрытие belsaTix--", "belsaTix закрыт!"));
            }
            // StopDriver returns false when the service is missing or already stopped, so the
            // event is raised only for an actual stop.
            if (H_Processes.StopDriver())
            {
                ActionDone?.Invoke(null, new ActionDoneEventArgs("--Остановка драйвера--", "Драйвер belsaTix.sys отключен!"));
            }
            if (H_Scheduler.TaskExistance(AppConsts.BelsaTixTaskName))
            {
                H_Scheduler.RemoveBelsatixSchedulerTask(AppConsts.BelsaTixTaskName);
                ActionDone?.Invoke(null, new ActionDoneEventArgs("--Удаление запланированных задач--", $"Задача планировщика задач {AppConsts.BelsaTixTaskName} отменена!"));
            }
            // A registry path takes priority over the default location; if the key exists but has
            // no string "path" value, the default is used below.
            if (H_Regestry.CheckBelsaTixInSoftware())
            {
                ActionDone?.Invoke(null, new ActionDoneEventArgs(ActionName, "Обнаружены следы belsaTix в реестре!"));
                BelsaTixInstallPath = H_Regestry.GetBelsaTixInstallPath();
            }
            // At this point the path is null only when the registry gave none, so the default
            // under the roaming AppData folder is used.
            if(BelsaTixInstallPath == null)
            {
                BelsaTixInstallPath = App_SearchPaths.DeafualtInstallLocation;
                ActionDone?.Invoke(null, new ActionDoneEventArgs(ActionName, $"Проверка пути по умолчанию {BelsaTixInstallPath}!"));
            }
            else
                ActionDone?.Invoke(null, new ActionDoneEventArgs(ActionName, $"Проверка пути в реестре {BelsaTixInstallPath}!"));
            // The cache path is read here, before DeleteMsies removes the uninstall entry that holds it.
            BelsaTixBundleCachePath = H_Regestry.GetBelsaTixBundleCachePathString();


        }

        /// <summary>
        /// Метод для удаления файлов belsaTix
        /// </summary>
        public static void DeleteFiles()
        {
            
            string ActionName = "Удаление файлов--";
            CurrentPhaseName = "--Фаза удаления файлов--";
            PhaseChanged?.Invoke(null, new PhaseChangedEventArgs(CurrentPhaseName, $"Начата фаза удаления файлов!"));


            // Directory.Exists returns false for a null path, so this is skipped when no path is
            // known.
            if (Directory.Exists(BelsaTixInstallPath))
            {
                ActionDone?.Invoke(null, new ActionDoneEventArgs(ActionName, $"Найдены файлы belsaTix {BelsaTixInstallPath}!"));
                // DeleteAppFiles also returns true when the folder is already gone, but that case
                // is filtered out by the Exists check above.
                if (H_Files.DeleteAppFiles(BelsaTixInstallPath))
                {
                    ActionDone?.Invoke(null, new ActionDoneEventArgs(ActionName, $"Файлы приложения belsaTix {BelsaTixInstallPath} успешно удалены!"));
                }
            }

            // The delete helpers return true when the target is missing as well, so these messages
            // appear even when nothing was there to remove.
            if (H_Files.DeleteShorcutMenu())
            {
                ActionDone?.Invoke(null, new ActionDoneEventArgs(ActionName, $"Удален ярлык в меню пуск!"));
            }

            if(H_Files.DeleteShortcutDesktop())
            {
                ActionDone?.Invoke(null, new ActionDoneEventArgs(ActionName, $"Удален ярлык на рабочем столе!"));
            }

            if(H_Files.DeleteProxyKiller())
            {
                ActionDone?.Invoke(null, new ActionDoneEventArgs(ActionName, $"Автоматическое отключение прокси остановлено!"));
            }

            if(!string.IsNullOrEmpty(BelsaTixBundleCachePath) && H_Files.DeleteUninstallerCache(BelsaTixBundleCachePath))
            {
                ActionDone?.Invoke(null, new ActionDoneEventArgs(ActionName, $"Кеш установщика удален!"));
            }
        }

       

        /// <summary>
        /// Очистка реестра данных
        /// </summary>
        public static void DeleteRegestry()
        {
            string ActionName = "Очистка реестра--";
            CurrentPhaseName = "--Фаза очистки реестра--";
            // The phase name is passed as a literal here, so it must be kept in sync with
            // CurrentPhaseName by hand.
            PhaseChanged?.Invoke(null, new PhaseChangedEventArgs("--Фаза очистки реестра--", $"Начата фаза удаления файлов"));




            // The check runs first so the message appears only when the key was present before
            // removal.
            if (H_Regestry.CheckBelsaTixInSoftware() && H_Regestry.RemoveSoftwareReg())
                ActionDone?.Invoke(null, new ActionDoneEventArgs(ActionName, "Очистка реестра belsaTix!"));
           
            

            // Product key names from the Installer Products branch are also used as keys under
            // Features and as members under UpgradeCodes.
            var products = H_Regestry.GetProducts();
            if (products != null && products.Count > 0)
            {
                if (H_Regestry.RemoveProducts(products))
                {
                    ActionDone?.Invoke(null, new ActionDoneEventArgs(ActionName, "Очистка \"Product\" установленных пакетов belsaTix!"));
                }
                if (H_Regestry.RemoveFeatures(products))
                {
                    ActionDone?.Invoke(null, new ActionDoneEventArgs(ActionName, "Очистка \"Features\" установленных пакетов belsaTix!"));
                }
                // UpgradeCodes are matched against the product list, so they must be removed while
                // that list is still in hand, not after it is gone.
                if (H_Regestry.RemoveUpgradeCodes(products))
                {
                    ActionDone?.Invoke(null, new ActionDoneEventArgs(ActionName, "Очистка \"UpgradeCode\" установленных пакетов belsaTix!"));
                }
            }
            // Also called in DeleteMsies; the second call removes uninstall entries that a package
            // uninstall may have left behind.
            if (H_Regestry.RemoveAllBundles())
            {
                ActionDone?.Invoke(null, new ActionDoneEventArgs(ActionName, "Очистка данных кеша!"));
            }

        }

        /// <summary>
        /// Метод для удаления установленных пакетов msi
        /// </summary>
        public static void DeleteMsies()
        {
            string ActionName = "Удаление пакетов--";
            CurrentPhaseName = "--Фаза удаления пакетов--";
            PhaseChanged?.Invoke(null, new PhaseChangedEventArgs("--Фаза удаления пакетов--", $"Начата фаза удаления пакетов msi!"));

            // Each entry is a code taken from the braces of the package's network source path, not
            // the registry subkey name.
            var products = H_Regestry.GetMsiProducts();
            if (products.Count > 0)
            {
                if (products != null && products.Count > 0)
                {
                    foreach (string product in products)
                    {        
                        // DeleteMsi rejects a value that is not a GUID, so an empty regex match is
                        // skipped silently.
                        if (H_Msi.DeleteMsi(product))
                        {
                            ActionDone?.Invoke(null, new ActionDoneEventArgs(ActionName, $"Удаление msi {product}!"));
                        }
                    }
                }
                
            }
            else
                ActionDone?.Invoke(null, new ActionDoneEventArgs(ActionName, "Пакеты msi не были найдены!"));
            // The same bundle and Software cleanup also runs in DeleteRegestry; repeating it is
            // harmless because both calls succeed when the keys are already gone.
            if(H_Regestry.RemoveAllBundles())
            {
                ActionDone?.Invoke(null, new ActionDoneEventArgs(ActionName, "Очистка данных кеша!"));
            }
            if (H_Regestry.CheckBelsaTixInSoftware() && H_Regestry.RemoveSoftwareReg())
                ActionDone?.Invoke(null, new ActionDoneEventArgs(ActionName, "Очистка реестра belsaTix!"));

        }
       
       
    }
}
