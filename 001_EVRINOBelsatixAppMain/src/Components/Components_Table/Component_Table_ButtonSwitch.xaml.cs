/*
 * Keeps a white and a green button in one slot and shows exactly one of them, chosen by either a
 * bool or an EState dependency property. Both properties switch the same two buttons, so the one
 * set last decides what is shown. WPF does not run a change callback for a property's default
 * value, so nothing is toggled until a value different from the default is assigned. Clicks on
 * either button come out as one Ev_Button_Click event, with this control as the sender.
 */
using System.Windows;
using System.Windows.Controls;
using EVRINO.Belsatix.App.Main.Components._Components_Common;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;
namespace EVRINO.Belsatix.App.Main.Components.Components_Table
{
    public partial class Component_Table_ButtonSwitch : UserControl
    {
        // Подписка внешнего кода на нажатие кнопки
        public event RoutedEventHandler Ev_Button_Click;

        // Свойства
        #region Свойство Prop_GreenButton_Text
        // Установить текст на зеленой кнопке
        public string Prop_GreenButton_Text { set { Button_Green.Prop_Text = value; } }
        #endregion Свойство Prop_GreenButton_Text

        #region Свойство Prop_WhiteButton_Text
        // Установить текст на белой кнопке
        public string Prop_WhiteButton_Text { set { Button_White.Prop_Text = value; } }
        #endregion Свойство Prop_WhiteButton_Text

        #region Свойство <Prop_State_Bool> - ע способ
        /// <summary>
        /// Registered with a default of false and a callback that runs only when the value actually
        /// changes.
        /// </summary>
        public static readonly DependencyProperty Prop_State_BoolProperty =
        DependencyProperty.Register("Prop_State_Bool", typeof(bool),
            typeof(Component_Table_ButtonSwitch), new PropertyMetadata(false, OnState_BoolPropertyChanged));

        public bool Prop_State_Bool
        {
            get => (bool)GetValue(Prop_State_BoolProperty);
            set => SetValue(Prop_State_BoolProperty, value);
        }
        public static void OnState_BoolPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static, so it recovers the instance from d and ignores any object of
            // another type.
            var Check_01 = d as Component_Table_ButtonSwitch;
            if (Check_01 != null) { Check_01.UpdateState_Bool((bool)e.NewValue); }
        }
        private void UpdateState_Bool(bool State_Bool)
        {
            // True shows the green button, and false shows the white one; the other button is
            // collapsed so it takes no layout space.
            if (State_Bool)
            {
                Button_White.Visibility = Visibility.Collapsed;
                Button_Green.Visibility = Visibility.Visible;
            }
            else
            {
                Button_White.Visibility = Visibility.Visible;
                Button_Green.Visibility = Visibility.Collapsed;
            }
        }
        #endregion Свойство <Prop_State_Bool> - ע способ

        #region Свойство <Prop_State> - ע способ
        /// <summary>
        /// The default _NotSet is never passed to the callback at startup, so the error branch
        /// below is reached only if a value is later changed to something other than Active or
        /// Disactive.
        /// </summary>
        public static readonly DependencyProperty Prop_StateProperty =
        DependencyProperty.Register(
            nameof(Prop_State),
            typeof(EState),
            typeof(Component_Table_ButtonSwitch),
            new PropertyMetadata(EState._NotSet, OnPropStateChanged));

        public EState Prop_State
        {
            get => (EState)GetValue(Prop_StateProperty);
            set => SetValue(Prop_StateProperty, value);
        }

        private static void OnPropStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var Check_01 = d as Component_Table_ButtonSwitch;
            if (Check_01 != null)
            {
                EState RECIVE_State = (EState)(e.NewValue);
                // Disactive shows the white button and Active shows the green one. Any other
                // value, such as _NotSet assigned after Active, shows a message box and leaves the
                // visibility as it was.
                switch (RECIVE_State)
                {
                    case EState.Disactive:
                        Check_01.Button_White.Visibility = Visibility.Visible;
                        Check_01.Button_Green.Visibility = Visibility.Collapsed;
                        break;
                    case EState.Active:
                        Check_01.Button_White.Visibility = Visibility.Collapsed;
                        Check_01.Button_Green.Visibility = Visibility.Visible;
                        break;
                    default:
                        MessageBox.Show("Ошибка");
                        break;
                }
            }
        }
        #endregion Свойство <Prop_State> - ע способ

        #region Свойство Prop_IdName
        /// <summary>
        /// A plain stored integer with a default of 0 and no callback. It is not read in this
        /// class, but because clicks pass this control as the sender, a handler can read it from
        /// there.
        /// </summary>
        public static readonly DependencyProperty Prop_IdNameProperty =
        DependencyProperty.Register("Prop_IdName", typeof(int),
            typeof(Component_Table_ButtonSwitch), new PropertyMetadata(0));
        public int Prop_IdName { get => (int)GetValue(Prop_IdNameProperty); set => SetValue(Prop_IdNameProperty, value); }
        #endregion Свойство Prop_IdName

        // Конструктор
        public Component_Table_ButtonSwitch() => InitializeComponent();

        // Методы
        private void WhiteButton_Ev_Button_Click(object sender, RoutedEventArgs e) => Ev_Button_Click?.Invoke(this, e);
        /// <summary>
        /// Both buttons raise the same event, replacing the sender with this control while passing
        /// the original event args through. A handler that needs to know which state was clicked
        /// can read Prop_State_Bool or Prop_State from the sender.
        /// </summary>
        private void GreenButton_Ev_Button_Click(object sender, RoutedEventArgs e) => Ev_Button_Click?.Invoke(this, e);
    }
}
