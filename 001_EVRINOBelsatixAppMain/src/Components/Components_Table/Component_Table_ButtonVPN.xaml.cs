/*
 * Turns a single button into a connect control whose look is driven by dependency properties, each
 * with a static callback that forwards to an instance method. Prop_Connected swaps two brand
 * brushes between Border_Animate and Border_Active, writes the caption and fades Border_Connected
 * in or out. Prop_Disabled fades an overlay, hides Border_Animate and disables the inner button.
 * Prop_Connection cross-fades TextBlock_Main with TextBlock_Connection. Writing the caption
 * through Prop_Text fires its own callback, so any text set from outside is overwritten whenever
 * the connection state changes. Clicks are re-raised as Ev_Click with this control as the sender.
 */
using System.Windows;
using System.Windows.Controls;
using EVRINO.Belsatix.App.Main.Res.Animations;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace EVRINO.Belsatix.App.Main.Components.Components_Table
{
    public partial class Component_Table_ButtonVPN : UserControl
    {
        public event RoutedEventHandler Ev_Click;

        #region Свойство <Prop_Text> - ע способ
        /// <summary>
        /// Defaults to null, and its callback copies each new value into TextBlock_Main.
        /// </summary>
        public static readonly DependencyProperty Prop_TextProperty =
        DependencyProperty.Register("Prop_Text", typeof(string),
            typeof(Component_Table_ButtonVPN), new PropertyMetadata(null, OnProp_TextPropertyChanged));

        public string Prop_Text
        {
            get => (string)GetValue(Prop_TextProperty);
            set => SetValue(Prop_TextProperty, value);
        }

        private static void OnProp_TextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The pattern match both rejects objects of other types and binds the instance that is
            // needed by the static callback.
            if (!(d is Component_Table_ButtonVPN Component_Table_ButtonProxy)) { return; }
            if (Component_Table_ButtonProxy != null) { Component_Table_ButtonProxy.UpdateProp_TextProperty((string)(e.NewValue)); }
        }
        private void UpdateProp_TextProperty(string Text) => TextBlock_Main.Text = Text;
        #endregion Свойство <Prop_Text> - ע способ

        #region Свойство <Prop_Connected> - ע способ
        public static readonly DependencyProperty Prop_ConnectedProperty =
        DependencyProperty.Register(
            nameof(Prop_Connected),
            typeof(bool),
            typeof(Component_Table_ButtonVPN),
            new PropertyMetadata(false, OnProp_ConnectedPropertyChanged));
        public bool Prop_Connected
        {
            get => (bool)GetValue(Prop_ConnectedProperty);
            set => SetValue(Prop_ConnectedProperty, value);
        }

        /// <summary>
        /// Runs only on an actual change, so the default false never applies the disconnected
        /// brushes or the "Подключить" caption at startup.
        /// </summary>
        private static void OnProp_ConnectedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is Component_Table_ButtonVPN Component_Table_ButtonProxy)) { return; }
            if (Component_Table_ButtonProxy != null) { Component_Table_ButtonProxy.UpdateProp_ConnectedProperty((bool)(e.NewValue)); }
        }

        /// <summary>
        /// True sets the connected caption, paints Border_Animate turquoise and Border_Active
        /// green, and fades Border_Connected in over 500 ms. False swaps the two brushes back and
        /// fades it out. FindResource searches up the element tree and then the application
        /// resources, and it throws if a brush key is not found.
        /// </summary>
        private void UpdateProp_ConnectedProperty(bool State)
        {
            if (State)
            {
                Prop_Text = "Подключено";
                // The cast to SolidColorBrush fails at runtime if the resource under this key is
                // some other kind of brush.
                Border_Animate.Background = (SolidColorBrush)FindResource("BrandTurquoise_Brush");
                Border_Active.Background = (SolidColorBrush)FindResource("BrandGreen_Brush");
                // BeginAnimation with the default handoff replaces any running opacity animation,
                // so a quick toggle starts the new fade from the current animated opacity.
                Border_Connected.BeginAnimation(OpacityProperty, Animations_Common.Animation_OpacityIn_EaseInOut_500ms);
            }
            else
            {
                Prop_Text = "Подключить";
                Border_Animate.Background = (SolidColorBrush)FindResource("BrandGreen_Brush");
                Border_Active.Background = (SolidColorBrush)FindResource("BrandTurquoise_Brush");
                Border_Connected.BeginAnimation(OpacityProperty, Animations_Common.Animation_OpacityOut_EaseInOut_500ms);
            }
        }
        #endregion Свойство <Prop_Connected> - ע способ

        #region Свойство <Prop_Disabled> - ע способ
        public static readonly DependencyProperty Prop_DisabledProperty =
        DependencyProperty.Register(
            nameof(Prop_Disabled),
            typeof(bool),
            typeof(Component_Table_ButtonVPN),
            new PropertyMetadata(false, OnProp_DisabledPropertyChanged));

        public bool Prop_Disabled
        {
            get => (bool)GetValue(Prop_DisabledProperty);
            set => SetValue(Prop_DisabledProperty, value);
        }

        private static void OnProp_DisabledPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is Component_Table_ButtonVPN Component_Table_ButtonProxy)) { return; }
            if (Component_Table_ButtonProxy != null) { Component_Table_ButtonProxy.UpdateProp_DisabledProperty((bool)(e.NewValue)); }
        }

        /// <summary>
        /// Disabling fades the Border_Disable overlay in over 200 ms, collapses Border_Animate and
        /// sets Button_Main.IsEnabled to false, so clicks stop and Ev_Click cannot fire. Enabling
        /// reverses all three steps.
        /// </summary>
        private void UpdateProp_DisabledProperty(bool Disabled)
        {
            if (Disabled)
            {
                Border_Disable.BeginAnimation(OpacityProperty, Animations_Common.Animation_OpacityIn_200ms);
                Border_Animate.Visibility = Visibility.Collapsed;
                Button_Main.IsEnabled = false;
            }
            else
            {
                Border_Disable.BeginAnimation(OpacityProperty, Animations_Common.Animation_OpacityOut_200ms);
                Border_Animate.Visibility = Visibility.Visible;
                Button_Main.IsEnabled = true;
            }
        }
        #endregion Свойство <Prop_Disabled> - ע способ

        #region Свойство <Prop_Connection> - ע способ
        public static readonly DependencyProperty Prop_ConnectionProperty =
        DependencyProperty.Register(
            nameof(Prop_Connection),
            typeof(bool),
            typeof(Component_Table_ButtonVPN),
            new PropertyMetadata(false, OnProp_ConnectionPropertyChanged));

        public bool Prop_Connection
        {
            get => (bool)GetValue(Prop_ConnectionProperty);
            set => SetValue(Prop_ConnectionProperty, value);
        }

        private static void OnProp_ConnectionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is Component_Table_ButtonVPN Component_Table_ButtonProxy)) { return; }
            if (Component_Table_ButtonProxy != null) { Component_Table_ButtonProxy.UpdateProp_ConnectionProperty((bool)(e.NewValue)); }
        }

        /// <summary>
        /// True fades the main caption out and TextBlock_Connection in over 200 ms, and false does
        /// the opposite. The two text blocks overlap, so only their opacity changes and their text
        /// is never touched.
        /// </summary>
        private void UpdateProp_ConnectionProperty(bool Connection)
        {
            if (Connection)
            {
                TextBlock_Main.BeginAnimation(OpacityProperty, Animations_Common.Animation_OpacityOut_200ms);
                TextBlock_Connection.BeginAnimation(OpacityProperty, Animations_Common.Animation_OpacityIn_200ms);
            }
            else
            {
                TextBlock_Main.BeginAnimation(OpacityProperty, Animations_Common.Animation_OpacityIn_200ms);
                TextBlock_Connection.BeginAnimation(OpacityProperty, Animations_Common.Animation_OpacityOut_200ms);
            }
        }
        #endregion Свойство <Prop_Connection> - ע способ

        #region Свойство ID
        /// <summary>
        /// Registered under the name "Prop_ID" with no metadata, so its default is null and no
        /// callback runs. The value is only stored here.
        /// </summary>
        public static readonly DependencyProperty ID_Property =
        DependencyProperty.Register("Prop_ID", typeof(string),
            typeof(Component_Table_ButtonVPN));
        public string Prop_ID { get => (string)GetValue(ID_Property); set => SetValue(ID_Property, value); }
        #endregion Свойство ID

        #region Свойство TypeID
        /// <summary>
        /// With no metadata the default is 0 and there is no callback, so the value is only stored.
        /// </summary>
        public static readonly DependencyProperty TypeID_Property =
        DependencyProperty.Register("Prop_TypeID", typeof(int),
            typeof(Component_Table_ButtonVPN));
        public int Prop_TypeID { get => (int)GetValue(TypeID_Property); set => SetValue(TypeID_Property, value); }
        #endregion Свойство TypeID

        public Component_Table_ButtonVPN() => InitializeComponent();

        /// <summary>
        /// Re-raises the inner button's click with this control as the sender, so handlers can read
        /// Prop_ID and Prop_TypeID from it.
        /// </summary>
        private void Button_Main_Click(object sender, RoutedEventArgs e) => Ev_Click?.Invoke(this, e);
    }
}
