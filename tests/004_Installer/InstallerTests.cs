using belsaTixWPF_Installer;
using belsaTixWPF_Installer.Models;
using belsaTixWPF_Installer.Models.State;
using belsaTixWPF_Installer.ViewModels;
using WixToolset.BootstrapperApplicationApi;

namespace EVRINO.Belsatix.Tests.Installer;

public class InstallerTests
{
    private static (Model Model, Engine Engine) NewModel(LaunchAction action = LaunchAction.Install, Display display = Display.Full)
    {
        var ba = new BootstrapperApp();
        var engine = new Engine(ba);
        engine.SetVariableString("WixBundleVersion", "1.2.0.0", false);
        return (new WpfBaFactory().Create(ba, engine, new BootstrapperCommand(action, display)), engine);
    }

    [Fact]
    public void Win32_errors_wrapped_in_an_HRESULT_become_their_code_other_values_stay()
    {
        Assert.Equal(Helper_Error.CancelCode, Helper_Error.HResultToWin32(Helper_Error.CancelHResult));
        Assert.Equal(unchecked((int)0x80004005), Helper_Error.HResultToWin32(unchecked((int)0x80004005)));
        Assert.Equal(0, Helper_Error.HResultToWin32(0));
        Assert.True(Helper_Error.HResultIsFailure(Helper_Error.CancelHResult));
        Assert.Equal("OK", Helper_Error.HResultToMessage(0));
        Assert.Equal("Result 1 (0x1)", Helper_Error.HResultToMessage(1));
    }

    [Theory]
    [InlineData("0", null, "Install", false)]
    [InlineData("1", null, "Uninstall", false)]
    [InlineData("0", "1.1.0.0", "Update", false)]
    [InlineData("0", "2023.10.1", "Update", true)]
    public async Task Detect_sets_the_command_the_window_picks_its_page_by(string installed, string? related, string description, bool legacy)
    {
        var (model, engine) = NewModel();
        engine.SetVariableString("WixBundleInstalled", installed, false);
        if (related != null)
            engine.RelatedBundles.Add(("{older}", related));
        var shell = new ShellViewModel(model);
        var changed = new TaskCompletionSource<string?>();
        shell.PropertyChanged += (o, e) => changed.TrySetResult(e.PropertyName);

        engine.Detect();

        Assert.Equal("ExecuteCommand", await changed.Task.WaitAsync(TimeSpan.FromSeconds(10)));
        Assert.Equal(description, shell.ExecuteDescription);
        Assert.Equal(legacy, shell.UpdatingLegacyBundle);
    }

    [Fact]
    public async Task A_silent_repair_of_the_installed_bundle_runs_the_repair_command()
    {
        var (model, engine) = NewModel(LaunchAction.Repair, Display.None);
        engine.SetVariableString("WixBundleInstalled", "1", false);
        var shell = new ShellViewModel(model);
        var chosen = new TaskCompletionSource<string>();
        // The view model runs the command itself right after choosing it; leaving Waiting here
        // makes that run plan nothing, so no apply ends the installer under the test.
        shell.PropertyChanged += (o, e) =>
        {
            model.State.BaStatus = BaStatus.Planning;
            chosen.TrySetResult(shell.ExecuteDescription);
        };

        engine.Detect();

        Assert.Equal("Repair", await chosen.Task.WaitAsync(TimeSpan.FromSeconds(10)));
    }

    private static async Task<(ShellViewModel Shell, List<int> Seen)> RunToEnd(Model model, Engine engine, Action<ShellViewModel>? onProgress = null)
    {
        var shell = new ShellViewModel(model);
        var seen = new List<int>();
        shell.ProgressVm.PropertyChanged += (o, e) => { lock (seen) seen.Add(shell.ProgressVm.Progress); };
        // The view model sets the command on the thread it was made on, after detect.
        var detected = new TaskCompletionSource();
        var applied = new TaskCompletionSource();
        shell.PropertyChanged += (o, e) => detected.TrySetResult();
        model.Bootstrapper.ApplyComplete += (o, e) => applied.TrySetResult();
        if (onProgress != null)
            model.Bootstrapper.ExecuteProgress += (o, e) => onProgress(shell);

        engine.Detect();
        await detected.Task.WaitAsync(TimeSpan.FromSeconds(10));
        Assert.Equal("Install", shell.ExecuteDescription);
        shell.ExecuteCommand.Execute();
        await applied.Task.WaitAsync(TimeSpan.FromSeconds(10));
        return (shell, seen);
    }

    [Fact]
    public async Task Progress_follows_the_apply_events_and_ends_at_100()
    {
        var (model, engine) = NewModel();
        engine.Packages.AddRange(["core", "app"]);

        var (shell, seen) = await RunToEnd(model, engine);

        Assert.Equal(seen.OrderBy(p => p), seen);
        Assert.Equal(100, shell.ProgressVm.Progress);
        Assert.Equal("Processing: app", shell.ProgressVm.Message);
        Assert.Equal(BaStatus.Applied, model.State.BaStatus);
        Assert.Equal(0, model.State.PhaseResult);
    }

    [Fact]
    public async Task A_cancel_during_the_apply_stops_it_and_ends_the_run_as_cancelled()
    {
        var (model, engine) = NewModel();
        engine.Packages.AddRange(["core", "app"]);

        var (shell, seen) = await RunToEnd(model, engine, s =>
        {
            if (s.CancelCommand.CanExecute())
                s.CancelCommand.Execute();
        });

        Assert.DoesNotContain(50, seen);
        Assert.Equal(BaStatus.Cancelled, model.State.BaStatus);
        Assert.Equal(Helper_Error.CancelCode, Helper_Error.HResultToWin32(model.State.PhaseResult));
    }
}
