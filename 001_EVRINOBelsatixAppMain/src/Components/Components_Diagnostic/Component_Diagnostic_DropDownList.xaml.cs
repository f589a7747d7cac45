/*
 * A WPF user control that shows a collapsible group of checkbox items under a header checkbox,
 * CheckBoxText_DropDown. Three dependency properties pass title, count text and check state to the
 * header through their change callbacks. A button animates ScrollViewer_Items between a height of
 * zero and 320. It attaches the externally supplied Prop_Content when opening and detaches it once
 * the collapse has finished. Item clicks recount the checked children of StackPanel_Items to set
 * the header to all, none or Indeterminate, and a header click pushes its state down to every
 * item.
 */
using System;
using System.Windows;

namespace EVRINO.Belsatix.App.Main.Components.Components_Diagnostic
{
    public partial class Component_Diagnostic_DropDownList : System.Windows.Controls.UserControl
    {
        #region Page_Properties

        /// <summary>
        /// Supplied by the owner; it sits in ContentControl_Main only while the list is open and is
        /// detached again after the list collapses.
        /// </summary>
        public System.Windows.Controls.ItemsPresenter Prop_Content { get; set; }

        #region Свойства для ползунка

        public string Prop_Title
        {
            get { return (string)this.GetValue(Prop_TitleProperty); }
            set { this.SetValue(Prop_TitleProperty, value); }
        }
        public static readonly System.Windows.DependencyProperty Prop_TitleProperty =
            System.Windows.DependencyProperty.Register("Prop_Title", typeof(string), typeof(Component_Diagnostic_DropDownList), new PropertyMetadata(null, OnTitlePropertyChanged));

        /// <summary>
        /// Change callbacks run only when the value actually changes, so the header keeps its XAML
        /// text until Prop_Title is set to something other than its null default.
        /// </summary>
        private static void OnTitlePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is Component_Diagnostic_DropDownList control)
            {
                control.UpdateTitleProperty((string)e.NewValue);
            }
        }

        private void UpdateTitleProperty(string Title)
        {
            this.CheckBoxText_DropDown.Prop_Text = Title;
        }

        public string Prop_SubText
        {
            get { return (string)this.GetValue(Prop_SubTextProperty); }
            set { this.SetValue(Prop_SubTextProperty, value); }
        }
        public static readonly System.Windows.DependencyProperty Prop_SubTextProperty =
            System.Windows.DependencyProperty.Register("Prop_SubText", typeof(string), typeof(Component_Diagnostic_DropDownList), new PropertyMetadata(null, OnSubTextPropertyChanged));

        private static void OnSubTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is Component_Diagnostic_DropDownList control)
            {
                control.UpdateSubTextProperty((string)e.NewValue);
            }
        }

        /// <summary>
        /// The fixed suffix is appended even when SubText is null or empty, so the header then
        /// shows the suffix on its own.
        /// </summary>
        private void UpdateSubTextProperty(string SubText)
        {
            this.CheckBoxText_DropDown.Prop_SubText = SubText + " файлов";
        }

        public Models.Models_Enums.EBoolState Prop_Checked
        {
            get { return (Models.Models_Enums.EBoolState)this.GetValue(Prop_CheckedProperty); }
            set { this.SetValue(Prop_CheckedProperty, value); }
        }
        public static readonly System.Windows.DependencyProperty Prop_CheckedProperty =
            System.Windows.DependencyProperty.Register("Prop_Checked", typeof(Models.Models_Enums.EBoolState), typeof(Component_Diagnostic_DropDownList), new PropertyMetadata(Models.Models_Enums.EBoolState._NotSet, OnCheckedPropertyChanged));

        private static void OnCheckedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is Component_Diagnostic_DropDownList control)
            {
                control.UpdateCheckedProperty((Models.Models_Enums.EBoolState)e.NewValue);
            }
        }

        /// <summary>
        /// Sets only the header's state; the items and the border brush are left untouched, unlike
        /// DropDown_Click.
        /// </summary>
        private void UpdateCheckedProperty(Models.Models_Enums.EBoolState Checked)
        {
            this.CheckBoxText_DropDown.Prop_CheckBox_State = Checked;
        }
        #endregion
        #endregion

        #region Page_Variables
        /// <summary>
        /// True while the list is open or opening; it is flipped only at the end of
        /// Button_Open_Items_Click, after the closing delay.
        /// </summary>
        private bool flag_isOpened = false;
        #endregion

        #region Page_Constructor
        public Component_Diagnostic_DropDownList()
        {
            InitializeComponent();
        }
        #endregion

        #region Page_Anim
        /// <summary>
        /// Starts from the ScrollViewer's current Height, so an animation begun midway continues
        /// from where the previous one left off; its 0.5 s duration is shorter than the 600 ms wait
        /// used when closing.
        /// </summary>
        private static void AnimateHeight(System.Windows.Controls.ScrollViewer scrollViewer, double targetHeight)
        {
            var animation = new System.Windows.Media.Animation.DoubleAnimation
            {
                From = scrollViewer.Height,
                To = targetHeight,
                Duration = TimeSpan.FromSeconds(0.5),
                EasingFunction = new System.Windows.Media.Animation.QuadraticEase { EasingMode = System.Windows.Media.Animation.EasingMode.EaseInOut }
            };

            scrollViewer.BeginAnimation(System.Windows.FrameworkElement.HeightProperty, animation);
        }
        #endregion

        #region Page_Click
        private async void Button_Open_Items_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (flag_isOpened)
            {
                AnimateHeight(this.ScrollViewer_Items, 0);

                this.Button_Open_Items.Prop_Text = "Показать";
                // Waits past the 0.5 s collapse before clearing the content, so the items stay
                // visible while the panel shrinks.
                await System.Threading.Tasks.Task.Delay(600);

                this.ContentControl_Main.Content = null;
            }
            else
            {
                // The content is attached before the height animation starts, so the items are
                // already in place as the panel grows.
                this.ContentControl_Main.Content = this.Prop_Content;

                double stackpanel_height = 320;

                if (stackpanel_height >= 320)
                    stackpanel_height = 320;

                AnimateHeight(this.ScrollViewer_Items, stackpanel_height);

                this.Button_Open_Items.Prop_Text = "Скрыть";
            }

            flag_isOpened = !flag_isOpened;
        }

        /// <summary>
        /// Recounts the items after one of them is clicked. Example with 5 children: 0 checked
        /// clears everything, 5 checked checks the header and all items, and 2 checked sets the
        /// header to Indeterminate without changing the border.
        /// </summary>
        private void DropDown_Item_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            int selected = 0;

            foreach (var item in this.StackPanel_Items.Children)
            {
                if (item is Components._Components_Common.Component_Common_CheckBoxText item_checked)
                {
                    if (item_checked.Prop_CheckBox_State == Models.Models_Enums.EBoolState.True)
                    {
                        selected++;
                    }
                }
            }

            // The count is compared with Children.Count, which also counts any child that is not a
            // Component_Common_CheckBoxText, so the all-checked branch is reached only when every
            // child is such an item in the True state.
            if (selected == 0)
            {
                DropDown_Click(false);
            }
            else if (selected == this.StackPanel_Items.Children.Count)
            {
                DropDown_Click(true);
            }
            else
            {
                this.CheckBoxText_DropDown.Prop_CheckBox_State = Models.Models_Enums.EBoolState.Indeterminate;
            }
        }

        /// <summary>
        /// Applies one state to the header and to every checkbox item, and swaps the border brush
        /// between two resources looked up by key; FindResource throws if a key cannot be found.
        /// </summary>
        private void DropDown_Click(bool check = true)
        {
            if (check)
            {
                this.CheckBoxText_DropDown.Prop_CheckBox_State = Models.Models_Enums.EBoolState.True;

                this.Border_DropDown.Background = (System.Windows.Media.SolidColorBrush)FindResource("BackgroundMain_Brush");

                foreach (var item in this.StackPanel_Items.Children)
                {
                    if (item is Components._Components_Common.Component_Common_CheckBoxText item_checked)
                    {
                        item_checked.Prop_CheckBox_State = Models.Models_Enums.EBoolState.True;
                    }
                }
            }
            else
            {
                this.CheckBoxText_DropDown.Prop_CheckBox_State = Models.Models_Enums.EBoolState.False;

                this.Border_DropDown.Background = (System.Windows.Media.SolidColorBrush)FindResource("BackgroundMain_Light_Brush");

                foreach (var item in this.StackPanel_Items.Children)
                {
                    if (item is Components._Components_Common.Component_Common_CheckBoxText item_checked)
                    {
                        item_checked.Prop_CheckBox_State = Models.Models_Enums.EBoolState.False;
                    }
                }
            }
        }

        /// <summary>
        /// Only a header in the True state checks all items; False, Indeterminate or _NotSet clears
        /// them all.
        /// </summary>
        private void DropDown_Checkbox_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DropDown_Click(this.CheckBoxText_DropDown.Prop_CheckBox_State == Models.Models_Enums.EBoolState.True);
        }
        #endregion
    }
}
