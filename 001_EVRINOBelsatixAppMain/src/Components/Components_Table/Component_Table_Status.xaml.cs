/*
 * Shows one of three status indicators (WillActive, Active, NoActive) according to an EStatus
 * dependency property. The static change callback forwards each new value to UpdateVisibility.
 */
using System.Windows;
using System.Windows.Controls;
using EVRINO.Belsatix.App.Main.Models;

namespace EVRINO.Belsatix.App.Main.Components.Components_Table
{
    /// <summary>
    /// Логика взаимодействия для Component_Table_Status.xaml
    /// </summary>
    public partial class Component_Table_Status : UserControl
    {
        #region Property
        /// <summary>
        /// _NotSet is the default and does not fire the callback, so the three indicators keep
        /// their XAML visibility until a status is assigned.
        /// </summary>
        public static readonly DependencyProperty Prop_StatusProperty = DependencyProperty.Register(nameof(Prop_Status), typeof(Models_Enums.EStatus), typeof(Component_Table_Status), new PropertyMetadata(Models_Enums.EStatus._NotSet, OnPropStatusChanged));
        public Models_Enums.EStatus Prop_Status { get => (Models_Enums.EStatus)GetValue(Prop_StatusProperty); set => SetValue(Prop_StatusProperty, value); }

        private static void OnPropStatusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The as-cast plus the null check make the callback do nothing for any other object
            // type.
            var statusControl = d as Component_Table_Status;
            if (statusControl != null)
            {
                var newValue = (Models_Enums.EStatus)e.NewValue;
                statusControl.UpdateVisibility(newValue);
            }
        }

        private void UpdateVisibility(Models_Enums.EStatus status)
        {
            // Each listed case sets all three elements explicitly, so no state carries over from
            // the previous status. The default branch, reached when the value returns to _NotSet,
            // changes nothing and only shows a message box, so the last status stays on screen.
            switch (status)
            {
                case Models_Enums.EStatus.WillActive:
                    WillActive.Visibility = Visibility.Visible;
                    Active.Visibility = Visibility.Hidden;
                    NoActive.Visibility = Visibility.Hidden;
                    break;
                case Models_Enums.EStatus.Active:
                    WillActive.Visibility = Visibility.Hidden;
                    Active.Visibility = Visibility.Visible;
                    NoActive.Visibility = Visibility.Hidden;
                    break;
                case Models_Enums.EStatus.NoActive:
                    WillActive.Visibility = Visibility.Hidden;
                    Active.Visibility = Visibility.Hidden;
                    NoActive.Visibility = Visibility.Visible;
                    break;
                default:
                    MessageBox.Show("Ошибка");
                    break;
            }
        }
        #endregion Property

        public Component_Table_Status()
        {
            InitializeComponent();
        }
    }
}
