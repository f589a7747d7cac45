/*
 * Drives a dropdown that picks a Windows service start mode, using a popup whose panel grows and
 * shrinks, an arrow that rotates, and pressed and hover overlays that fade. The field i records
 * whether the list is shown (0) or hidden (1). Every closing path runs the same sequence: fade the
 * pressed overlays out, shrink PopupBlock, rotate the arrow back, wait 700 ms, set i to 1, then
 * close the popup. Each option handler stores its ServiceStartMode and title text before closing,
 * and raises Ev_Auto_Click or Ev_Manual_Click only after the popup is closed.
 */
using System;
using System.ServiceProcess;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace EVRINO.Belsatix.App.Main.Components.Components_Programm
{
    /// <summary>
    /// Логика взаимодействия для Component_Programm_Dropdown.xaml
    /// </summary>
    public partial class Component_Programm_Dropdown : UserControl
    {
        /// <summary>
        /// Static, so every dropdown instance shares this one 1-to-0 fade as its opacity0Animation;
        /// HoldEnd keeps the overlay at 0 once it finishes.
        /// </summary>
        private static readonly DoubleAnimation 
            doubleAnimation = new DoubleAnimation
            {
                From = 1,
                To = 0,
                Duration = TimeSpan.FromSeconds(0.2),
                FillBehavior = FillBehavior.HoldEnd,
                EasingFunction = new QuadraticEase() { EasingMode = EasingMode.EaseInOut },
            };

        private DoubleAnimation opacity0Animation;
        private DoubleAnimation opacity1Animation;
        private DoubleAnimation opacityhover0Animation;
        private DoubleAnimation opacityhover1Animation;

        public event RoutedEventHandler Ev_Auto_Click;
        public event RoutedEventHandler Ev_Manual_Click;

        /// <summary>
        /// Only the option handlers write it, together with Prop_Title; setting it from outside
        /// leaves the title text unchanged.
        /// </summary>
        public ServiceStartMode Prop_StartMode { get; set; }

        public string Prop_Title
        {
            get => TextBlock_Title.Text;
            set => TextBlock_Title.Text = value;
        }

        /// <summary>
        /// 1 means the list is hidden and 0 means it is shown; Button_Click and
        /// DropDownPopup_Closed branch on it.
        /// </summary>
        public int i = 1;
        /// <summary>
        /// Blocks only re-entry into Button_Click; since the opening branch never awaits, it
        /// matters only during the 700 ms closing delay.
        /// </summary>
        private bool isAnimating = false;

        public Component_Programm_Dropdown()
        {
            opacity0Animation = doubleAnimation;


            // Because From is set, each BeginAnimation restarts at 0 even if the overlay is partly
            // faded, so a quick re-click jumps before it fades.
            opacity1Animation = new DoubleAnimation
            {
                From = 0,
                To = 1,
                Duration = TimeSpan.FromSeconds(0.2),
                FillBehavior = FillBehavior.HoldEnd,
                EasingFunction = new QuadraticEase() { EasingMode = EasingMode.EaseInOut },
            };
            opacityhover0Animation = new DoubleAnimation
            {
                From = 1,
                To = 0,
                Duration = TimeSpan.FromSeconds(0.2),
                FillBehavior = FillBehavior.HoldEnd,
                EasingFunction = new QuadraticEase() { EasingMode = EasingMode.EaseInOut },
            };
            opacityhover1Animation = new DoubleAnimation
            {
                From = 0,
                To = 1,
                Duration = TimeSpan.FromSeconds(0.2),
                FillBehavior = FillBehavior.HoldEnd,
                EasingFunction = new QuadraticEase() { EasingMode = EasingMode.EaseInOut },
            };
            
            InitializeComponent();
        }
        private void AngleAnimation(Grid grid, bool open)
        {
            // A fresh transform replaces the old one on each call, so the rotation always starts
            // at the From angle rather than at the current angle.
            RotateTransform rotateTransform = new RotateTransform();
            grid.RenderTransform = rotateTransform;

            // With open true the arrow turns from 180 to 0 degrees, and with false from 0 to 180;
            // the closing paths pass true and the opening path passes false.
            var rotateAnimation = new DoubleAnimation
            {
                From = open ? 180 : 0,
                To = open ? 0 : 180,
                Duration = TimeSpan.FromSeconds(0.2),
                FillBehavior = FillBehavior.HoldEnd,
                EasingFunction = new QuadraticEase() { EasingMode = EasingMode.EaseInOut }
            };

            rotateTransform.BeginAnimation(RotateTransform.AngleProperty, rotateAnimation);
        }
        private void HeightAnimation(Grid grid, bool open)
        {
            // With true the height goes from 150 to 0, collapsing PopupBlock; with false it grows
            // from 0 to 150. HoldEnd keeps the final height, which overrides any height set in
            // markup.
            var heightAnimation = new DoubleAnimation
            {
                From = open ? 150 : 0,
                To = open ? 0 : 150,
                Duration = TimeSpan.FromSeconds(0.2),
                FillBehavior = FillBehavior.HoldEnd,
                EasingFunction = new QuadraticEase() { EasingMode = EasingMode.EaseInOut }
            };

            grid.BeginAnimation(Grid.HeightProperty, heightAnimation);
        }
        private async void Button_Click(object sender, RoutedEventArgs e)
        {
            if (isAnimating) return;
            isAnimating = true;

            if (i == 0)
            {
                img_Pressed.BeginAnimation(Grid.OpacityProperty, opacity0Animation);
                text_Pressed.BeginAnimation(Grid.OpacityProperty, opacity0Animation);
                HeightAnimation(PopupBlock, true);
                AngleAnimation(img_Grid, true);
                // The 700 ms wait outlasts the 200 ms animations, so the popup closes only after
                // the panel has fully collapsed.
                await Task.Delay(700);
                // i is set to 1 before IsOpen is cleared, so DropDownPopup_Closed, raised by that
                // close, finds i == 1 and does not replay the closing sequence.
                i = 1;
                DropDownPopup.IsOpen = false;
            }
            else
            {
                img_Pressed.BeginAnimation(Grid.OpacityProperty, opacity1Animation);
                text_Pressed.BeginAnimation(Grid.OpacityProperty, opacity1Animation);
                HeightAnimation(PopupBlock, false);
                AngleAnimation(img_Grid, false);
                // Opening shows the popup at once, with no delay, and i stays 0 until a closing
                // path runs.
                i = 0;
                DropDownPopup.IsOpen = true;
               
            }

            isAnimating = false;
        }
        private void MainButton_MouseEnter(object sender, MouseEventArgs e)
        {
            text_Hover.BeginAnimation(Grid.OpacityProperty, opacityhover1Animation);
            img_Hover.BeginAnimation(Grid.OpacityProperty, opacityhover1Animation);
        }

        private void MainButton_MouseLeave(object sender, MouseEventArgs e)
        {
            text_Hover.BeginAnimation(Grid.OpacityProperty, opacityhover0Animation);
            img_Hover.BeginAnimation(Grid.OpacityProperty, opacityhover0Animation);
        }

        private void DropDownPopup_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Covers the popup closing by a route that did not set i to 1 first; with i still 0 it
        /// plays the same collapse, so the arrow and overlays match the closed popup.
        /// </summary>
        private async void DropDownPopup_Closed(object sender, EventArgs e)
        {
            if (i == 0)
            {
                img_Pressed.BeginAnimation(Grid.OpacityProperty, opacity0Animation);
                text_Pressed.BeginAnimation(Grid.OpacityProperty, opacity0Animation);
                HeightAnimation(PopupBlock, true);
                AngleAnimation(img_Grid, true);
                await Task.Delay(700);
                i = 1;
                DropDownPopup.IsOpen = false;
            }
        }

        private async void Button_Auto_Click(object sender, RoutedEventArgs e)
        {
            this.Prop_StartMode = ServiceStartMode.Automatic;
            this.Prop_Title = "Автоматически";

            img_Pressed.BeginAnimation(Grid.OpacityProperty, opacity0Animation);
            text_Pressed.BeginAnimation(Grid.OpacityProperty, opacity0Animation);

            HeightAnimation(PopupBlock, true);
            AngleAnimation(img_Grid, true);
            await Task.Delay(700);
            i = 1;
            DropDownPopup.IsOpen = false;

            // Raised only after the popup has closed, so handlers see the final Prop_StartMode and
            // title.
            Ev_Auto_Click?.Invoke(this, e);
        }

        private async void Button_Manual_Click(object sender, RoutedEventArgs e)
        {
            this.Prop_StartMode = ServiceStartMode.Manual;
            this.Prop_Title = "Вручную";

            img_Pressed.BeginAnimation(Grid.OpacityProperty, opacity0Animation);
            text_Pressed.BeginAnimation(Grid.OpacityProperty, opacity0Animation);

            HeightAnimation(PopupBlock, true);
            AngleAnimation(img_Grid, true);
            await Task.Delay(700);
            i = 1;
            DropDownPopup.IsOpen = false;

            Ev_Manual_Click?.Invoke(this, e);
        }

        /// <summary>
        /// Stores ServiceStartMode.Boot but raises Ev_Auto_Click, so subscribers must read
        /// Prop_StartMode to tell it apart from the Automatic option.
        /// </summary>
        private async void Button_AutoTime_Click(object sender, RoutedEventArgs e)
        {
            this.Prop_StartMode = ServiceStartMode.Boot;
            this.Prop_Title = "Авто(Отлож)";

            img_Pressed.BeginAnimation(Grid.OpacityProperty, opacity0Animation);
            text_Pressed.BeginAnimation(Grid.OpacityProperty, opacity0Animation);

            HeightAnimation(PopupBlock, true);
            AngleAnimation(img_Grid, true);
            await Task.Delay(700);
            i = 1;
            DropDownPopup.IsOpen = false;

            Ev_Auto_Click?.Invoke(this, e);
        }

        private async void Button_Disable_Click(object sender, RoutedEventArgs e)
        {
            this.Prop_StartMode = ServiceStartMode.Disabled;
            this.Prop_Title = "Отключено";

            img_Pressed.BeginAnimation(Grid.OpacityProperty, opacity0Animation);
            text_Pressed.BeginAnimation(Grid.OpacityProperty, opacity0Animation);

            HeightAnimation(PopupBlock, true);
            AngleAnimation(img_Grid, true);
            await Task.Delay(700);
            i = 1;
            DropDownPopup.IsOpen = false;

            // Disabled also raises Ev_Manual_Click; only Prop_StartMode separates it from the
            // Manual option.
            Ev_Manual_Click?.Invoke(this, e);
        }

    }
}
