/*
 * A custom checkbox drawn with three overlaid grids whose opacity shows the checked, unchecked or
 * indeterminate look. The state lives in a private field, and the state setter both stores it and
 * updates the visuals. A click toggles between True and False through that setter and then raises
 * Ev_CheckBox_Click, so listeners read the new state.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;

namespace EVRINO.Belsatix.App.Main.Components._Components_Common
{
    /// <summary>
    /// Логика взаимодействия для Component_Common_Checkbox.xaml
    /// </summary>
    public partial class Component_Common_Checkbox : UserControl
    {
        EBoolState _checkBox_IsChecked;

        /// <summary>
        /// Name ID для элемента Component_Common_Checkbox....
        /// </summary>
        public string Prop_IdName
        {
            get => (string)GetValue(Prop_IdNameProperty);
            set => SetValue(Prop_IdNameProperty, value);
        }

        /// <summary>
        /// Registered as a dependency property with a null default, so the id can be bound or
        /// styled in XAML.
        /// </summary>
        public static readonly DependencyProperty Prop_IdNameProperty =
            DependencyProperty.Register("Prop_IdName", typeof(string), typeof(Component_Common_Checkbox), new PropertyMetadata(null));

        /// <summary>
        /// Состояние Checkbox....
        /// </summary>
        public EBoolState Prop_ChechBoxState
        {
            get
            {
                return _checkBox_IsChecked;
            }
            set
            {
                _checkBox_IsChecked = value;
                // Exactly one grid is made opaque per state; for example, Indeterminate gives
                // check 0, default 0, intermediate 1. A value outside the three cases is stored
                // but leaves the opacities as they were.
                switch (value)
                {
                    case EBoolState.True:
                        Grid_Check.Opacity = 1;
                        Grid_Default.Opacity = 0;
                        Grig_Inter.Opacity = 0;
                        break;
                    case EBoolState.False:
                        Grid_Check.Opacity = 0;
                        Grid_Default.Opacity = 1;
                        Grig_Inter.Opacity = 0;
                        break;
                    case EBoolState.Indeterminate:
                        Grid_Check.Opacity = 0;
                        Grid_Default.Opacity = 0;
                        Grig_Inter.Opacity = 1;
                        break;
                }
            }
        }

        /// <summary>
        /// Цвет элемента Checkbox; Получает - код цвета....
        /// </summary>
        public string Prop_Color
        {
            set
            {
                // Each target gets its own brush parsed from the colour string, such as a hex code
                // like #FF3366CC or a named colour; a string the converter cannot read makes the
                // setter throw.
                Rectangle_Animate.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString(value));
                Rectangle_Check.Fill = new SolidColorBrush((Color)ColorConverter.ConvertFromString(value));
                Rectangle_Inter.Fill = new SolidColorBrush((Color)ColorConverter.ConvertFromString(value));
            }
        }

        #region ============= СОБЫТИЯ КЛАССА =============
        public event RoutedEventHandler? Ev_CheckBox_Click;
        #endregion

        public Component_Common_Checkbox()
        {
            InitializeComponent();
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // Only True flips to False; False and Indeterminate both become True.
            if (_checkBox_IsChecked == EBoolState.True)
            {
                Prop_ChechBoxState = EBoolState.False;
            }
            else
            {
                Prop_ChechBoxState = EBoolState.True;
            }
            Ev_CheckBox_Click?.Invoke(this, e);
        }
    }
}
