/*
 * A three-dot loading indicator that starts bouncing once the control is loaded. Each dot gets its
 * own endless up-and-down animation of Canvas.Top, identical except for a staggered start, which
 * makes the dots move as a wave.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace EVRINO.Belsatix.App.Main.Components._Components_Common
{
    /// <summary>
    /// Логика взаимодействия для Component_Common_LoadAnimation.xaml
    /// </summary>
    public partial class Component_Common_LoadAnimation : UserControl
    {
        public Component_Common_LoadAnimation()
        {
            InitializeComponent();
            // Started on Loaded because the canvas has no real ActualHeight before layout. The
            // height is read once, so later resizing does not change the travel distance.
            Loaded += (s, e) => StartAnimation();
        }

        private void StartAnimation()
        {
            // The dot travels from the top to ActualHeight minus 10, for example 0 to 30 on a
            // 40-high canvas, taking 0.6 s each way with easing at both ends.
            DoubleAnimation dotAnimation = new DoubleAnimation
            {
                From = 0,
                To = canvas.ActualHeight - 10,
                Duration = TimeSpan.FromSeconds(0.6),
                RepeatBehavior = RepeatBehavior.Forever,
                AutoReverse = true,
                EasingFunction = new QuadraticEase() { EasingMode = EasingMode.EaseInOut }
            };

            dot1.BeginAnimation(Canvas.TopProperty, dotAnimation);

            // Delayed by 0.2 s, and the third dot by 0.4 s, so each dot trails the previous one by
            // a third of a 0.6 s stroke.
            DoubleAnimation dotAnimation1 = new DoubleAnimation
            {
                From = 0,
                To = canvas.ActualHeight - 10,
                Duration = TimeSpan.FromSeconds(0.6),
                RepeatBehavior = RepeatBehavior.Forever,
                AutoReverse = true,
                BeginTime = TimeSpan.FromSeconds(0.2),
                EasingFunction = new QuadraticEase() { EasingMode = EasingMode.EaseInOut }
            };

            dot2.BeginAnimation(Canvas.TopProperty, dotAnimation1);

            DoubleAnimation dotAnimation2 = new DoubleAnimation
            {
                From = 0,
                To = canvas.ActualHeight - 10,
                Duration = TimeSpan.FromSeconds(0.6),
                RepeatBehavior = RepeatBehavior.Forever,
                AutoReverse = true,
                BeginTime = TimeSpan.FromSeconds(0.4),
                EasingFunction = new QuadraticEase() { EasingMode = EasingMode.EaseInOut }
            };

            dot3.BeginAnimation(Canvas.TopProperty, dotAnimation2);
        }
    }
}
