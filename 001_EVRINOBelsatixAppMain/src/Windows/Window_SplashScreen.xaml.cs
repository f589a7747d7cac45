namespace EVRINO.Belsatix.App.Main.Windows
{
    /// <summary>
    /// Shown while the program loads. Closing it ends the program, unless the start has set
    /// Prop_DontTerminateOnClose because the main window takes over.
    /// </summary>
    public partial class Window_SplashScreen : System.Windows.Window
    {
        public bool Prop_DontTerminateOnClose { get; set; } = false;

        public Window_SplashScreen()
        {
            InitializeComponent();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            if (!Prop_DontTerminateOnClose)
            {
                System.Windows.Application.Current.Shutdown();
            }
        }
    }
}
