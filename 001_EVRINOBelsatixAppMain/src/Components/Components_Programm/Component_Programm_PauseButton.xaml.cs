using System.Windows;
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Components.Components_Programm
{
    /// <summary>
    /// Логика взаимодействия для Component_Programm_PauseButton.xaml
    /// </summary>
    public partial class Component_Programm_PauseButton : UserControl
    {
        private bool _prop_Enabled = false;
        /// <summary>
        /// True = пауза нажата (обновление остановлено); кнопка показывает значок продолжения.
        /// </summary>
        public bool Prop_Enabled
        {
            get => _prop_Enabled;
            set
            {
                _prop_Enabled = value;
                Path_Pause.Visibility = value ? Visibility.Collapsed : Visibility.Visible;
                Path_Play.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public event RoutedEventHandler? Ev_Click;

        public Component_Programm_PauseButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Состояние меняется до события, так что обработчик читает уже новое Prop_Enabled.
        /// </summary>
        private void Button_Main_Click(object sender, RoutedEventArgs e)
        {
            Prop_Enabled = !Prop_Enabled;
            Ev_Click?.Invoke(this, e);
        }
    }
}
