/*
 * Runs the data fetch that follows a successful login on a thread-pool thread through
 * `H_Appdatas.GetAndSaveDatas_AfterLogin`. It then raises `Ev_Logined_Complete` so callers know
 * the startup work has ended.
 */
using EVRINO.Belsatix.App.Main.Helpers;

namespace EVRINO.Belsatix.App.Main.Processes.Actions;

public class Action_Startup
{
    readonly ILogger _log;

    public Action_Startup()
    {
        _log = AppLog.CreateLogger(GetType());
        _log.LogTrace("Constructor");

        bl = new BL_Context();
    }

    public event EventHandler? Ev_Logined_Complete;
    readonly BL_Context bl = new();

    public async void Start_Once_Logined()
    {
        try
        {
            await Task.Run(MainAction);
        }
        catch (Exception ex)
        {
            _log.LogError(ex, "Start_Once_Logined failed");
        }

        // Raised after the await whether the work succeeded or threw, so subscribers must not take
        // it as a sign of success.
        Ev_Logined_Complete?.Invoke(this, new EventArgs());
    }

    private void MainAction()
    {
        H_Appdatas.GetAndSaveDatas_AfterLogin();
    }
}
