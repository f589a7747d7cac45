/*
 * Shows a title, a text and a progress bar whose changes are animated, with a cancel button. Each
 * set of Prop_Value starts a half-second eased animation from the bar's current value to the new
 * one. After that time, if the requested value equals the bar's Maximum, the control raises
 * Ev_Done. Prop_MaxValue must be set before the final value, because the check reads Maximum only
 * after the delay. The cancel button's click is passed on as Ev_Cancel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using EVRINO.Belsatix.App.Main.Pages;

namespace EVRINO.Belsatix.App.Main.Pages.Modals
{
    public partial class Pages_Modals_ProgressBarModal : UserControl
    {
        public string Prop_Title { set { this.TextBlock_Title.Text = value;  } }
        public string Prop_Content { set { this.TextBlock_Content.Text = value;  } }
        /// <summary>
        /// Maximum is a double, so the decimal is converted, and the completion check compares
        /// against this converted value.
        /// </summary>
        public decimal Prop_MaxValue { set { this.ProgressBar_Main.Maximum = (double)value;  } }
        public decimal Prop_Value { set { this.ChangeProgress(value); } }
        public string Prop_ButtonText { set { this.Button_Cancel.Prop_Text = value; } }
        public event RoutedEventHandler Ev_Cancel;
        public event RoutedEventHandler Ev_Done;
        public Pages_Modals_ProgressBarModal()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Because this is async void, the setter returns at once. A value set within 500 ms
        /// replaces the running animation, but each call still runs its own delayed check. For
        /// example, with Maximum 10, setting 10 raises Ev_Done after about 500 ms, and setting 10
        /// twice raises it twice.
        /// </summary>
        private async void ChangeProgress(decimal value)
        {
            var Animation_Progress_EaseInOut_500ms = new DoubleAnimation
            {
                From = this.ProgressBar_Main.Value,
                To = (double)value,
                Duration = TimeSpan.FromSeconds(0.5),
                FillBehavior = FillBehavior.HoldEnd,
                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut }
            };
            // HoldEnd keeps the bar at the target once the animation finishes, and the next
            // animation starts from that held value.
            this.ProgressBar_Main.BeginAnimation(ProgressBar.ValueProperty, Animation_Progress_EaseInOut_500ms);
            // Wait matches the animation duration; the check reads the requested value, since the
            // animated one is only brought up to date at the next render tick.
            await Task.Delay(500);
            // The comparison is exact, so a value of 99.9 against a Maximum of 100 never counts as
            // done.
            if ((double)value == this.ProgressBar_Main.Maximum)
            {
                this.Ev_Done?.Invoke(this, null);
            }
        }
        private void Button_Cancel_Ev_Button_Click(object sender, RoutedEventArgs e)
        {
            Ev_Cancel?.Invoke(this, e);
        }
    }
}
