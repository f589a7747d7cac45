/*
 * Shows a small popup near the taskbar that hides itself TimeToLive seconds after becoming
 * visible, and can also post its heading and text as a silent Windows toast. The constructor hooks
 * Loaded and IsVisibleChanged and prepares a timer. Becoming visible starts that timer, whose tick
 * is marshalled to the UI dispatcher to stop it and hide the window. On load and on each
 * WM_SETTINGCHANGE, the window is placed from the taskbar rectangle, scaled from pixels to WPF
 * units.
 */
using Microsoft.Toolkit.Uwp.Notifications;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Timers;
using EVRINO.Belsatix.App.Main.Common;
using Windows.UI.Notifications;

namespace EVRINO.Belsatix.App.Main.Windows
{
    public partial class Window_Notification : System.Windows.Window
    {
        public Window_Notification(int TimeToLive = 5, bool AddToControllPanel = false, string Head = "-", string Content = "-")
        {
            InitializeComponent();
            Loaded += OnLoaded;
            IsVisibleChanged += OnVisibleChanged;
            if (AddToControllPanel)
            {
                this._AddToControllPanel = true;
                this._Head = Head;
                this._Content = Content;
            }
            this._TimeToLiveTimer = new System.Timers.Timer();
            this._TimeToLiveTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.OnElapsed);
            // System.Timers.Timer needs an Interval above zero, so a TimeToLive of 0 or less
            // throws here; a value of 5 gives 5000 ms.
            this._TimeToLiveTimer.Interval = (double)(TimeToLive * 1000);
        }

        [DllImport("shell32.dll")]
        private static extern IntPtr SHAppBarMessage(int dwMessage, ref APPBARDATA pData);

        [DllImport("gdi32.dll")]
        private static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

        protected System.Timers.Timer _TimeToLiveTimer;

        protected const int WM_SETTINGCHANGE = 26;

        protected const int ABM_GETTASKBARPOS = 5;

        protected string _Head;

        protected string _Content;

        protected bool _AddToControllPanel;

        public enum DeviceCap
        {
            VERTRES = 10,
            DESKTOPVERTRES = 117,
            DESKTOPHORZRES = 118
        }

        protected struct APPBARDATA
        {
            public uint cbSize;

            public IntPtr hWnd;

            public uint uCallbackMessage;

            public uint uEdge;

            public RECT rc;

            public int lParam;
        }

        protected struct RECT
        {
            public int left;

            public int top;

            public int right;

            public int bottom;
        }

        /// <summary>
        /// Tries the window hosting this one as a MainWindow, otherwise the first open MainWindow
        /// in the application, or null if none is open; it is looked up again on every read.
        /// </summary>
        private MainWindow _mainWindow
        {
            get
            {
                var mainWindow = System.Windows.Window.GetWindow(this) as MainWindow;
                if (mainWindow != null)
                {
                    return mainWindow;
                }
                // Если это окно диалога, ищем главное окно через Application
                var mainWin = System.Windows.Application.Current.Windows.OfType<MainWindow>().FirstOrDefault();

                return mainWin;
            }
        }

        [SupportedOSPlatform("windows")]
        protected void OnVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (base.IsVisible)
            {
                if (this._AddToControllPanel)
                {
                    // SuppressPopup adds the toast to the notification list without showing a
                    // banner.
                    new ToastContentBuilder()
                        .AddText(_Head)
                        .AddText(_Content)
                        .Show(toast => toast.SuppressPopup = true);
                }
                // Restarting on every show gives each appearance a full TimeToLive before
                // HandleElapsed hides it.
                this._TimeToLiveTimer.Start();
            }
        }

        protected virtual void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            this.UpdateWindowPosition();
            var handle = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            var source = System.Windows.Interop.HwndSource.FromHwnd(handle);

            // Hooking the message loop lets WndProc re-place the window whenever a system setting
            // such as the taskbar changes.
            source?.AddHook(WndProc);
        }

        protected IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_SETTINGCHANGE)
            {
                this.UpdateWindowPosition();
            }
            return IntPtr.Zero;
        }

        private void Popup_Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.MessageBox.Show("Smt done!");
        }

        private void Close_Popup_Button(object sender, System.Windows.RoutedEventArgs e)
        {
            // Hide keeps the instance reusable; the timer is not stopped here, so its next tick
            // just calls Hide again.
            Hide();
        }

        protected void UpdateWindowPosition()
        {
            RECT taskbarPosition = GetTaskbarPosition();
            System.Windows.Rect workArea = System.Windows.SystemParameters.WorkArea;
            double scalingFactor = GetScalingFactor();
            // True only when exactly one of left and top is zero. Example: left 0, top 1040, scale
            // 1.0 and Height 100 give Top 940, right-aligned; left 1860, top 0 puts the window
            // just left of x 1860. Any other rect, including all zeros, falls back to the work
            // area's bottom-right corner.
            if ((taskbarPosition.left != 0 || taskbarPosition.top != 0) && (taskbarPosition.left == 0 || taskbarPosition.top == 0))
            {
                if (taskbarPosition.top == 0)
                {
                    base.Left = (double)taskbarPosition.left * scalingFactor - base.Width;
                    base.Top = workArea.Bottom - base.Height;
                }
                else if (taskbarPosition.left == 0)
                {
                    base.Left = workArea.Right - base.Width;
                    base.Top = (double)taskbarPosition.top * scalingFactor - base.Height;
                }
                return;
            }
            base.Left = workArea.Right - base.Width;
            base.Top = workArea.Bottom - base.Height;
        }

        protected static RECT GetTaskbarPosition()
        {
            // SHAppBarMessage needs cbSize set to the struct size; 5 is the same value as
            // ABM_GETTASKBARPOS, and an unfilled rc stays all zeros.
            APPBARDATA pData = new APPBARDATA
            {
                cbSize = (uint)Marshal.SizeOf(typeof(APPBARDATA))
            };
            SHAppBarMessage(5, ref pData);
            return pData.rc;
        }

        protected void OnElapsed(object sender, EventArgs e)
        {
            try
            {
                // Elapsed fires on a thread-pool thread, so the hide runs on the UI dispatcher;
                // any exception is swallowed so that none escapes the timer thread.
                if (System.Windows.Application.Current.Dispatcher.CheckAccess())
                {
                    this.HandleElapsed();
                }
                else
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(() => this.HandleElapsed());
                }
            }
            catch
            {
            }
        }

        protected void HandleElapsed()
        {
            // The timer auto-resets, so it is stopped first to keep it from firing again while the
            // window is hidden.
            this._TimeToLiveTimer.Stop();
            Hide();
        }

        protected static double GetScalingFactor()
        {
            using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                IntPtr hdc = graphics.GetHdc();
                double workAreaHeight = System.Windows.SystemParameters.WorkArea.Height;
                double desktopHeight = GetDeviceCaps(hdc, (int)DeviceCap.DESKTOPVERTRES);
                double workAreaWidth = System.Windows.SystemParameters.WorkArea.Width;
                double desktopWidth = GetDeviceCaps(hdc, (int)DeviceCap.DESKTOPHORZRES);
                graphics.ReleaseHdc(hdc);
                // WorkArea is in device-independent units and GetDeviceCaps in pixels. At 150% on
                // 1920x1080 with a 40-pixel bottom taskbar, width gives 1280/1920≈0.667 and height
                // 693/1080≈0.642; Max picks the axis the taskbar does not shorten.
                return Math.Max(workAreaHeight / desktopHeight, workAreaWidth / desktopWidth);
            }
        }

        private void Button_Diagnostic_Start(object sender, System.Windows.RoutedEventArgs e)
        {
            // All five categories are switched on before the page opens, so the diagnostic it
            // starts covers each of them.
            AppVars.Diagnostic_Params.Files_Garbage = true;
            AppVars.Diagnostic_Params.Files_Large = true;
            AppVars.Diagnostic_Params.Registry_Errors = true;
            AppVars.Diagnostic_Params.Soft_Autorun = true;
            AppVars.Diagnostic_Params.Soft_Services = true;

            // Открытие страницы диагностики главного окна
            this._mainWindow.Page_Diagnostic_Open_AndStart();

            // Остановка обучения
            _mainWindow.StopOnbording();
        }
    }
}
