/*
 * Shows large CPU and RAM load graphs with the same warning thresholds as the system page, plus a
 * back button that raises Ev_GoBack_Button_Click. UpdateGraphics refreshes both caption lines from
 * AppDatas_Os and then appends one load point to each graph.
 */
using System.Windows;
using System.Windows.Controls;
using EVRINO.Belsatix.App.Main.Common;

namespace EVRINO.Belsatix.App.Main.Pages
{
    public partial class Page_System_WorkLoad : UserControl
    {
        private const byte warnAverageValue_CPU = 90;
        private const byte warnAverageValue_RAM = 80;

        public event RoutedEventHandler Ev_GoBack_Button_Click;

        public Page_System_WorkLoad()
        {
            InitializeComponent();
            BigLinearGraph_CPU.Prop_Val_Warning = warnAverageValue_CPU;
            BigLinearGraph_RAM.Prop_Val_Warning = warnAverageValue_RAM;
        }
        private void Component_Common_GoBack_Ev_Button_Click(object sender, RoutedEventArgs e)
        {
            Ev_GoBack_Button_Click?.Invoke(this, e);
        }
        /// <summary>
        /// The captions are set before the points are added, so both reflect the same AppDatas_Os
        /// reading.
        /// </summary>
        public void UpdateGraphics()
        { 
            BigLinearGraph_CPU.Prop_Line1_Param = $"{AppDatas_Os.Cpu_Load}%";
            BigLinearGraph_CPU.Prop_Line2_Param = $"{AppDatas_Os.Cpu_Temp} °C";
            BigLinearGraph_RAM.Prop_Line1_Param = $"{AppDatas_Os.Ram_Size} ГБ.";
            BigLinearGraph_RAM.Prop_Line2_Param = $"{AppDatas_Os.Ram_Load}%";

            BigLinearGraph_CPU.AddItem(AppDatas_Os.Cpu_Load);
            BigLinearGraph_RAM.AddItem(AppDatas_Os.Ram_Load);
        }
    }
}
