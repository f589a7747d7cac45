/*
 * Drives a drop-down for choosing among three speeds. Clicking the main button toggles a popup:
 * the pressed-state image and text fade, PopupBlock's height animates between 0 and 100, and
 * img_Grid rotates between 0 and 180 degrees. The field i is the state all handlers share, 0 while
 * the popup is shown and 1 while it is hidden. The three option buttons, and the popup's Closed
 * event while i is still 0, run the same collapse. They wait 700 ms for the 0.7 s animations, then
 * hide the popup, and the option buttons then raise their matching event.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace EVRINO.Belsatix.App.Main.Components.Components_Programm
{
    /// <summary>
    /// Логика взаимодействия для Component_Programm_SpeedUpdating.xaml
    /// </summary>
    public partial class Component_Programm_SpeedUpdating : UserControl
    {
        /// <summary>
        /// Being static, this one animation object is shared by every instance of the control; it
        /// fades from 1 to 0 over 0.7 s, and HoldEnd keeps the end value.
        /// </summary>
        static readonly DoubleAnimation doubleAnimation =
            new(1, 0, TimeSpan.FromSeconds(0.7))
            {
                FillBehavior = FillBehavior.HoldEnd,
                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut }
            };
        /// <summary>
        /// Points at the static animation above rather than at a new one.
        /// </summary>
        DoubleAnimation opacity0Animation = doubleAnimation;
        DoubleAnimation opacity1Animation = new(0, 1, TimeSpan.FromSeconds(0.7))
        {
            FillBehavior = FillBehavior.HoldEnd,
            EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut }
        };
        /// <summary>
        /// Hover fades take 0.2 s, quicker than the 0.7 s pressed-state and popup animations.
        /// </summary>
        DoubleAnimation opacityhover0Animation = new DoubleAnimation(1, 0, TimeSpan.FromSeconds(0.2))
        {
            FillBehavior = FillBehavior.HoldEnd,
            EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut }
        };
        DoubleAnimation opacityhover1Animation = new DoubleAnimation(0, 1, TimeSpan.FromSeconds(0.2))
        {
            FillBehavior = FillBehavior.HoldEnd,
            EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut }
        };

        /// <summary>
        /// 0 means the popup is shown and 1 means hidden; it starts at 1, hidden.
        /// </summary>
        public int i = 1;

        public Component_Programm_SpeedUpdating()
        {
            this.InitializeComponent();
        }

        public event RoutedEventHandler? Ev_Fast_Click;
        public event RoutedEventHandler? Ev_Normal_Click;
        public event RoutedEventHandler? Ev_Slow_Click;

        /// <summary>
        /// Each call puts a new RotateTransform on the grid, so the turn always starts at the given
        /// angle: open true turns 180 to 0 degrees, false turns 0 to 180.
        /// </summary>
        void AngleAnimation(Grid grid, bool open)
        {
            RotateTransform rotateTransform = new();
            grid.RenderTransform = rotateTransform;

            DoubleAnimation doubleAnimation = new
            (
                open ? 180 : 0,
                open ? 0 : 180,
                TimeSpan.FromSeconds(0.7)
            )
            {
                FillBehavior = FillBehavior.HoldEnd,
                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut }
            };
            rotateTransform.BeginAnimation(RotateTransform.AngleProperty, doubleAnimation);
        }
        /// <summary>
        /// open true shrinks Height from 100 to 0, and false grows it from 0 to 100; HoldEnd keeps
        /// the end height as the animated value afterwards.
        /// </summary>
        void HeightAnimation(Grid grid, bool open)
        {
            DoubleAnimation heightAnimation = new
            (
                open ? 100 : 0,
                open ? 0 : 100,
                TimeSpan.FromSeconds(0.7)
            )
            {
                FillBehavior = FillBehavior.HoldEnd,
                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut }
            };
            grid.BeginAnimation(HeightProperty, heightAnimation);
        }

        /// <summary>
        /// Toggles on i: with 0 it collapses and hides the popup, otherwise it expands and shows
        /// it.
        /// </summary>
        private async void Button_Click(object sender, RoutedEventArgs e)
        {
            if (i == 0)
            {
                img_Pressed.BeginAnimation(OpacityProperty, opacity0Animation);
                text_Pressed.BeginAnimation(OpacityProperty, opacity0Animation);

                HeightAnimation(PopupBlock, true);
                AngleAnimation(img_Grid, true);

                // Waits as long as the 0.7 s animations, so the popup stays visible until the
                // block has shrunk to 0.
                await Task.Delay(700);
                // i becomes 1 before IsOpen is cleared, so the Closed handler finds 1 and does not
                // run the collapse again.
                i = 1;
                DropDownPopup.IsOpen = false;
            }
            else
            {
                img_Pressed.BeginAnimation(OpacityProperty, opacity1Animation);
                text_Pressed.BeginAnimation(OpacityProperty, opacity1Animation);

                HeightAnimation(PopupBlock, false);
                AngleAnimation(img_Grid, false);

                i = 0;
                // Shown at once, with no wait, so the growing height animation can be seen.
                DropDownPopup.IsOpen = true;
            }
        }

        private void MainButton_MouseEnter(object sender, MouseEventArgs e)
        {
            text_Hover.BeginAnimation(OpacityProperty, opacityhover1Animation);
            img_Hover.BeginAnimation(OpacityProperty, opacityhover1Animation);
        }
        private void MainButton_MouseLeave(object sender, MouseEventArgs e)
        {
            text_Hover.BeginAnimation(OpacityProperty, opacityhover0Animation);
            img_Hover.BeginAnimation(OpacityProperty, opacityhover0Animation);
        }

        private void DropDownPopup_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Collapses only while i is still 0, that is, when the popup closed without passing
        /// through a handler that first set i to 1.
        /// </summary>
        private async void DropDownPopup_Closed(object sender, EventArgs e)
        {
            if (i == 0)
            {
                img_Pressed.BeginAnimation(OpacityProperty, opacity0Animation);
                text_Pressed.BeginAnimation(OpacityProperty, opacity0Animation);

                HeightAnimation(PopupBlock, true);
                AngleAnimation(img_Grid, true);

                await Task.Delay(700);
                i = 1;
                DropDownPopup.IsOpen = false;
            }
        }

        private async void Button_Fast_Click(object sender, RoutedEventArgs e)
        {
            img_Pressed.BeginAnimation(OpacityProperty, opacity0Animation);
            text_Pressed.BeginAnimation(OpacityProperty, opacity0Animation);

            HeightAnimation(PopupBlock, true);
            AngleAnimation(img_Grid, true);

            await Task.Delay(700);
            i = 1;
            DropDownPopup.IsOpen = false;
            // Raised only after the 700 ms wait and once the popup is hidden, and the same holds
            // for the Normal and Slow events.
            Ev_Fast_Click?.Invoke(this, e);
        }
        private async void Button_Normal_Click(object sender, RoutedEventArgs e)
        {
            img_Pressed.BeginAnimation(OpacityProperty, opacity0Animation);
            text_Pressed.BeginAnimation(OpacityProperty, opacity0Animation);

            HeightAnimation(PopupBlock, true);
            AngleAnimation(img_Grid, true);

            await Task.Delay(700);
            i = 1;
            DropDownPopup.IsOpen = false;
            Ev_Normal_Click?.Invoke(this, e);
        }
        private async void Button_Slow_Click(object sender, RoutedEventArgs e)
        {
            img_Pressed.BeginAnimation(OpacityProperty, opacity0Animation);
            text_Pressed.BeginAnimation(OpacityProperty, opacity0Animation);

            HeightAnimation(PopupBlock, true);
            AngleAnimation(img_Grid, true);

            await Task.Delay(700);
            i = 1;
            DropDownPopup.IsOpen = false;
            Ev_Slow_Click?.Invoke(this, e);
        }
    }
}
