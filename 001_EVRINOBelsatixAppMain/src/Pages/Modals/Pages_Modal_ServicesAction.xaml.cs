/*
 * Shows a running progress log for a service action. Each new Prop_Text pushes the earlier lines
 * down a five-line stack and plays a short height animation that slides the newest text in while
 * the previous one collapses. The title is set separately, and the cancel button is forwarded as
 * Ev_Cancel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace EVRINO.Belsatix.App.Main.Pages.Modals
{
    public partial class Pages_Modal_ServicesAction : UserControl
    {
        #region Prop

        private string _prop_Text;

        public string Prop_Text
        {
            get
            { return _prop_Text; }
            set
            {
                TextBlock_Line4.Text = TextBlock_Line3.Text;
                TextBlock_Line3.Text = TextBlock_Line2.Text;
                TextBlock_Line2.Text = TextBlock_Line1.Text;
                TextBlock_Line1.Text = TextBlock_Line0.Text;
                _prop_Text = value;
                TextBlock_Line0.Text = value;

                Animation_StackPanel_NewText();
            }
        }

        public string Prop_Title
        {
            set { TextBlock_Title.Text = value; }
        }

        #endregion Prop

        #region Event

        public event RoutedEventHandler? Ev_Cancel;

        #endregion Event

        #region Animation

        private DoubleAnimation Animation_StackPanel_Height_Out;
        private DoubleAnimation Animation_StackPanel_Height_In;
        private DoubleAnimation Animation_Ellipse_Opacity_Out;
        private DoubleAnimation Animation_Ellipse_Opacity_In;

        #endregion Animation

        public Pages_Modal_ServicesAction()
        {
            // Starts empty so the getter returns a non-null value before any text has been set.
            _prop_Text = string.Empty;


            // Анимация StackPanel_Height_Out
            Animation_StackPanel_Height_Out = new DoubleAnimation
            {
                From = 24,
                To = 0,
                Duration = TimeSpan.FromSeconds(0.05),
                FillBehavior = FillBehavior.HoldEnd
            };

            // Анимация StackPanel_Height_In
            Animation_StackPanel_Height_In = new DoubleAnimation
            {
                From = 0,
                To = 24,
                Duration = TimeSpan.FromSeconds(0.05),
                FillBehavior = FillBehavior.HoldEnd
            };

            // Анимация Ellipse_Opacity_Out
            Animation_Ellipse_Opacity_Out = new DoubleAnimation
            {
                From = 1,
                To = 0,
                Duration = TimeSpan.FromSeconds(0.05),
                FillBehavior = FillBehavior.HoldEnd,
                BeginTime = TimeSpan.FromSeconds(0.5)
            };

            // Анимация Ellipse_Opacity_In
            Animation_Ellipse_Opacity_In = new DoubleAnimation
            {
                From = 0,
                To = 1,
                Duration = TimeSpan.FromSeconds(0.05),
                FillBehavior = FillBehavior.HoldEnd
            };

            // The animations are built before InitializeComponent but only begun later from the
            // Prop_Text setter, which also needs the named elements that InitializeComponent
            // creates.
            InitializeComponent();
        }

        private void Animation_StackPanel_NewText()
        {
            // Анимация StackPanel_NowText_Height
            StackPanel_NowText.Height = 0;
            StackPanel_PrevText.Height = 24;

            // Both animations last 0.05 seconds and hold their end values. The current-text panel
            // therefore stays at 24 and the previous-text panel at 0 until the next text restarts
            // them from 0 and 24.
            StackPanel_NowText.BeginAnimation(HeightProperty, Animation_StackPanel_Height_In);
            StackPanel_PrevText.BeginAnimation(HeightProperty, Animation_StackPanel_Height_Out);
        }

        private void Button_Main_Ev_Button_Click(object sender, RoutedEventArgs e)
        {
            Ev_Cancel?.Invoke(this, e);
        }
    }
}
