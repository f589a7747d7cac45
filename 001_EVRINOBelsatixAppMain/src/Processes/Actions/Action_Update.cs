/*
 * Checks the API for a newer app version, and either reports the result or downloads and runs the
 * updater. A separate path deletes leftover update files. Each public method is `async void` and
 * runs its action through `Task.Run`, so every event is raised on a thread-pool thread and callers
 * learn the outcome only through events. Both the check and the update first test the internet
 * connection, then ask `bl.UpdateApp.Update_LastVersion_Get` for the latest version. They compare
 * its `VersionCode` with `AppConsts.VersionNum`. When it is newer, they copy its descriptions and
 * version text into `AppConfigWPF` for the UI before doing anything else.
 */
using EVRINO.Belsatix.Busines.Api.v5.Models.Update;
using EVRINO.Belsatix.Common.Helpers;
using EVRINO.Belsatix.App.Main.Helpers;
using EVRINO.Belsatix.Busines.Helpers;

namespace EVRINO.Belsatix.App.Main.Processes.Actions;

public class Action_Update
{
    readonly ILogger _log;

    public Action_Update()
    {
        _log = AppLog.CreateLogger(GetType());
        _log.LogTrace("Constructor");

        bl = new BL_Context();
    }

    /// <summary>Обновление BELSATIX, если есть новая версия, то происходит обновление</summary>
    public async void UpdateBelsaTix()
    {
        // The caller gets control back at the first await, so it cannot wait for the update to
        // finish; it has to subscribe to the events.
        await Task.Run(UpdateBelsaTixAction);
    }

    /// <summary>Проверка обновления BELSATIX, если есть новая версия, то открывается сообщение</summary>
    public async void CheckForUpdate()
    {
        await Task.Run(CheckForUpdateAction);
    }

    /// <summary>Очистка временных файлов обновления</summary>
    public async void CleanupBelsatix()
    {
        await Task.Run(CleanupBelsatixAction);
    }

    /// <summary>
    /// All these events are invoked from inside `Task.Run`. WPF handlers therefore have to marshal
    /// to the UI thread before they touch controls.
    /// </summary>
    public event EventHandler? Ev_UpdateStarted;

    public event EventHandler? Ev_DownloadStarted;
    public event EventHandler? Ev_DownloadFinished;

    public event EventHandler? Ev_NewerFound;
    public event EventHandler? Ev_NewerNotFound;
    public event EventHandler? Ev_ForceUpdate;

    public event EventHandler? Ev_CleanupComplete;
    readonly BL_Context bl = new();

    private void UpdateBelsaTixAction()
    {
        // Проверяем внутренет:
        if (!H_Apis.CheckInternetSwitcher(AppConfigWPF.Flag_FastCheckConnection))
        {
            // No internet counts as "no newer version", so a caller waiting on the update sees the
            // same event as when it is up to date.
            Ev_NewerNotFound?.Invoke(this, new EventArgs());
            return;
        }

        Model_Update_LastVersionGet_v5? appversion = bl.UpdateApp.Update_LastVersion_Get(AppConsts.VersionNum);
        if (appversion == null)
        {
            _log.LogWarning("Версия не была получена с API");
            Ev_NewerNotFound?.Invoke(this, new EventArgs());
            return;
        }

        try
        {
            // When the API version is not newer, this path raises no event at all; only the
            // no-internet and null-version cases raise `Ev_NewerNotFound` here.
            if (AppConsts.VersionNum < appversion.VersionCode)
            {
                AppConfigWPF.Desc_isUpdatePlanned = appversion.Description;
                AppConfigWPF.DescEn_isUpdatePlanned = appversion.Description_En;
                AppConfigWPF.Version_isUpdatePlanned = appversion.Version;

                Ev_UpdateStarted?.Invoke(this, EventArgs.Empty);
                // The temp folder is named after the target version; for example, a `VersionCode`
                // of 42 gives "BelsaTix42\" under the user temp path. `CleanupBelsatixAction`
                // later looks for the same pattern built from the running version number.
                string tmpdir = Path.Combine(Path.GetTempPath(), $"BelsaTix{appversion.VersionCode}\\");

                if (!Directory.Exists(tmpdir))
                    Directory.CreateDirectory(tmpdir);

                string setuppath = Path.Combine(tmpdir, AppConsts.Updater_Name);

                Ev_DownloadStarted?.Invoke(this, new EventArgs());

                // The URLs are tried in order, and the loop stops at the first download that
                // reports success. If every one fails, no file exists and the step below is
                // skipped without an event.
                foreach (string url in AppConsts.List_UpdateUrls_Hardcodet)
                {
                    if (H_Downloader.FileDownload(url, setuppath))
                        break;
                }

                // Обновление:
                if (File.Exists(setuppath))
                {
                    // The downloaded updater is started with "/silent", elevated and hidden.
                    // `Ev_DownloadFinished` is raised only after this launch call returns, and
                    // only if the file was found.
                    H_CmdRun.Start_OutGet_866(setuppath, "/silent", Flag_Admin: true, Flag_Hide: true, Flag_WinFormSend: false);
                    Ev_DownloadFinished?.Invoke(this, new EventArgs());
                }
            }
        }
        catch (Exception err)
        {
            _log.LogError(err, "Ошибка обновления");
        }
    }
    private void CheckForUpdateAction()
    {
        // Проверяем внутренет:
        if (!H_Apis.CheckInternetSwitcher(AppConfigWPF.Flag_FastCheckConnection))
        {
            Ev_NewerNotFound?.Invoke(this, new EventArgs());
            return;
        }

        Model_Update_LastVersionGet_v5? appversion = bl.UpdateApp.Update_LastVersion_Get(AppConsts.VersionNum);
        if (appversion == null)
        {
            _log.LogError("Ошибка получения версии, с api");
            Ev_NewerNotFound?.Invoke(this, new EventArgs());
            return;
        }

        // For example, if `VersionNum` is 41 and the API returns 42, an update is announced; if it
        // returns 41 or less, `Ev_NewerNotFound` is raised.
        if (AppConsts.VersionNum < appversion.VersionCode)
        {
            AppConfigWPF.Desc_isUpdatePlanned = appversion.Description;
            AppConfigWPF.DescEn_isUpdatePlanned = appversion.Description_En;
            AppConfigWPF.Version_isUpdatePlanned = appversion.Version;

            // A required update skips the URL check and always raises `Ev_ForceUpdate`.
            if (appversion.RequireUpdate)
            {
                // Принудительное обновление:
                Ev_ForceUpdate?.Invoke(this, new EventArgs());
            }
            else
            {
                // Обычное обновление:
                foreach (string Url in AppConsts.List_UpdateUrls_Hardcodet)
                {
                    // `Ev_NewerFound` is raised only if at least one update URL reports the file
                    // exists. If none does, neither found nor not-found is raised.
                    if (H_Downloader.CheckFileExists(Url))
                    {
                        Ev_NewerFound?.Invoke(this, new EventArgs());
                        break;
                    }
                }
            }
        }
        else
        {
            Ev_NewerNotFound?.Invoke(this, new EventArgs());
        }
    }
    private void CleanupBelsatixAction()
    {
        try
        {
            // This is the running version's folder, so it matches a folder created by an earlier
            // update whose `VersionCode` equals the current `VersionNum`. `Ev_CleanupComplete`
            // fires only when such a folder existed and was deleted.
            string tmpdir = Path.Combine(Path.GetTempPath(), $"BelsaTix{AppConsts.VersionNum}\\");
            if (Directory.Exists(tmpdir))
            {
                Directory.Delete(tmpdir, true);
                Ev_CleanupComplete?.Invoke(this, new EventArgs());
            }
        }
        catch (Exception e)
        {
            _log.LogError(e, "Ошибка очистки, временных файлов обновления.");
        }
    }
}
