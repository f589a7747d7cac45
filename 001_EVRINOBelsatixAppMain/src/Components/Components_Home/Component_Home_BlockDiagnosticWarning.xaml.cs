using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EVRINO.Belsatix.App.Main.Components.Components_Home
{
    /// <summary>
    /// Логика взаимодействия для Component_Home_BlockDiagnosticWarning.xaml
    /// </summary>
    public partial class Component_Home_BlockDiagnosticWarning : UserControl
    {
        #region Props

        /// <summary>
        /// The three props are write-only and put their text straight into Runs of one TextBlock.
        /// Callers must format date, time and percent themselves, since no separators or units are
        /// added here.
        /// </summary>
        public string Prop_Date
        {
            set
            {
                TextBlock_Date.Text = value;
            }
        }
        public string Prop_Time
        {
            set
            {
                TextBlock_Time.Text = value;
            }
        }
        public string Prop_Percent
        {
            set
            {
                TextBlock_Percent.Text = value;
            }
        }

        #endregion

        #region Events

        /// <summary>Событие для кнопки "Сообщения предупреждения диагностики"</summary>
        public event System.Windows.RoutedEventHandler Ev_Result_Click;
        /// <summary>Событие для кнопки "Запуск диагностики"</summary>
        public event System.Windows.RoutedEventHandler Ev_Diagnostic_Click;
        /// <summary>Событие для кнопки "Ручная настройка параметров"</summary>
        public event System.Windows.RoutedEventHandler Ev_ManualSetting_Click;

        #endregion

        #region Methods

        /// <summary>
        /// This is the result block for a diagnostic that ended with warnings. It has the same
        /// three events as the normal block, with this control as sender.
        /// </summary>
        public Component_Home_BlockDiagnosticWarning()
        {
            InitializeComponent();
        }


        /// <summary>Событие для кнопки "Сообщения предупреждения диагностики"</summary>
        private void TextBlock_Result_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Передаём вызов на уровень выше
            Ev_Result_Click?.Invoke(this, e);
        }

        /// <summary>Событие для кнопки "Запуск диагностики"</summary>
        private void Button_Diagnostic_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Передаём вызов на уровень выше
            Ev_Diagnostic_Click?.Invoke(this, e);
        }

        /// <summary>Событие для кнопки "Ручная настройка параметров"</summary>
        private void Button_ManualSetting_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Ev_ManualSetting_Click?.Invoke(this, e);
        }

        #endregion
    }
}
