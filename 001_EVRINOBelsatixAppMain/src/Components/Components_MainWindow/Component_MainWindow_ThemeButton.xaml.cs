/*
 * Wraps a toggle button that records the selected theme and raises Ev_ClickThemeButton both when
 * the user clicks and when Prop_Checked is set in code.
 */
using System.Windows;
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Components.Components_MainWindow
{
    /// <summary>
    /// Логика взаимодействия для Component_MainWindow_ThemeButton.xaml
    /// </summary>
    public partial class Component_MainWindow_ThemeButton : UserControl
    {
        #region Variables

        /// <summary>Флаг включённой темы: True - Тёмная, False - Светлая</summary>
        private bool _theme_ToggleButton_IsChecked = false;

        #endregion


        public bool Prop_Checked
        {
            get => _theme_ToggleButton_IsChecked;
            // Setting the value also moves the toggle and then raises the click event with a new,
            // empty RoutedEventArgs. Subscribers are therefore notified the same way for code
            // changes and user clicks, and the event fires even when the value is unchanged.
            set
            {
                _theme_ToggleButton_IsChecked = value;
                ToggleButton_Main.IsChecked = value;
                MainButton_Click(this, new System.Windows.RoutedEventArgs());
            }
        }

        #region Event Handlers

        /// <summary>Событие на кнопке темы</summary>
        public event System.Windows.RoutedEventHandler Ev_ClickThemeButton;

        #endregion


        public Component_MainWindow_ThemeButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Установка/снятия флага темы
        /// </summary>
        private void MainButton_Checked(object sender, RoutedEventArgs e)
        {
            // These handlers keep the flag in step with the toggle, so the Prop_Checked getter
            // reflects user clicks as well as code assignments.
            _theme_ToggleButton_IsChecked = true;
        }
        private void MainButton_Unchecked(object sender, RoutedEventArgs e)
        {
            _theme_ToggleButton_IsChecked = false;
        }

        /// <summary>
        /// Нажатие кнопки переключения темы интерфейса
        /// </summary>
        private void MainButton_Click(object sender, RoutedEventArgs e)
        {
            Ev_ClickThemeButton?.Invoke(this, e);
        }
    }
}
