/*
 * A menu button that shows one of two stacked grids, active or inactive, by setting their
 * opacities to 1 and 0, and records which one in _ButtonMenuLeft_IsChecked. A click raises
 * Ev_Click first and marks the button active 200 ms later, replacing any state a handler set on it
 * during the click.
 */
using EVRINO.Belsatix.App.Main.Models.Models_Enums;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace EVRINO.Belsatix.App.Main.Components.Components_AppParams
{
    public partial class Component_AppParams_MenuButton : UserControl
    {
        public event RoutedEventHandler? Ev_Click;
        public bool _ButtonMenuLeft_IsChecked = false;

        public EAppParams Prop_ButtonName { get; set; }

        /// <summary>
        /// This property is write-only; read the current state from _ButtonMenuLeft_IsChecked.
        /// </summary>
        public bool Prop_State
        {
            set
            {
                ChangeState(value);
            }
        }

        public string Prop_Text
        {
            set
            {
                MainText.Text = value;
            }
        }

        public ImageSource? Prop_Image_NoActive
        {
            set
            {
                ImageNoActive.Source = value;
            }
        }

        public ImageSource? Prop_Image_Active
        {
            set
            {
                ImageActive.Source = value;
            }
        }

        public Component_AppParams_MenuButton()
        {
            InitializeComponent();
        }

        public void ChangeState(bool flag)
        {
            if (flag)
            {
                Grid_Active.Opacity = 1;
                Grid_NoActive.Opacity = 0;
            }
            else
            {
                Grid_Active.Opacity = 0;
                Grid_NoActive.Opacity = 1;
            }
            _ButtonMenuLeft_IsChecked = flag;
        }

        private async void ButtonMenuLeft_Click(object sender, RoutedEventArgs e)
        {
            Ev_Click?.Invoke(this, e);
            // Control returns to the dispatcher during the wait, so other input can be handled
            // before ChangeState(true) runs.
            await Task.Delay(200);
            ChangeState(true);
        }
    }
}
