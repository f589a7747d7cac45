/*
 * A larger disk detail panel that forwards each value to a child control: a header block, list
 * items and a progress bar. Apart from Prop_Devices, the properties are write-only and keep no
 * copy, so the child controls hold what is displayed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;

namespace EVRINO.Belsatix.App.Main.Components.Components_System
{
    public partial class Components_System_DiskListXL : UserControl
    {
        private EDevices _propDevices;
        public EDevices Prop_Devices
        {
            get
            {
                return _propDevices;
            }
            set
            {
                _propDevices = value;
                // The value is stored before the switch, so an unmatched device is kept even
                // though the header image stays unchanged and a message box appears.
                switch (value)
                {
                    case EDevices.Storage:
                        BlockHeader_Main.Prop_Image = (ImageSource)FindResource("SVGs_Icons_LabelMain_microsoft_windows");
                        break;
                    case EDevices.USB:
                        BlockHeader_Main.Prop_Image = (ImageSource)FindResource("SVGs_Icons_LabelMain_card_memory");
                        break;
                    default:
                        MessageBox.Show("Ошибка");
                        break;
                }
            }
        }
        public string Prop_DiskName
        {
            set
            {
                // The name is appended to a fixed caption, so an empty name leaves just the
                // caption.
                BlockHeader_Main.Prop_Text = "Информация о диске " + value;
            }
        }
        public string Prop_DiskType
        {
            set
            {
                ListItem_DiskType.Prop_Spec = value;
            }
        }
        public string Prop_FreeMemory
        {
            set
            {
                ListItem_Free.Prop_Spec = value;
            }
        }
        public string Prop_BusyMemory
        {
            set
            {
                ListItem_Busy.Prop_Spec = value;
            }
        }
        public string Prop_WriteSpeed
        {
            set
            {
                ListItem_WriteSpeed.Prop_Spec = value;
            }
        }
        public string Prop_ReadSpeed
        {
            set
            {
                ListItem_ReadSpeed.Prop_Spec = value;
            }
        }

        public byte Prop_Persent
        {
            set
            {
                // Values above 100 are dropped and the bar keeps its previous value; for example,
                // 120 changes nothing while 75 is passed on.
                if (value >= 0 && value <= 100)
                {
                    ProgressBar_Main.Prop_Value = value;
                }
            }
        }

        public Components_System_DiskListXL()
        {
            InitializeComponent();
        }
    }
}
