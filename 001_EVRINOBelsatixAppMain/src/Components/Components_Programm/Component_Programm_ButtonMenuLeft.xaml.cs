/*
 * Implements a left-menu button that marks itself active or inactive by showing one of two
 * overlaid grids, each with its own image. Callers set its label, images and menu identity, and
 * push state through Prop_State. A click raises Ev_ButtonMenuLeft_Click and then, 200 ms later,
 * forces the active look.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;

namespace EVRINO.Belsatix.App.Main.Components.Components_Programm
{
    /// <summary>
    /// Логика взаимодействия для Component_Programm_ButtonMenuLeft.xaml
    /// </summary>
    public partial class Component_Programm_ButtonMenuLeft : UserControl
    {
        public event RoutedEventHandler Ev_ButtonMenuLeft_Click;

        private ETablesOfProgramm _prop_ButtonName;
        /// <summary>
        /// Stored only so that subscribers can tell which menu entry raised the click; the control
        /// itself never reads it.
        /// </summary>
        public ETablesOfProgramm Prop_ButtonName
        { get => _prop_ButtonName; set {  _prop_ButtonName = value;} }

        /// <summary>
        /// Write-only; it goes through ChangeState so that the visuals and
        /// _ButtonMenuLeft_IsChecked stay in step.
        /// </summary>
        public bool Prop_State { set => ChangeState(value); }
        public string Prop_Text { set => MainText.Text = value; }

        public ImageSource Prop_Image_NoActive { set => ImageNoActive.Source = value; }
        public ImageSource Prop_Image_Active { set => ImageActive.Source = value; }
        public bool _ButtonMenuLeft_IsChecked = false;
        public Component_Programm_ButtonMenuLeft()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Swaps opacity between the two grids instead of changing Visibility, so both keep their
        /// layout space; flag true shows Grid_Active.
        /// </summary>
        public void ChangeState(bool flag)
        {
            if(flag == true)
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
            // The event fires before the delay, so a subscriber that sets Prop_State = false on
            // this button is overridden when ChangeState(true) runs 200 ms later.
            Ev_ButtonMenuLeft_Click?.Invoke(this, e);
            await Task.Delay(200);
            ChangeState(true);
        }
    }
}
