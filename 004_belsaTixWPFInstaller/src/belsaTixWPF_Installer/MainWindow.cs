/*
 * Drives the installer UI by swapping pages into the InstallBase content area. Whether the flow
 * starts at install, restore/delete or update depends on the shell view model's ExecuteDescription
 * when ExecuteCommand changes. When the window has loaded, it reads the view model from
 * DataContext, makes it the DataContext of most pages and fills ConfigVm from earlier choices.
 * When elevated, the constructor skips the start pages, going straight to deletion for an
 * uninstall command or to the install page for a run without UI. Closing is refused until a finish
 * event sets isFinished; a close attempt during installation only sets isWaiting, which the next
 * execute-progress callback turns into a cancel prompt.
 */
using System.ComponentModel;
using WixToolset.BootstrapperApplicationApi;
using belsaTixWPF_Installer.Models;
using belsaTixWPF_Installer.Pages;
using belsaTixWPF_Installer.Phases;
using belsaTixWPF_Installer.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Security.Principal;
using belsaTixWPF_Installer.Helpers;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Resources;
using Microsoft.Win32;

namespace belsaTixWPF_Installer;


public partial class MainWindow
{
    private Model _model; // Model
    private ShellViewModel? _shellViewModel;
    /// <summary>
    /// Each page is created once in the constructor and reused, so returning to a page shows the
    /// same instance, with whatever flags were set on it earlier.
    /// </summary>
    private InstallStart install_Start;
    private RestoreStart restore_Start;
    private Install_Params install_Params;
    private Install_Process install_Process;
    private Delete_Process delete_Process;
    private UpdateStart update_Start;
    /// <summary>
    /// Set by InstallFinished or DeleteFinished; once true, Window_Closing and CloseButton let the
    /// window close.
    /// </summary>
    private bool isFinished = false;
    private bool isSilentUpdating = false;
    private bool isUpdating = false;
    /// <summary>
    /// Set by a close attempt during an unfinished installation and cleared by OnExecuteProgress
    /// after it asks the user whether to cancel.
    /// </summary>
    private bool isWaiting = false;
    private bool isUninstallCommand = false;
    private bool isInstalling = false;

    public MainWindow(Model model)
    {
        _model = model;
        install_Start = new InstallStart();
        install_Params = new Install_Params();
        install_Process = new Install_Process();
        delete_Process = new Delete_Process();
        restore_Start = new RestoreStart();
        update_Start = new UpdateStart();

        InitializeComponent();


        // The view model is read only when the window has loaded; if DataContext is not a
        // ShellViewModel, the window logs this and closes instead of wiring pages and events.
        Loaded += (sender, args) =>
        { 

            _model.Log.Write(H_Uninstall.GetBelsaTixInstallPath());
            install_Process.MainWindowCloseButton = Close;
            _shellViewModel = DataContext as ShellViewModel;

            if (_shellViewModel != null)
            {
                install_Start.DataContext = _shellViewModel;
                restore_Start.DataContext = _shellViewModel;
                install_Process.DataContext = _shellViewModel;
                delete_Process.DataContext = _shellViewModel;


                // Runs after the null check because it writes into _shellViewModel.ConfigVm.
                SetInstallConfig();

                // From here, a change to ExecuteCommand selects the first page shown, via
                // PropertyChanged below.
                _shellViewModel.PropertyChanged += PropertyChanged;
                _shellViewModel.DetectPhaseShutDown += OnDetectPhaseShutDown;

                // Both finish events set the same flag, so a completed install and a completed
                // deletion unlock closing in the same way.
                install_Process.InstallFinished += (o, e) =>
                {
                    isFinished = true;
                };
                delete_Process.DeleteFinished += (o, e) =>
                {
                    isFinished = true;
                };
            }
            else
            {
                _model.Log.Write("ShellViewModel не задан");
                Close();
            }

        };

        // если запущен с правами админа
        if (H_Process.IsElevated)
        {
            // Only elevated runs skip the start pages: an uninstall command with UI shown goes
            // straight to delete_Process, and any other action with no UI is treated as a silent
            // update showing install_Process.
            if (_model.CommandInfo.Action == LaunchAction.Uninstall)
            {
                if (_model.UiFacade.IsUiShown)
                {
                    isUninstallCommand = true;
                    // With Close collapsed and isFinished still false, Window_Closing refuses
                    // every close, so the window stays open until deletion finishes.
                    Close.Visibility = Visibility.Collapsed;
                    H_Install.KillBelsaTix();
                    H_Uninstall.LogoutBelsaTix(H_Uninstall.GetBelsaTixInstallPath(), _shellViewModel?.Model);
                    delete_Process.IsUninstallCommand = isUninstallCommand;
                    InstallBase.Content = delete_Process;
                }
            }
            else
            {
                if (!_model.UiFacade.IsUiShown)
                {
                    isSilentUpdating = true;
                    install_Process.IsSilentUpdating = isSilentUpdating;
                    InstallBase.Content = install_Process;
                    Close.Visibility = Visibility.Collapsed;
                }
            }
        }

        // Subscribed once for the window's lifetime, so a pending close request is answered on the
        // next progress callback whichever page is showing.
        ApplyPhase.ExecuteProgress += OnExecuteProgress;

        Closing += Window_Closing;

        install_Start.ButtonClickedi0 += InstallStart_ButtonClickedi0;
        install_Start.ButtonClickedi1 += InstallStart_ButtonClickedi1;
        restore_Start.ButtonClickedi0 += RestoreStart_ButtonClickedi_Restore;
        restore_Start.ButtonClickedi1 += RestoreStart_ButtonClickedi_Delete;
        install_Params.cancelButton += InstallParams_cancelButton;
        install_Params.startButton += InstallParams_startButton;
        install_Process.buttonStartBelsaTix += InstallProcess_buttonStartBelsaTix;
        update_Start.ButtonClickedi0 += UpdateStart_ButtonClickedi0;
        // The update page's second button reuses the restore-page delete handler, so both lead to
        // delete_Process with close hidden.
        update_Start.ButtonClickedi1 += RestoreStart_ButtonClickedi_Delete;


    }

    /// <summary>
    /// Hiding Close here blocks closing in Window_Closing until DeleteFinished sets isFinished.
    /// </summary>
    private void RestoreStart_ButtonClickedi_Delete(object sender, RoutedEventArgs e)
    {
        Close.Visibility = Visibility.Collapsed;
        InstallBase.Content = delete_Process;
    }

    private void RestoreStart_ButtonClickedi_Restore(object sender, RoutedEventArgs e)
    {
        Close.Visibility = Visibility.Collapsed;
        // The flag is set before the page is shown; the update handler below does the same with
        // IsUpdating.
        install_Process.IsReinstalling = true;
        InstallBase.Content = install_Process;
    }

    private void UpdateStart_ButtonClickedi0(object sender, RoutedEventArgs e)
    {
        Close.Visibility = Visibility.Collapsed;
        install_Process.IsUpdating = true;
        InstallBase.Content = install_Process;
    }

    /// <summary>
    /// Only ExecuteCommand changes are handled; any ExecuteDescription other than "Uninstall",
    /// "Update" or "Install" leaves the current page unchanged.
    /// </summary>
    public void PropertyChanged(System.Object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {

        if (e.PropertyName == "ExecuteCommand")
        {
            if (_shellViewModel.ExecuteDescription == "Uninstall")
            {
                _model.Log.Write("CHANGED PROPERTY IS UNISTALL");
                // For an uninstall command the constructor has already shown delete_Process, so
                // the restore page is not put in its place.
                if (!isUninstallCommand)
                {
                    _model.Log.Write(_shellViewModel.ExecuteCommand.ToString() ?? "");
                    InstallBase.Content = restore_Start;
                }

            }
            else if (_shellViewModel.ExecuteDescription == "Update")
            {
                // Kept so that starting the install from install_Start or install_Params passes it
                // on to install_Process.IsUpdating.
                isUpdating = true;
                _model.Log.Write("CHANGED PROPERTY IS UPDATE");
                InstallBase.Content = update_Start;

            }
            else if (_shellViewModel.ExecuteDescription == "Install")
            {
                _shellViewModel.ConfigVm.IsInstalling = "true";
                _model.Log.Write("CHANGED PROPERTY IS INSTALL");

                InstallBase.Content = install_Start;
            }

        }
    }

    /// <summary>
    /// Restores earlier choices: a shortcut option is "true" when its registry value exists at all,
    /// whatever its content, and startup is "true" when the scheduled task exists. With no BelsaTix
    /// key, ConfigVm is left unchanged.
    /// </summary>
    private void SetInstallConfig()
    {
        // OpenSubKey opens the key read-only and returns null when it is absent; the using block
        // disposes it.
        using (var belsaTixKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\BelsaTix"))
        {
            if (belsaTixKey != null)
            {
                var shortcutdesktop = belsaTixKey.GetValue("shortcutdesktop_installed");
                _shellViewModel.ConfigVm.ShortcutDesktop = shortcutdesktop != null ? "true" : "false";
                var shortcutmenu = belsaTixKey.GetValue("shortcutmenu_installed");
                _shellViewModel.ConfigVm.ShortcutMenu = shortcutmenu != null ? "true" : "false";

                // Startup is judged by the scheduled task's presence, not by a registry value as
                // the two shortcuts are.
                if (H_Scheduler.TaskExistance("BelsaTix_Startup"))
                {
                    _shellViewModel.ConfigVm.ShortcutStartup = "true";
                }
                else
                {
                    _shellViewModel.ConfigVm.ShortcutStartup = "false";
                }


            }
        }
    }


    //установка Компонентов
    private void InstallParams_startButton(object sender, RoutedEventArgs e)
    {
        // From here on, an unfinished installation makes CloseButton and Window_Closing defer
        // closing instead of closing.
        isInstalling = true;
        install_Process.IsUpdating = isUpdating;
        InstallBase.Content = install_Process;
    }

    private void InstallProcess_buttonStartBelsaTix(object sender, RoutedEventArgs e)
    {
        // The app is started from the folder chosen in ConfigVm, and the installer UI then shuts
        // down.
        H_Install.StartBelsaTix(_shellViewModel.ConfigVm.InstallFolderPath, _model);
        _model.UiFacade.ShutDown();
    }

    private void InstallParams_cancelButton(object sender, RoutedEventArgs e)
    {
        InstallBase.Content = install_Start;
    }

    private void InstallStart_ButtonClickedi0(object sender, RoutedEventArgs e)
    {
        InstallBase.Content = install_Params;
    }
    //установка, если исп-ль нажал кнопку Установить
    private void InstallStart_ButtonClickedi1(object sender, RoutedEventArgs e)
    {
        isInstalling = true;
        install_Process.IsUpdating = isUpdating;
        InstallBase.Content = install_Process;
    }
    private void MinimizeButton(object sender, RoutedEventArgs e)
    {
        this.WindowState = WindowState.Minimized;
    }

    private void CloseButton(object sender, RoutedEventArgs e)
    {
        // During an unfinished installation the window is not closed; the request waits for the
        // next progress callback, where the user is asked to confirm cancelling.
        if (isInstalling && !isFinished)
        {
            isWaiting = true;
        }
        else
        {
            this.Close();
        }
    }

    private void OnExecuteProgress(object sender, ExecuteProgressEventArgs e)
    {
        if (isWaiting)
        {
            // The default button is Cancel. Only OK leads to cancelling; any other answer just
            // drops the request.
            MessageBoxResult mr = _model.UiFacade.ShowMessageBox("Отменить установку и откатить изменения?", MessageBoxButton.OKCancel, MessageBoxImage.Error, MessageBoxResult.Cancel);
            if (mr == MessageBoxResult.OK)
            {
                // The cancel command is run only if it can execute now, while IsCanceld on the
                // page is set after any OK answer.
                if (_shellViewModel.CancelCommand.CanExecute())
                {
                    _shellViewModel.ExecuteCommand = _shellViewModel.CancelCommand;
                    _shellViewModel.ExecuteCommand.Execute();
                }
                install_Process.IsCanceld = true;

            }
            // Cleared after either answer, so one close attempt produces one prompt; asking again
            // needs another close attempt.
            isWaiting = false;
        }
    }

    private void Window_Closing(object? sender, CancelEventArgs e)
    {
        // Example: installing and not finished gives a refused close plus a prompt on the next
        // progress event; Close hidden (uninstall or silent update) and not finished gives a
        // silent refusal; finished gives a normal close.
        if (!isFinished)
        {
            if (isInstalling)
            {
                e.Cancel = true;
                isWaiting = true;
            }
            else if (Close.Visibility == Visibility.Collapsed)
            {
                e.Cancel = true;
            }
        }
        // The engine is told to quit only when closing goes ahead.
        if (!e.Cancel)
            _model.Engine.Quit(0);
    }

    private void OnDetectPhaseShutDown(object sender, EventArgs eventArgs)
    {
        // Only a silent update relaunches the app when detection shuts down, using the install
        // folder in ConfigVm.
        if (isSilentUpdating)
            H_Install.StartBelsaTix(_shellViewModel.ConfigVm.InstallFolderPath, _model);

    }

    private void Grid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
        // Lets the borderless window be dragged by holding the left button on the grid.
        if (e.ButtonState == MouseButtonState.Pressed && e.ChangedButton == MouseButton.Left)
            DragMove();
    }


    private void minimize_MouseEnter(object sender, MouseEventArgs e)
    {
        // The hover image fades in over 0.2 s; HoldEnd keeps opacity at 1 until the leave handler
        // fades it back to 0.
        System.Windows.Media.Animation.DoubleAnimation animation = new DoubleAnimation()
        {
            From = 0,
            To = 1,
            Duration = TimeSpan.FromSeconds(0.2),
            FillBehavior = FillBehavior.HoldEnd,
        };
        Hover_Minimize.BeginAnimation(Image.OpacityProperty, animation);
    }

    private void minimize_MouseLeave(object sender, MouseEventArgs e)
    {
        var animation = new DoubleAnimation()
        {
            From = 1,
            To = 0,
            Duration = TimeSpan.FromSeconds(0.2),
            FillBehavior = FillBehavior.HoldEnd,
        };
        Hover_Minimize.BeginAnimation(Image.OpacityProperty, animation);
    }
    private void Close_MouseEnter(object sender, MouseEventArgs e)
    {
        // Same fade as the minimize button, applied to the close button's hover image.
        DoubleAnimation animation = new DoubleAnimation()
        {
            From = 0,
            To = 1,
            Duration = TimeSpan.FromSeconds(0.2),
            FillBehavior = FillBehavior.HoldEnd,
        };
        Hover_Close.BeginAnimation(Image.OpacityProperty, animation);
    }

    private void Close_MouseLeave(object sender, MouseEventArgs e)
    {
        DoubleAnimation animation = new DoubleAnimation()
        {
            From = 1,
            To = 0,
            Duration = TimeSpan.FromSeconds(0.2),
            FillBehavior = FillBehavior.HoldEnd,
        };
        Hover_Close.BeginAnimation(Image.OpacityProperty, animation);
    }

}
