/*
 * Animates a round button's circle on pointer events and re-raises its click. Hovering rotates the
 * circle grid by 179 degrees and shrinks three circle images by 5 units together; leaving reverses
 * the rotation and returns the images to 220. Pressing spins forward 365 degrees and releasing
 * spins back 365. Every animation starts from the current angle or width and uses
 * FillBehavior.Stop, so a new one takes over mid-motion and the property drops back to its base
 * value when the animation ends.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace EVRINO.Belsatix.App.Main.Components._Components_Common
{
    /// <summary>
    /// Логика взаимодействия для Component_Common_ButtonRound.xaml
    /// </summary>
    public partial class Component_Common_ButtonRound : UserControl
    {
        public Component_Common_ButtonRound()
        {
            InitializeComponent();
        }

        //******************************************************************************************
        public event RoutedEventHandler Ev_Button_Click;
        private void ButtonRound_Click(object sender, RoutedEventArgs e)
        {
            // Вызываем каждого подписчика
            Ev_Button_Click?.Invoke(this, e);
        }
        //******************************************************************************************
        private void Button_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // During a running animation, Angle returns the animated value, so a hover that
            // interrupts a leave or press continues from where the circle is. For example, from
            // base 0 a hover runs 0 to 179 over 4 s.
            DoubleAnimation Animation_Angle = new DoubleAnimation
            {
                From = Grid_Circle_RotateTransform.Angle,
                To = Grid_Circle_RotateTransform.Angle + 179,
                Duration = TimeSpan.FromSeconds(4),
                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut },
                FillBehavior = FillBehavior.Stop
            };

            // The same animation object is applied to all three images so they stay equal in
            // width, all measured from the inactive image; for example, 220 shrinks to 215 in 0.2
            // s.
            DoubleAnimation Animation_Size = new DoubleAnimation
            {
                From = Image_Circle_NoActive.ActualWidth,
                To = Image_Circle_NoActive.ActualWidth - 5,
                Duration = TimeSpan.FromSeconds(0.2),
                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut },
                FillBehavior = FillBehavior.Stop
            };

            Image_Circle_NoActive.BeginAnimation(WidthProperty, Animation_Size);
            Image_Circle_Animate.BeginAnimation(WidthProperty, Animation_Size);
            Image_Circle_Active.BeginAnimation(WidthProperty, Animation_Size);

            Grid_Circle_RotateTransform.BeginAnimation(RotateTransform.AngleProperty, Animation_Angle);
        }
        private void Button_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {

            // Starts from the current angle: leaving when the hover had reached 120 runs 120 to
            // -59.
            DoubleAnimation Animation_Angle = new DoubleAnimation
            {
                From = Grid_Circle_RotateTransform.Angle,
                To = Grid_Circle_RotateTransform.Angle - 179,
                Duration = TimeSpan.FromSeconds(4),
                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut },
                FillBehavior = FillBehavior.Stop
            };

            // Targets a fixed 220 instead of adding 5 back, so the width ends at 220 however far
            // the hover shrink had got.
            DoubleAnimation Animation_Size = new DoubleAnimation
            {
                From = Image_Circle_NoActive.ActualWidth,
                To = 220,
                Duration = TimeSpan.FromSeconds(0.2),
                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut },
                FillBehavior = FillBehavior.Stop
            };

            Image_Circle_NoActive.BeginAnimation(WidthProperty, Animation_Size);
            Image_Circle_Animate.BeginAnimation(WidthProperty, Animation_Size);
            Image_Circle_Active.BeginAnimation(WidthProperty, Animation_Size);

            Grid_Circle_RotateTransform.BeginAnimation(RotateTransform.AngleProperty, Animation_Angle);
        }
        private void Button_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A press spins one full turn plus 5 degrees in 2 s with ease-out, replacing any hover
            // rotation in progress.
            DoubleAnimation Animation_Angle = new DoubleAnimation
            {
                From = Grid_Circle_RotateTransform.Angle,
                To = Grid_Circle_RotateTransform.Angle + 365,
                Duration = TimeSpan.FromSeconds(2),
                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut },
                FillBehavior = FillBehavior.Stop
            };
            Grid_Circle_RotateTransform.BeginAnimation(RotateTransform.AngleProperty, Animation_Angle);
        }

        private void Button_PreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Release spins back 365 over 4 s with ease-in, starting wherever the press had
            // reached; for example, released at 300, it runs 300 to -65.
            DoubleAnimation Animation_Angle = new DoubleAnimation
            {
                From = Grid_Circle_RotateTransform.Angle,
                To = Grid_Circle_RotateTransform.Angle - 365,
                Duration = TimeSpan.FromSeconds(4),
                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseIn },
                FillBehavior = FillBehavior.Stop
            };
            Grid_Circle_RotateTransform.BeginAnimation(RotateTransform.AngleProperty, Animation_Angle);
        }
    }
}
