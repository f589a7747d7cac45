/*
 * Shows the outcome of a diagnostic in three sections (system, browsers, programs) and can hide
 * the help button. Each setter forwards its value to a child control, and each button click is
 * re-raised as a public event with this page as sender, so the host decides what happens next.
 */
using System.Windows;
using System.Windows.Controls;


namespace EVRINO.Belsatix.App.Main.Pages
{
    /// <summary>
    /// Логика взаимодействия для Page_Diagnostic_Result.xaml
    /// </summary>
    public partial class Page_Diagnostic_Result : UserControl
    {
        public Page_Diagnostic_Result()
        {
            InitializeComponent();
        }

        #region Props
        /// <summary>
        /// The three result setters are write-only and forward the text to the Prop_Result of their
        /// section control.
        /// </summary>
        public string Prop_System_Result
        {
            set
            {
                DiagnosticSection_System.Prop_Result = value; 
            }
        }

        public string Prop_Browsers_Result
        {
            set
            {
                DiagnosticSection_Browsers.Prop_Result = value;
            }
        }

        public string Prop_Programm_Result
        {
            set
            {
                DiagnosticSection_Programms.Prop_Result = value;
            }
        }

        public bool Prop_ChatButton_Enabled
        {
            set
            {
                // Hidden keeps the button's layout space, so the rest of the page does not shift
                // when help is off.
                Button_Help.Visibility = value == true ? Visibility.Visible : Visibility.Hidden;
            }
        }

        #endregion


        #region Control Events
        private void GoBack_Click(object sender, RoutedEventArgs e)
        {
            // With no subscriber the null-conditional call does nothing. Otherwise subscribers get
            // this page as sender and the original event arguments.
            Ev_GoBack_Click?.Invoke(this, e);
        }

        private void Result_Click(object sender, RoutedEventArgs e)
        {
            Ev_Result_Click?.Invoke(this, e);
        }


        private void Thanks_Click(object sender, RoutedEventArgs e)
        {
            Ev_Thanks_Click?.Invoke(this, e);
        }

        private void Support_Click(object sender, RoutedEventArgs e)
        {
            Ev_Support_Click?.Invoke(this, e);
        }
        #endregion


        #region CustomEvents
        /// <summary>
        /// The hosting window subscribes to these events; this page raises them only from the
        /// matching button handlers.
        /// </summary>
        public event RoutedEventHandler Ev_GoBack_Click;
        public event RoutedEventHandler Ev_Result_Click;
        public event RoutedEventHandler Ev_Thanks_Click;
        public event RoutedEventHandler Ev_Support_Click;
        #endregion
    }
}
