using System.Windows;
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Components.Components_Home
{
    /// <summary>
    /// Логика взаимодействия для Components_Home_BlockDiagnostics.xaml
    /// </summary>
    public partial class Components_Home_BlockDiagnostics : UserControl
    {
        #region Event Handlers

        /// <summary>Событие для кнопки "Запуск диагностики"</summary>
        public event System.Windows.RoutedEventHandler Ev_ButtonRound_Click;

        /// <summary>Событие для кнопок курсового режима</summary>
        public event System.Windows.RoutedEventHandler Ev_Button_Click;

        #endregion

        /// <summary>
        /// This block only forwards clicks. The round button raises Ev_ButtonRound_Click and the
        /// manual-setting button raises Ev_Button_Click, each with this control as sender.
        /// </summary>
        public Components_Home_BlockDiagnostics()
        {
            InitializeComponent();
        }


        /// <summary>Событие для кнопки "Запуск диагностики"</summary>
        private void ButtonRoundClick(object sender, RoutedEventArgs e)
        {
            Ev_ButtonRound_Click?.Invoke(this, e);
        }

        /// <summary>Событие для кнопок курсового режима</summary>
        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The sender is this control, not the inner button, so subscribers cannot tell which
            // inner button was pressed apart from the event they subscribed to.
            Ev_Button_Click?.Invoke(this, e);
        }
    }
}
