/*
 * Draws one device row and reports presses of its delete button. The write-only properties push
 * values straight into named text elements or the grid background. Prop_ID and Prop_DeviceID are
 * plain stored values that the click sends, together with the displayed name, through
 * Ev_DeletePressed. CollapseLine animates the row's height to zero and then collapses it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;

namespace EVRINO.Belsatix.App.Main.Components.Components_Profile
{
    /// <summary>
    /// Interaction logic for Component_Profile_ConnectedDevicesLine.xaml
    /// </summary>
    public partial class Component_Profile_ConnectedDevicesLine : UserControl
    {
        /// <summary>
        /// Write-only: true makes the name, version and activity text bold, and false returns all
        /// three to normal weight.
        /// </summary>
        public bool Prop_Bold
        {
            set
            {
                if (value)
                {
                    TextBlock_Name.FontWeight = FontWeights.Bold;
                    TextBox_Version.FontWeight = FontWeights.Bold;
                    TextBlock_Activity.FontWeight = FontWeights.Bold;
                }
                else
                {
                    TextBlock_Name.FontWeight = FontWeights.Normal;
                    TextBox_Version.FontWeight = FontWeights.Normal;
                    TextBlock_Activity.FontWeight = FontWeights.Normal;
                }
            }
        }
        /// <summary>
        /// Only Transparent and Gray change the background; any other EColor leaves the current
        /// background as it is. Gray looks up BackgroundMain_Brush with FindResource, which throws
        /// if no such resource is reachable from this control.
        /// </summary>
        public EColor Prop_Color
        {
            set
            {
                switch (value)
                {
                    case EColor.Transparent:
                        Grid_Main.Background = new SolidColorBrush(Colors.Transparent);
                        break;
                    case EColor.Gray:
                        Grid_Main.Background = (SolidColorBrush)this.FindResource("BackgroundMain_Brush");
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Carries the row, its numeric ID, its device ID string and its displayed name.
        /// </summary>
        public delegate void EvHandler_Device(object Sender, int ID, string DeviceID, string DeviceName);
        public event EvHandler_Device Ev_DeletePressed;
        public int Prop_ID { get; set; }
        /// <summary>
        /// Backed by TextBlock_Name.Text, so the getter returns whatever text was last displayed.
        /// </summary>
        public string Prop_Name
        {
            set
            {
                TextBlock_Name.Text = value;
            }
            get
            {
                return TextBlock_Name.Text;
            }
        }
        /// <summary>
        /// Stays null until set, in which case the delete event reports a null DeviceID.
        /// </summary>
        public string Prop_DeviceID { get; set; } = null;

        public string Prop_Activity
        {
            set
            {
                TextBlock_Activity.Text = value;
            }
        }
        public string Prop_Version
        {
            set
            {
                TextBox_Version.Text = value;
            }
        }
        public Component_Profile_ConnectedDevicesLine()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Raises Ev_DeletePressed with this row as sender; nothing happens if no handler is
        /// attached.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Ev_DeletePressed?.Invoke(this, Prop_ID, Prop_DeviceID, Prop_Name);
        }

        public void CollapseLine()
        {
            // Runs from the current rendered height down to 0 over 0.2 s with ease-in-out. HoldEnd
            // keeps the height at 0 after the animation finishes.
            DoubleAnimation heightAnimation = new DoubleAnimation
            {
                From = Grid_Main.ActualHeight,
                To = 0,
                Duration = TimeSpan.FromSeconds(0.2),
                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut },
                FillBehavior = FillBehavior.HoldEnd
            };

            heightAnimation.Completed += (s, e) =>
            {
                Grid_Main.Visibility = Visibility.Collapsed; // Скрывает элемент полностью
            };

            // Starting an animation on the same property replaces one still running; for example,
            // a second CollapseLine call restarts from the height at that moment.
            Grid_Main.BeginAnimation(FrameworkElement.HeightProperty, heightAnimation);
        }

    }
}
