/*
 * A titled progress line that passes a value and a maximum to an inner progress bar and shows the
 * value with a unit, "Мб" by default. Set Prop_MaxValue before Prop_Value, because values are
 * clamped to the maximum, which starts at 0.
 */
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Components.Components_Diagnostic
{
    public partial class Component_Diagnostic_CleaningLine : UserControl
    {
        public decimal Prop_Value
        {
            set
            {
                // Values above the maximum are clamped. For example, with a maximum of 500, a
                // value of 730 shows "500 Мб" and fills the bar. Values below zero are not
                // clamped.
                if (value <= Prop_MaxValue)
                {
                    ProgressBar_Main.Prop_Value = value;
                    // The unit is read only at set time, so changing Prop_Unit later does not
                    // update the shown text.
                    TextBlock_TextProgress.Text = value.ToString() + " " + Prop_Unit;
                }
                else
                {
                    ProgressBar_Main.Prop_Value = Prop_MaxValue;
                    TextBlock_TextProgress.Text = Prop_MaxValue.ToString() + " " + Prop_Unit;
                }
            }
        }
        private decimal _prop_MaxValue;
        public decimal Prop_MaxValue
        {
            get { return _prop_MaxValue; }
            set
            {
                _prop_MaxValue = value;
                ProgressBar_Main.Prop_MaxValue = value;
            }
        }
        public string Prop_Title { set => TextBlock_Title.Text = value; }
        public string Prop_Unit { get; set; } = "Мб";

        public Component_Diagnostic_CleaningLine()
        {
            InitializeComponent();
        }

        public void Act_Reload()
        {
            ProgressBar_Main.Act_Reload();
            TextBlock_TextProgress.Text = "0 " + Prop_Unit;
        }

    }
}
