/*
 * Shows or hides a single ellipse marker according to an EState value held in a dependency
 * property. The static change callback forwards the new value to an instance method that maps it
 * to a Visibility.
 */
using System.Windows;
using System.Windows.Controls;
using EVRINO.Belsatix.App.Main.Models;

namespace EVRINO.Belsatix.App.Main.Components.Components_Table
{
    /// <summary>
    /// Логика взаимодействия для Component_Table_Point.xaml
    /// </summary>
    public partial class Component_Table_Point : UserControl
    {
        #region Property
        /// <summary>
        /// Disactive is the default, and WPF does not run the callback for a default value. The
        /// ellipse therefore keeps its XAML visibility until the state first changes.
        /// </summary>
        public static readonly DependencyProperty Prop_StateProperty = DependencyProperty.Register(nameof(Prop_State), typeof(Models_Enums.EState), typeof(Component_Table_Point), new PropertyMetadata(Models_Enums.EState.Disactive, OnStateChanged));
        public Models_Enums.EState Prop_State { get => (Models_Enums.EState)GetValue(Prop_StateProperty); set => SetValue(Prop_StateProperty, value); }

        private static void OnStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var compTopPanel = (Component_Table_Point)d;
            compTopPanel.OnStateChanged((Models_Enums.EState)e.NewValue);
        }

        private void OnStateChanged(Models_Enums.EState newState)
        {
            switch (newState)
            {
                case Models_Enums.EState.Disactive:
                    // Hidden, rather than Collapsed, keeps the ellipse's layout space, so
                    // surrounding elements do not shift when the marker disappears.
                    Ellipse_Main.Visibility = Visibility.Hidden;
                    break;
                case Models_Enums.EState.Active:
                    Ellipse_Main.Visibility = Visibility.Visible;
                    break;
                default:
                    MessageBox.Show("Ошибка");
                    break;
            }
        }

        #endregion Property

        public Component_Table_Point()
        {
            InitializeComponent();
        }
    }
}
