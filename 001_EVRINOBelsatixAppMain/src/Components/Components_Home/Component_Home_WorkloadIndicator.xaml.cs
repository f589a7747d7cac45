/*
 * Shows a named workload value as a progress bar, plus a status text whose wording and colour
 * depend on the threshold band the value falls in. The threshold setters pass their values to the
 * bar and keep a copy, while the three status strings are only stored. Setting Prop_Progress
 * updates the bar and then recomputes the status, so thresholds and strings must be assigned
 * before the progress value for the label to use them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace EVRINO.Belsatix.App.Main.Components.Components_Home
{
    /// <summary>
    /// Логика взаимодействия для Component_Home_WorkloadIndicator.xaml
    /// </summary>
    public partial class Component_Home_WorkloadIndicator : UserControl
    {
        #region Variables

        /// <summary>Значение порогового значения верхнего минимума параметра</summary>
        private string _Prop_Error_Str;
        /// <summary>Значение порогового значения верхнего предупреждения параметра</summary>
        private string _Prop_Warning_Str;
        /// <summary>Значение нормального состояния параметра</summary>
        private string _Prop_Normal_Str;
        /// <summary>Значение предупреждения параметра</summary>
        public byte _Prop_Warning;
        /// <summary>Значение минимума параметра</summary>
        public byte _Prop_Error;
        /// <summary>Значение прогресса параметра</summary>
        public byte _Prop_Progress;

        #endregion

        #region Props

        public string Prop_Error_Str
        { set { _Prop_Error_Str = value; } }
        public string Prop_Warning_Str
        { set { _Prop_Warning_Str = value; } }
        public string Prop_Normal_Str
        { set { _Prop_Normal_Str = value; } }
        public byte Prop_Warning
        {
            set
            {
                ProgressBar_IndicatorProgress.Prop_Warning = value;
                this._Prop_Warning = value;
            }
        }
        public byte Prop_Error
        {
            set
            {
                ProgressBar_IndicatorProgress.Prop_Error = value;
                this._Prop_Error = value;
            }
        }
        public string Prop_Name
        {
            set
            {
                TextBlock_IndicatorName.Text = value;
            }
        }
        public string Prop_Info
        {
            set
            {
                TextBlock_IndicatorInfo.Text = value;
            }
        }
        /// <summary>
        /// Only this setter re-evaluates the status. Changing a threshold or a string afterwards
        /// leaves the label as it was until the progress is set again.
        /// </summary>
        public byte Prop_Progress
        {
            set
            {
                this._Prop_Progress = value;
                ProgressBar_IndicatorProgress.Prop_Value = value;
                ProgressBar_IndicatorProgress_ValueChanged();
            }
        }

        #endregion


        public Component_Home_WorkloadIndicator()
        {
            InitializeComponent();
        }

        /// <summary>Программный обработчик события изменения значения прогресса параметра</summary>
        private void ProgressBar_IndicatorProgress_ValueChanged()
        {
            // Bands are checked from the top with strict comparisons, so Error is expected to be
            // above Warning. With Warning 60 and Error 80, progress 85 gives the error text, 70
            // the warning text and 60 the normal text. If both thresholds are left at their
            // default 0, any progress above 0 shows the error text.
            if (this._Prop_Progress > this._Prop_Error)
            {
                TextBlock_Info.Text = _Prop_Error_Str;
                // FindResource throws if the brush key cannot be found in the resource lookup.
                TextBlock_Info.Foreground = (SolidColorBrush)FindResource("BrandOrange_Brush");
            }
            else if (this._Prop_Progress > this._Prop_Warning)
            {
                TextBlock_Info.Text = _Prop_Warning_Str;
                TextBlock_Info.Foreground = (SolidColorBrush)FindResource("BrandYelow_Brush");
            }
            else
            {
                TextBlock_Info.Text = _Prop_Normal_Str;
                TextBlock_Info.Foreground = (SolidColorBrush)FindResource("BrandGreen_Brush");
            }
        }
    }
}
