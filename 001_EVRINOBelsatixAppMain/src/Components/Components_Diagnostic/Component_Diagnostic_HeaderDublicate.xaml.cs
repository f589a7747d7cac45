/*
 * A WPF user control that shows a header text in TextBlock_Main and shows or collapses
 * StackPanel_Main, driven by two dependency properties whose change callbacks copy each new value
 * into those elements.
 */
using System.Windows;

namespace EVRINO.Belsatix.App.Main.Components.Components_Diagnostic
{
    public partial class Component_Diagnostic_HeaderDublicate : System.Windows.Controls.UserControl
    {
        #region Page_Properties

        #region Свойства для ползунка

        public string Prop_Header
        {
            get { return (string)this.GetValue(Prop_HeaderProperty); }
            set { this.SetValue(Prop_HeaderProperty, value); }
        }

        public static readonly System.Windows.DependencyProperty Prop_HeaderProperty =
            System.Windows.DependencyProperty.Register("Prop_Header", typeof(string), typeof(Component_Diagnostic_HeaderDublicate), new PropertyMetadata(null, OnHeaderPropertyChanged));

        /// <summary>
        /// The callback runs only on a real change, so leaving Prop_Header at its null default
        /// keeps whatever text the XAML gives TextBlock_Main.
        /// </summary>
        private static void OnHeaderPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is Component_Diagnostic_HeaderDublicate control)
            {
                control.UpdateHeaderProperty((string)e.NewValue);
            }
        }

        private void UpdateHeaderProperty(string Header)
        {
            this.TextBlock_Main.Text = Header;
        }



        public bool Prop_IsEnabled
        {
            get { return (bool)this.GetValue(Prop_IsEnabledProperty); }
            set { this.SetValue(Prop_IsEnabledProperty, value); }
        }

        public static readonly System.Windows.DependencyProperty Prop_IsEnabledProperty =
            System.Windows.DependencyProperty.Register("Prop_IsEnabled", typeof(bool), typeof(Component_Diagnostic_HeaderDublicate), new PropertyMetadata(false, OnIsEnabledPropertyChanged));

        /// <summary>
        /// The default is false and callbacks fire only on change, so StackPanel_Main keeps its
        /// XAML visibility until Prop_IsEnabled is first set to true.
        /// </summary>
        private static void OnIsEnabledPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is Component_Diagnostic_HeaderDublicate control)
            {
                control.UpdateIsEnabledProperty((bool)e.NewValue);
            }
        }

        private void UpdateIsEnabledProperty(bool IsEnabled)
        {
            if (IsEnabled)
            {
                this.StackPanel_Main.Visibility = Visibility.Visible;
            }
            else
            {
                // Collapsed, unlike Hidden, also frees the panel's space in the layout.
                this.StackPanel_Main.Visibility = Visibility.Collapsed;
            }
        }

        #endregion

        #endregion

        #region Page_Constructor
        public Component_Diagnostic_HeaderDublicate()
        {
            InitializeComponent();
        }
        #endregion
    }
}
