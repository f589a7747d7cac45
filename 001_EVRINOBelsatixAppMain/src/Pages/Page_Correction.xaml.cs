/*
 * Drives a WPF page that shows the progress of a cleaning run, one progress line per cleaning
 * target, grouped into system, browser and program panels. Start creates a new shared
 * MainWindow.Data_Action_Correction, subscribes to its events, starts it with
 * AppVars.Correction_Params, resets the UI and sizes each line from the lists in those parameters.
 * The action's events then drive the page: subprocess starts open the matching panel and scroll
 * the animation strip, progress events fill the lines, subprocess ends mark stages done, and the
 * final end is re-raised as Ev_Cleaned. Panel heights and the strip's top margin are scaled by the
 * vertical factor taken from the page's size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.App.Main.Common.Enums;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;
using EVRINO.Belsatix.App.Main.Processes.Actions;

#nullable disable
namespace EVRINO.Belsatix.App.Main.Pages
{
  public partial class Page_Correction : UserControl
  {
    /// <summary>
    /// Target height of the system panel, recomputed by InitializeCleaning at 60 per visible line
    /// (four lines, so 240 when all show).
    /// </summary>
    private double stackPanel_System_Height;
    /// <summary>
    /// Target height of the programs panel: two lines at 60 each, so 120 when both show.
    /// </summary>
    private double stackPanel_Programms_Height;
    /// <summary>
    /// Target height of the browsers panel: five lines at 60 each, so 300 when all show.
    /// </summary>
    private double stackPanel_Browsers_Height;


    /// <summary>
    /// Raised when the stop button is clicked; the page itself does not stop the action, so the
    /// subscriber must.
    /// </summary>
    public event RoutedEventHandler Ev_Cancel;

    /// <summary>
    /// Raised when the correction action reports its end, after all subprocesses.
    /// </summary>
    public event RoutedEventHandler Ev_Cleaned;
    /// <summary>
    /// Resolves the hosting MainWindow, first through the visual tree and, if the control is not in
    /// a MainWindow, through the first MainWindow open in the application; null when neither
    /// exists.
    /// </summary>
    private MainWindow _mainWindow => Window.GetWindow(this) as MainWindow ?? Application.Current.Windows.OfType<MainWindow>().FirstOrDefault();

    // Animations

    private double _prevMargin = 140;
    /// <summary>
    /// Reference height the layout was designed for; the actual height divided by it gives the
    /// vertical scale factor.
    /// </summary>
    private double controlDefaultHeight = 768.0;
    /// <summary>
    /// Reference width; the actual width divided by it gives the horizontal scale passed to the
    /// animation strip.
    /// </summary>
    private double controlDefaultWidth = 1300.0;
    /// <summary>
    /// Vertical scale factor applied to strip margins; stays 1.0 until the first SizeChanged.
    /// </summary>
    private double controlModificateHeight = 1.0;
    /// <summary>
    /// Unscaled top margin of the animation strip for the current stage: 140 at rest, -340 for
    /// browsers, -940 for programs. Kept unscaled so a resize can rescale it.
    /// </summary>
    private double CleaningAnimations_ActualMargin = 140;

    public Page_Correction() => this.InitializeComponent();

    /// <summary>
    /// Only forwards the click as Ev_Cancel; nothing happens if no one subscribed.
    /// </summary>
    private void StopCleaning_Button_Click(object sender, RoutedEventArgs e)
    {
      RoutedEventHandler routedEventHandler = this.Ev_Cancel;
      if (routedEventHandler == null)
        return;
      routedEventHandler(this, e);
    }

    /// <summary>
    /// Sets each panel to its full height, then, for each line whose Prop_MaxValue is zero or
    /// below, hides that line and takes 60 off its panel. Example: Firefox and Opera at zero leave
    /// browsers at 300 - 2*60 = 180. Must run after the MaxValues are set, which is why Start calls
    /// it last and every subprocess start calls it again.
    /// </summary>
    public void InitializeCleaning()
    {
      this.stackPanel_System_Height = 240;
      this.stackPanel_Programms_Height = 120;
      this.stackPanel_Browsers_Height = 300;
      // A zero maximum means nothing to clean for this target, so the line is collapsed instead of
      // showing an empty bar.
      if (this.CleaningLine_Files_Garbage.Prop_MaxValue <= Decimal.Zero)
      {
        this.CleaningLine_Files_Garbage.Visibility = Visibility.Collapsed;
        this.stackPanel_System_Height -= 60.0;
      }
      else
        this.CleaningLine_Files_Garbage.Visibility = Visibility.Visible;
      if (this.CleaningLine_Registry_Errors.Prop_MaxValue <= Decimal.Zero)
      {
        this.CleaningLine_Registry_Errors.Visibility = Visibility.Collapsed;
        this.stackPanel_System_Height -= 60.0;
      }
      else
        this.CleaningLine_Registry_Errors.Visibility = Visibility.Visible;
      if (this.CleaningLine_Files_Dublicates.Prop_MaxValue <= Decimal.Zero)
      {
        this.CleaningLine_Files_Dublicates.Visibility = Visibility.Collapsed;
        this.stackPanel_System_Height -= 60.0;
      }
      else
        this.CleaningLine_Files_Dublicates.Visibility = Visibility.Visible;
      if (this.CleaningLine_Files_Large.Prop_MaxValue <= Decimal.Zero)
      {
        this.CleaningLine_Files_Large.Visibility = Visibility.Collapsed;
        this.stackPanel_System_Height -= 60.0;
      }
      else
        this.CleaningLine_Files_Large.Visibility = Visibility.Visible;
      if (this.CleaningLine_Soft_Autorun.Prop_MaxValue <= Decimal.Zero)
      {
        this.CleaningLine_Soft_Autorun.Visibility = Visibility.Collapsed;
        this.stackPanel_Programms_Height -= 60.0;
      }
      else
        this.CleaningLine_Soft_Autorun.Visibility = Visibility.Visible;
      if (this.CleaningLine_Soft_Services.Prop_MaxValue <= Decimal.Zero)
      {
        this.CleaningLine_Soft_Services.Visibility = Visibility.Collapsed;
        this.stackPanel_Programms_Height -= 60.0;
      }
      else
        this.CleaningLine_Soft_Services.Visibility = Visibility.Visible;
      if (this.CleaningLine_Browser_Firefox.Prop_MaxValue <= Decimal.Zero)
      {
        this.CleaningLine_Browser_Firefox.Visibility = Visibility.Collapsed;
        this.stackPanel_Browsers_Height -= 60.0;
      }
      else
        this.CleaningLine_Browser_Firefox.Visibility = Visibility.Visible;
      if (this.CleaningLine_Browser_Yandex.Prop_MaxValue <= Decimal.Zero)
      {
        this.CleaningLine_Browser_Yandex.Visibility = Visibility.Collapsed;
        this.stackPanel_Browsers_Height -= 60.0;
      }
      else
        this.CleaningLine_Browser_Yandex.Visibility = Visibility.Visible;
      if (this.CleaningLine_Browser_Chrome.Prop_MaxValue <= Decimal.Zero)
      {
        this.CleaningLine_Browser_Chrome.Visibility = Visibility.Collapsed;
        this.stackPanel_Browsers_Height -= 60.0;
      }
      else
        this.CleaningLine_Browser_Chrome.Visibility = Visibility.Visible;
      if (this.CleaningLine_Browser_Opera.Prop_MaxValue <= Decimal.Zero)
      {
        this.CleaningLine_Browser_Opera.Visibility = Visibility.Collapsed;
        this.stackPanel_Browsers_Height -= 60.0;
      }
      else
        this.CleaningLine_Browser_Opera.Visibility = Visibility.Visible;
      if (this.CleaningLine_Browser_Edge.Prop_MaxValue <= Decimal.Zero)
      {
        this.CleaningLine_Browser_Edge.Visibility = Visibility.Collapsed;
        this.stackPanel_Browsers_Height -= 60.0;
      }
      else
        this.CleaningLine_Browser_Edge.Visibility = Visibility.Visible;
    }

    /// <summary>
    /// Animates an element's Height from its current value to the given one over one second with
    /// quadratic ease in and out. HoldEnd keeps the final height after the animation, and a new
    /// call replaces the running one on the same property.
    /// </summary>
    private static void StackPannel_Animation(FrameworkElement StackPan, double Height)
    {
      DoubleAnimation doubleAnimation = new DoubleAnimation();
      // Starts from the current Height so a new animation continues from where the panel is
      // instead of jumping.
      doubleAnimation.From = StackPan.Height;
      doubleAnimation.To = Height;
      doubleAnimation.Duration = new Duration(TimeSpan.FromSeconds(1.0));
      doubleAnimation.FillBehavior = FillBehavior.HoldEnd;
      QuadraticEase ease = new QuadraticEase();
      ease.EasingMode = EasingMode.EaseInOut;
      doubleAnimation.EasingFunction = ease;
      StackPan.BeginAnimation(FrameworkElement.HeightProperty, doubleAnimation);
    }

    /// <summary>
    /// Slides the animation strip by animating only its top margin from the last target, held in
    /// _prevMargin, to NewMargin over one second. _prevMargin is updated before the animation
    /// begins, so the next call starts from this target even if this one is interrupted midway.
    /// </summary>
    private void Margin_Animation(double NewMargin)
    {
      QuadraticEase ease = new QuadraticEase();
      ease.EasingMode = EasingMode.EaseInOut;
      ThicknessAnimation thicknessAnimation = new ThicknessAnimation();
      Thickness from = new Thickness();
      from.Left = 0.0;
      from.Top = this._prevMargin;
      from.Right = 0.0;
      from.Bottom = 0.0;
      thicknessAnimation.From = from;
      Thickness to = new Thickness();
      to.Left = 0.0;
      to.Top = NewMargin;
      to.Right = 0.0;
      to.Bottom = 0.0;
      thicknessAnimation.To = to;
      thicknessAnimation.Duration = new Duration(TimeSpan.FromSeconds(1.0));
      thicknessAnimation.FillBehavior = FillBehavior.HoldEnd;
      thicknessAnimation.EasingFunction = ease;
      // Storing the target here is what lets consecutive calls chain; without it every animation
      // would start from the initial 140.
      this._prevMargin = NewMargin;
      this.CleaningAnimations.BeginAnimation(FrameworkElement.MarginProperty, thicknessAnimation);
    }

    /// <summary>
    /// First stage: opens the system panel to its computed height; the strip stays at its resting
    /// margin.
    /// </summary>
    private void System_Cleaning_Animation()
    {
      Page_Correction.StackPannel_Animation(this.StackPanel_System, this.stackPanel_System_Height);
    }

    /// <summary>
    /// Second stage: collapses the system panel, slides the strip up to -340 times the scale, waits
    /// one second, matching the animation length, then opens the browsers panel. async void, so the
    /// caller does not wait for the delay.
    /// </summary>
    private async void Browsers_Cleaning_Animation()
    {
      Page_Correction.StackPannel_Animation(this.StackPanel_System, 0.0);
      this.CleaningAnimations_ActualMargin = -340.0;
      // Example: with a scale of 1.5 the strip moves to a top margin of -510.
      this.Margin_Animation(this.CleaningAnimations_ActualMargin * this.controlModificateHeight);
      await Task.Delay(1000);
      Page_Correction.StackPannel_Animation(this.StackPanel_Browsers, this.stackPanel_Browsers_Height);
    }

    /// <summary>
    /// Third stage: like the browsers stage, but collapses the browsers panel, moves to -940 times
    /// the scale and then opens the programs panel.
    /// </summary>
    private async void Programms_Cleaning_Animation()
    {
      Page_Correction.StackPannel_Animation(this.StackPanel_Browsers, 0.0);
      this.CleaningAnimations_ActualMargin = -940.0;
      this.Margin_Animation(this.CleaningAnimations_ActualMargin * this.controlModificateHeight);
      await Task.Delay(1000);
      Page_Correction.StackPannel_Animation(this.StackPanel_Programms, this.stackPanel_Programms_Height);
    }

    /// <summary>
    /// Returns the page to its starting state: clears the three stage-done flags, reloads every
    /// line, collapses all three panels and animates the strip back to 140 times the current scale.
    /// </summary>
    private void Initial_Reload()
    {
      this.CleaningAnimations.Prop_System_Cleaned = false;
      this.CleaningAnimations.Prop_Browsers_Cleaned = false;
      this.CleaningAnimations.Prop_Programms_Cleaned = false;
      this.CleaningLine_Registry_Errors.Act_Reload();
      this.CleaningLine_Files_Garbage.Act_Reload();
      this.CleaningLine_Files_Dublicates.Act_Reload();
      this.CleaningLine_Files_Large.Act_Reload();
      this.CleaningLine_Browser_Firefox.Act_Reload();
      this.CleaningLine_Browser_Yandex.Act_Reload();
      this.CleaningLine_Browser_Chrome.Act_Reload();
      this.CleaningLine_Browser_Opera.Act_Reload();
      this.CleaningLine_Browser_Edge.Act_Reload();
      this.CleaningLine_Soft_Autorun.Act_Reload();
      this.CleaningLine_Soft_Services.Act_Reload();
      Page_Correction.StackPannel_Animation(this.StackPanel_Programms, 0.0);
      Page_Correction.StackPannel_Animation(this.StackPanel_Browsers, 0.0);
      Page_Correction.StackPannel_Animation(this.StackPanel_System, 0.0);
      this.CleaningAnimations_ActualMargin = 140.0;
      this.Margin_Animation(this.CleaningAnimations_ActualMargin * this.controlModificateHeight);
    }

    /// <summary>
    /// Runs only when no correction is in progress; otherwise it shows a modal saying so. A fresh
    /// Action_Correction replaces the shared one, so the handlers here are attached to the new
    /// object only.
    /// </summary>
    public void Start()
    {
      if (!MainWindow.Data_Action_Correction.Prop_IsStarted)
      {
        MainWindow.Data_Action_Correction = new Action_Correction();
        MainWindow.Data_Action_Correction.Ev_Started += new EventHandler(this.Data_Action_Correction_Ev_Process_Started);
        MainWindow.Data_Action_Correction.Ev_Ended += new EventHandler(this.Data_Action_Correction_Ev_Ended);
        MainWindow.Data_Action_Correction.Ev_SubProcess_Start += new Action_Correction.EvHandler_Subprocess(this.Data_Action_Correction_Ev_SubProcess_Start);
        MainWindow.Data_Action_Correction.Ev_SubProcess_End += new Action_Correction.EvHandler_Subprocess(this.Data_Action_Correction_Ev_SubProcess_End);
        MainWindow.Data_Action_Correction.Ev_Progress += new Action_Correction.EvHandler_Progress(this.Data_Action_Correction_Ev_Progress);
        MainWindow.Data_Action_Correction.Ev_Progress_End += new Action_Correction.EvHandler_Progress_End(this.Data_Action_Correction_Ev_Progress_End);
        // The action is started before the UI is reset and sized; the remaining steps run
        // synchronously on this thread right after it.
        MainWindow.Data_Action_Correction.Start_Once(AppVars.Correction_Params);
        this.Initial_Reload();
        // Each group updates the title and its lines only when at least one of its lists or
        // browser entries is set. When several groups are present the title set last wins:
        // programs, then browsers, then files.
        if (AppVars.Correction_Params.List_FilesGarbage_ToDel != null || AppVars.Correction_Params.List_FilesDublicates_ToDel != null || AppVars.Correction_Params.List_Registry_ToDel != null || AppVars.Correction_Params.List_FilesLarge_ToDel != null)
        {
          this.TextBlock_Title.Text = "Очистка файлов";
          if (AppVars.Correction_Params.List_FilesGarbage_ToDel != null)
          {
            // The maximum is the number of entries to delete; an empty list gives zero, which
            // InitializeCleaning then hides.
            this.CleaningLine_Files_Garbage.Prop_MaxValue = AppVars.Correction_Params.List_FilesGarbage_ToDel.Count;
            this.CleaningLine_Files_Garbage.Prop_Unit = "Шт.";
          }
          else
            this.CleaningLine_Files_Garbage.Prop_MaxValue = Decimal.Zero;
          if (AppVars.Correction_Params.List_FilesDublicates_ToDel != null)
          {
            this.CleaningLine_Files_Dublicates.Prop_MaxValue = AppVars.Correction_Params.List_FilesDublicates_ToDel.Count;
            this.CleaningLine_Files_Dublicates.Prop_Unit = "Шт.";
          }
          else
            this.CleaningLine_Files_Dublicates.Prop_MaxValue = Decimal.Zero;
          if (AppVars.Correction_Params.List_Registry_ToDel != null)
          {
            this.CleaningLine_Registry_Errors.Prop_MaxValue = AppVars.Correction_Params.List_Registry_ToDel.Count;
            this.CleaningLine_Registry_Errors.Prop_Unit = "Шт.";
          }
          else
            this.CleaningLine_Registry_Errors.Prop_MaxValue = Decimal.Zero;
          if (AppVars.Correction_Params.List_FilesLarge_ToDel != null)
          {
            this.CleaningLine_Files_Large.Prop_MaxValue = AppVars.Correction_Params.List_FilesLarge_ToDel.Count;
            this.CleaningLine_Files_Large.Prop_Unit = "Шт.";
          }
          else
            this.CleaningLine_Files_Large.Prop_MaxValue = Decimal.Zero;
        }
        if (AppVars.Correction_Params.Browser_Chrome != null || AppVars.Correction_Params.Browser_Edge != null || AppVars.Correction_Params.Browser_Firefox != null || AppVars.Correction_Params.Browser_Opera != null || AppVars.Correction_Params.Browser_Yandex != null)
        {
          this.TextBlock_Title.Text = "Очистка браузеров";
          if (AppVars.Correction_Params.Browser_Chrome != null)
          {
            // A selected browser always gets a fixed maximum of 4, whatever its contents; an
            // absent one gets zero and is hidden.
            this.CleaningLine_Browser_Chrome.Prop_MaxValue = new Decimal(4);
            this.CleaningLine_Browser_Chrome.Prop_Unit = "Шт.";
          }
          else
            this.CleaningLine_Browser_Chrome.Prop_MaxValue = Decimal.Zero;
          if (AppVars.Correction_Params.Browser_Edge != null)
          {
            this.CleaningLine_Browser_Edge.Prop_MaxValue = new Decimal(4);
            this.CleaningLine_Browser_Edge.Prop_Unit = "Шт.";
          }
          else
            this.CleaningLine_Browser_Edge.Prop_MaxValue = Decimal.Zero;
          if (AppVars.Correction_Params.Browser_Firefox != null)
          {
            this.CleaningLine_Browser_Firefox.Prop_MaxValue = new Decimal(4);
            this.CleaningLine_Browser_Firefox.Prop_Unit = "Шт.";
          }
          else
            this.CleaningLine_Browser_Firefox.Prop_MaxValue = Decimal.Zero;
          if (AppVars.Correction_Params.Browser_Opera != null)
          {
            this.CleaningLine_Browser_Opera.Prop_MaxValue = new Decimal(4);
            this.CleaningLine_Browser_Opera.Prop_Unit = "Шт.";
          }
          else
            this.CleaningLine_Browser_Opera.Prop_MaxValue = Decimal.Zero;
          if (AppVars.Correction_Params.Browser_Yandex != null)
          {
            this.CleaningLine_Browser_Yandex.Prop_MaxValue = new Decimal(4);
            this.CleaningLine_Browser_Yandex.Prop_Unit = "Шт.";
          }
          else
            this.CleaningLine_Browser_Yandex.Prop_MaxValue = Decimal.Zero;
        }
        if (AppVars.Correction_Params.List_ProgrammsAutoruns_ToStop != null || AppVars.Correction_Params.List_ProgrammsServices_ToStop != null)
        {
          this.TextBlock_Title.Text = "Очистка программ";
          if (AppVars.Correction_Params.List_ProgrammsAutoruns_ToStop != null)
          {
            // Autorun and service lines use the count of entries to stop as their maximum.
            this.CleaningLine_Soft_Autorun.Prop_MaxValue = AppVars.Correction_Params.List_ProgrammsAutoruns_ToStop.Count;
            this.CleaningLine_Soft_Autorun.Prop_Unit = "Шт.";
          }
          else
            this.CleaningLine_Soft_Autorun.Prop_MaxValue = Decimal.Zero;
          if (AppVars.Correction_Params.List_ProgrammsServices_ToStop != null)
          {
            this.CleaningLine_Soft_Services.Prop_MaxValue = AppVars.Correction_Params.List_ProgrammsServices_ToStop.Count;
            this.CleaningLine_Soft_Services.Prop_Unit = "Шт.";
          }
          else
            this.CleaningLine_Soft_Services.Prop_MaxValue = Decimal.Zero;
        }
        // Run last so the panel heights reflect the maximum values just assigned.
        this.InitializeCleaning();
      }
      else
      {
        EVRINO.Belsatix.App.Main.Pages.Modals.Pages_Modal_StandartModal standartModal = new EVRINO.Belsatix.App.Main.Pages.Modals.Pages_Modal_StandartModal();
        standartModal.Prop_Title = "Очистка уже идет.";
        standartModal.Prop_Content = "";
        standartModal.Prop_ButtonText = "Закрыть";
        // The modal's button only closes the dialog; the running correction is left untouched.
        standartModal.Ev_Click += (sender, e) => this._mainWindow.Dialog_Close();
        this._mainWindow.ModalDialog_Open(standartModal, false);
      }
    }

    // EVENTS

    private void Data_Action_Correction_Ev_Ended(object sender, EventArgs e)
    {
      // Copies the event to a local before the null check so the handler list cannot change
      // between the check and the call.
      RoutedEventHandler evEnded = this.Ev_Cleaned;
      if (evEnded == null)
        return;
      evEnded(this, new RoutedEventArgs());
    }

    /// <summary>
    /// Dispatcher.Invoke runs the body on the control's UI thread and blocks the caller until it is
    /// done, so UI elements are only touched there. Heights are recomputed before the stage
    /// animation so each panel opens to the size of its current visible lines.
    /// </summary>
    private void Data_Action_Correction_Ev_SubProcess_Start(EActionDiagnostic_Subprocess CurrentSubprocess, EDiagnosticState CurrentState)
    {
      this.Dispatcher.Invoke((Action) (() =>
      {
        this.InitializeCleaning();
        switch (CurrentSubprocess)
        {
          // Each stage animation closes the previous stage's panel, so stages are expected in the
          // order system, browsers, programs.
          case EActionDiagnostic_Subprocess.System:
            this.System_Cleaning_Animation();
            break;
          case EActionDiagnostic_Subprocess.Browsers:
            this.Browsers_Cleaning_Animation();
            break;
          case EActionDiagnostic_Subprocess.Programms:
            this.Programms_Cleaning_Animation();
            break;
        }
      }));
    }

    /// <summary>
    /// Marks the finished stage on the animation strip; the flags stay set until Initial_Reload
    /// clears them.
    /// </summary>
    private void Data_Action_Correction_Ev_SubProcess_End(EActionDiagnostic_Subprocess CurrentSubprocess, EDiagnosticState CurrentState)
    {
      this.Dispatcher.Invoke((Action) (() =>
      {
        switch (CurrentSubprocess)
        {
          case EActionDiagnostic_Subprocess.System:
            this.CleaningAnimations.Prop_System_Cleaned = true;
            break;
          case EActionDiagnostic_Subprocess.Browsers:
            this.CleaningAnimations.Prop_Browsers_Cleaned = true;
            break;
          case EActionDiagnostic_Subprocess.Programms:
            this.CleaningAnimations.Prop_Programms_Cleaned = true;
            break;
        }
      }));
    }

    private void Data_Action_Correction_Ev_Process_Started(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Sets the finished target's value to its maximum, so the line ends full even if the last
    /// progress report was lower.
    /// </summary>
    private void Data_Action_Correction_Ev_Progress_End(EActionDiagnostic_CurrentCheck CurrentCorrect) => this.Dispatcher.Invoke((Action) (() =>
    {
      switch (CurrentCorrect)
      {
        case EActionDiagnostic_CurrentCheck.Files_Garbage:
          this.CleaningLine_Files_Garbage.Prop_Value = this.CleaningLine_Files_Garbage.Prop_MaxValue;
          break;
        case EActionDiagnostic_CurrentCheck.Files_Dublicates:
          this.CleaningLine_Files_Dublicates.Prop_Value = this.CleaningLine_Files_Dublicates.Prop_MaxValue;
          break;
        case EActionDiagnostic_CurrentCheck.Files_Large:
          this.CleaningLine_Files_Large.Prop_Value = this.CleaningLine_Files_Large.Prop_MaxValue;
          break;
        case EActionDiagnostic_CurrentCheck.Registry_Errors:
          this.CleaningLine_Registry_Errors.Prop_Value = this.CleaningLine_Registry_Errors.Prop_MaxValue;
          break;
        case EActionDiagnostic_CurrentCheck.Soft_Autorun:
          this.CleaningLine_Soft_Autorun.Prop_Value = this.CleaningLine_Soft_Autorun.Prop_MaxValue;
          break;
        case EActionDiagnostic_CurrentCheck.Soft_Services:
          this.CleaningLine_Soft_Services.Prop_Value = this.CleaningLine_Soft_Services.Prop_MaxValue;
          break;
        case EActionDiagnostic_CurrentCheck.Browser_Chrome:
          this.CleaningLine_Browser_Chrome.Prop_Value = this.CleaningLine_Browser_Chrome.Prop_MaxValue;
          break;
        case EActionDiagnostic_CurrentCheck.Browser_Edge:
          this.CleaningLine_Browser_Edge.Prop_Value = this.CleaningLine_Browser_Edge.Prop_MaxValue;
          break;
        case EActionDiagnostic_CurrentCheck.Browser_Firefox:
          this.CleaningLine_Browser_Firefox.Prop_Value = this.CleaningLine_Browser_Firefox.Prop_MaxValue;
          break;
        case EActionDiagnostic_CurrentCheck.Browser_Opera:
          this.CleaningLine_Browser_Opera.Prop_Value = this.CleaningLine_Browser_Opera.Prop_MaxValue;
          break;
        case EActionDiagnostic_CurrentCheck.Browser_Yandex:
          this.CleaningLine_Browser_Yandex.Prop_Value = this.CleaningLine_Browser_Yandex.Prop_MaxValue;
          break;
      }
    }));

    /// <summary>
    /// Copies the reported value into the matching line; a null value becomes zero through
    /// GetValueOrDefault. Targets not listed in the switch are ignored.
    /// </summary>
    private void Data_Action_Correction_Ev_Progress(
      EActionDiagnostic_CurrentCheck CurrentCorrect,
      Decimal? CurrentVal)
    {
      this.Dispatcher.Invoke((Action) (() =>
      {
        switch (CurrentCorrect)
        {
          case EActionDiagnostic_CurrentCheck.Files_Garbage:
            this.CleaningLine_Files_Garbage.Prop_Value = CurrentVal.GetValueOrDefault();
            break;
          case EActionDiagnostic_CurrentCheck.Files_Dublicates:
            this.CleaningLine_Files_Dublicates.Prop_Value = CurrentVal.GetValueOrDefault();
            break;
          case EActionDiagnostic_CurrentCheck.Files_Large:
            this.CleaningLine_Files_Large.Prop_Value = CurrentVal.GetValueOrDefault();
            break;
          case EActionDiagnostic_CurrentCheck.Registry_Errors:
            this.CleaningLine_Registry_Errors.Prop_Value = CurrentVal.GetValueOrDefault();
            break;
          case EActionDiagnostic_CurrentCheck.Soft_Autorun:
            this.CleaningLine_Soft_Autorun.Prop_Value = CurrentVal.GetValueOrDefault();
            break;
          case EActionDiagnostic_CurrentCheck.Soft_Services:
            this.CleaningLine_Soft_Services.Prop_Value = CurrentVal.GetValueOrDefault();
            break;
          case EActionDiagnostic_CurrentCheck.Browser_Chrome:
            this.CleaningLine_Browser_Chrome.Prop_Value = CurrentVal.GetValueOrDefault();
            break;
          case EActionDiagnostic_CurrentCheck.Browser_Edge:
            this.CleaningLine_Browser_Edge.Prop_Value = CurrentVal.GetValueOrDefault();
            break;
          case EActionDiagnostic_CurrentCheck.Browser_Firefox:
            this.CleaningLine_Browser_Firefox.Prop_Value = CurrentVal.GetValueOrDefault();
            break;
          case EActionDiagnostic_CurrentCheck.Browser_Opera:
            this.CleaningLine_Browser_Opera.Prop_Value = CurrentVal.GetValueOrDefault();
            break;
          case EActionDiagnostic_CurrentCheck.Browser_Yandex:
            this.CleaningLine_Browser_Yandex.Prop_Value = CurrentVal.GetValueOrDefault();
            break;
        }
      }));
    }

    // RESIZERS

    private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      // Example: a 1950 by 1152 grid gives scaleX 1.5 and scaleY 1.5, so the strip becomes 1440 *
      // 1.5 = 2160 high.
      double scaleX = this.Grid_Main.ActualWidth / this.controlDefaultWidth;
      double scaleY = this.Grid_Main.ActualHeight / this.controlDefaultHeight;
      // Stored so later stage margins are scaled by the same factor as this resize.
      this.controlModificateHeight = scaleY;
      this.CleaningAnimations.Prop_ScreenViewHeight = scaleY;
      this.CleaningAnimations.Prop_ScreenViewWidth = scaleX;
      this.CleaningAnimations.Height = 1440.0 * scaleY;
      // Rescales the current stage's margin, for example 140 becomes 210 at 1.5. The animation
      // starts from the previous target, so the strip slides to the new position instead of
      // jumping.
      this.Margin_Animation(this.CleaningAnimations_ActualMargin * this.controlModificateHeight);
    }
  }
}
