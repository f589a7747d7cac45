using System.Windows;
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Components.Components_Home
{
    /// <summary>
    /// Логика взаимодействия для Component_Home_BlockDiagnosticNormal.xaml
    /// </summary>
    public partial class Component_Home_BlockDiagnosticNormal : UserControl
    {
        /// <summary>Событие для кнопки "Сообщения успешной диагностики"</summary>
        public event System.Windows.RoutedEventHandler Ev_Result_Click;
        /// <summary>Событие для кнопки "Запуск диагностики"</summary>
        public event System.Windows.RoutedEventHandler Ev_Diagnostic_Click;
        /// <summary>Событие для кнопки "Ручная настройка параметров"</summary>
        public event System.Windows.RoutedEventHandler Ev_ManualSetting_Click;


        /// <summary>
        /// This is the result block for a diagnostic that ended normally. Each of its three buttons
        /// maps to its own event, and every event is raised with this control as sender.
        /// </summary>
        public Component_Home_BlockDiagnosticNormal()
        {
            InitializeComponent();
        }


        /// <summary>Событие для кнопки "Сообщения успешной диагностики"</summary>
        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Передаём вызов на уровень выше
            Ev_Result_Click?.Invoke(this, e);
        }

        /// <summary>Событие для кнопки "Запуск диагностики"</summary>
        private void Button_Reset_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Передаём вызов на уровень выше
            Ev_Diagnostic_Click?.Invoke(this, e);
        }

        /// <summary>Событие для кнопки "Ручная настройка параметров"</summary>
        private void Button_ManualSetting_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Nothing happens if no one has subscribed, because the call is null-conditional.
            Ev_ManualSetting_Click?.Invoke(this, e);
        }
    }
}
