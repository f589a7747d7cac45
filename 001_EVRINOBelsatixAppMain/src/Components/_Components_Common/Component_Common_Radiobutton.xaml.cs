/*
 * Code-behind for a two-state control that shows either Grid_Enabled or Grid_Disabled according to
 * one bool. A click on the inner button flips that bool through Prop_IsEnabled, which swaps the
 * two grids' visibility, and then raises Ev_RadioClick with the inner button as sender.
 */
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows;

namespace EVRINO.Belsatix.App.Main.Components._Components_Common
{
    public partial class Component_Common_Radiobutton : UserControl
    {
        /// <summary>
        /// Public backing field; writing it directly changes the state without touching either
        /// grid.
        /// </summary>
        public bool _prop_IsEnabled = false;

        public Component_Common_Radiobutton()
        {
            InitializeComponent();
        }


        public event RoutedEventHandler? Ev_RadioClick;
        public bool Prop_IsEnabled
        {
            get { return _prop_IsEnabled; }

            set
            {
                _prop_IsEnabled = value;

                if (_prop_IsEnabled)
                {

                    Grid_Disabled.Visibility = Visibility.Collapsed;
                    Grid_Enabled.Visibility = Visibility.Visible;


                }
                else
                {


                    Grid_Disabled.Visibility = Visibility.Visible;
                    Grid_Enabled.Visibility = Visibility.Collapsed;

                }
            }
        }



        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Flipping first means Ev_RadioClick handlers already read the new state.
            Prop_IsEnabled = !Prop_IsEnabled;
            Ev_RadioClick?.Invoke(sender, e);


        }
    }
}
