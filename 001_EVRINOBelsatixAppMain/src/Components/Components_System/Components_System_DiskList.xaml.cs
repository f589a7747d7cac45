/*
 * A disk tile that shows a disk's name, its used and total memory text and a usage bar, and
 * switches between an active and a disabled look. Prop_State and Prop_Percent together decide the
 * bar colour. While the tile is disabled, the bar uses the disabled brush. While it is active, the
 * colour follows the percent thresholds in ProgressBarColor. Setting Prop_State reapplies the
 * colour from the stored percent, so the two can be set in either order. Prop_Devices picks the
 * icon pair used by both looks, and clicks reach callers through Ev_Click_Button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;

namespace EVRINO.Belsatix.App.Main.Components.Components_System
{
    public partial class Components_System_DiskList : UserControl
    {
        /// <summary>
        /// Starts false, but the constructor does not apply the disabled look; that look appears
        /// only once Prop_State is assigned.
        /// </summary>
        private bool _prop_State = false;
        public bool Prop_State
        {
            get { return _prop_State; }
            set
            {
                // DiskListState receives the new value as its argument and reads only
                // _prop_Percent, so calling it before the field is stored gives the same result.
                DiskListState(value);
                _prop_State = value;
            }
        }
        private EDevices _prop_Devices;
        public EDevices Prop_Devices
        {
            get
            {
                return _prop_Devices;
            }
            set
            {
                switch (value)
                {
                    case EDevices.Storage:
                        Image_Active.Source = (ImageSource)FindResource("SVGs_Icons_LabelDark_microsoft_windows");
                        Image_Disable.Source = (ImageSource)FindResource("SVGs_Icons_LabelDisabled_microsoft_windows");
                        break;
                    case EDevices.USB:
                        Image_Active.Source = (ImageSource)FindResource("SVGs_Icons_LabelDark_card_memory");
                        Image_Disable.Source = (ImageSource)FindResource("SVGs_Icons_LabelDisabled_card_memory");
                        break;
                    // Any other device value leaves both images as they were, though the value is
                    // still stored.
                    default:
                        break;
                }
                _prop_Devices = value;
            }
        }

        private string _prop_DiskName = "";
        public string Prop_DiskName
        {
            get
            {
                return _prop_DiskName;
            }
            set
            {
                _prop_DiskName = value;
                TextBlock_DiskName.Text = value;
            }
        }

        private string _prop_Memory = "";
        public string Prop_Memory
        {
            get
            {
                return _prop_Memory;
            }
            set
            {
                _prop_Memory = value;
                TextBlock_Title_Memory.Text = value;
            }
        }
        private string _prop_TotalMemory = "";
        public string Prop_TotalMemory
        {
            get
            {
                return _prop_TotalMemory;
            }
            set
            {
                _prop_TotalMemory = value;
                TextBlock_Title_TotalMemory.Text = value;
            }
        }

        private byte _prop_Percent = 0;
        public byte Prop_Percent
        {
            get
            {
                return _prop_Percent;
            }
            set
            {
                _prop_Percent = value;
                ProgressBar_Main.Value = value;
                // While inactive, the bar still takes the new value but is greyed, and its colour
                // returns when Prop_State becomes true; for example, 65 set while inactive shows
                // the disabled brush, then the yellow brush after activation.
                if (_prop_State)
                {
                    ProgressBarColor(value);
                }
                else
                {
                    ProgressBarColor(0);
                }
            }
        }

        public Components_System_DiskList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Maps a percent to a bar brush: 0 gives the disabled brush, 1 to 50 green, 51 to 70
        /// BrandYelow_Brush, and anything above 70, including byte values over 100, orange.
        /// </summary>
        private void ProgressBarColor(int ProgressBarForeground)
        {
            if(ProgressBarForeground == 0)
            {
                ProgressBar_Main.Foreground = (SolidColorBrush)FindResource("LabelDisabled_Brush");
            }
            else if (ProgressBarForeground > 0 && ProgressBarForeground <= 50)
            {
                ProgressBar_Main.Foreground = (SolidColorBrush)FindResource("BrandGreen_Brush");
            }
            else if (ProgressBarForeground > 50 && ProgressBarForeground <= 70)
            {
                ProgressBar_Main.Foreground = (SolidColorBrush)FindResource("BrandYelow_Brush");
            }
            else
            {
                ProgressBar_Main.Foreground = (SolidColorBrush)FindResource("BrandOrange_Brush");
            }
        }
        /// <summary>
        /// Swaps the visible icon through opacity, so both images keep their layout space, then
        /// recolours the background, the three labels and the bar.
        /// </summary>
        private void DiskListState(bool state)
        {
            switch (state)
            {
                case false:
                    Image_Active.Opacity = 0;
                    Image_Disable.Opacity = 1;
                    Border_Background.Background = (SolidColorBrush)FindResource("BackgroundMain_Brush");
                    TextBlock_DiskLabel.Foreground = (SolidColorBrush)FindResource("LabelDisabled_Brush");
                    TextBlock_DiskName.Foreground = (SolidColorBrush)FindResource("LabelDisabled_Brush");
                    TextBlock_DiskSpace.Foreground = (SolidColorBrush)FindResource("LabelDisabled_Brush");
                    // A disabled tile always gets the grey bar, whatever percent is stored.
                    ProgressBarColor(0);
                    break;
                case true:
                    Image_Active.Opacity = 1;
                    Image_Disable.Opacity = 0;
                    Border_Background.Background = (SolidColorBrush)FindResource("BackgroundMain_Dark_Brush");
                    TextBlock_DiskLabel.Foreground = (SolidColorBrush)FindResource("LabelDark_Brush");
                    TextBlock_DiskName.Foreground = (SolidColorBrush)FindResource("LabelDark_Brush");
                    TextBlock_DiskSpace.Foreground = (SolidColorBrush)FindResource("LabelDop_Brush");
                    // Reapplies the colour for the percent stored earlier, since Prop_Percent sets
                    // only the grey brush while the tile is inactive.
                    ProgressBarColor(_prop_Percent);
                    break;
                default:
                    break;
            }

        }

        public event RoutedEventHandler? Ev_Click_Button;
        /// <summary>
        /// Re-raises the click with this control as sender and the original event arguments, so a
        /// listener can tell which tile was pressed.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Ev_Click_Button?.Invoke(this, e);
        }
    }
}
