/*
 * Drives three result panels, for system, browsers and programs, scaling their sizes from screen
 * factors and fading each panel's OK ellipse in or out from a bool. The fade-in and fade-out
 * animations are built once in the constructor and shared by all three ellipses. Each setter
 * starts one of them on that ellipse's Opacity. With HoldEnd, the ellipse keeps the final opacity
 * after the 0.7 second run.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace EVRINO.Belsatix.App.Main.Components.Components_Diagnostic
{
    /// <summary>
    /// Interaction logic for Component_Diagnostic_CleaningAnimations.xaml
    /// </summary>
    public partial class Component_Diagnostic_CleaningAnimations : UserControl
    {
        /// <summary>
        /// Shared by all three ellipses; a single instance can animate several elements at once.
        /// </summary>
        DoubleAnimation fadeInAnimation;
        DoubleAnimation fadeOutAnimation;
        // 1. Создаем анимацию изменения прозрачности

        public double Prop_ScreenViewHeight
        {
            set
            {
                // The height factor is not capped. For example, 0.75 gives panels 360 high and 1.5
                // gives 720.
                Grid_System.Height = 480 * value;
                Grid_Browser.Height = 480 * value;
                Grid_Programms.Height = 480 * value;
            }
        }

        public double Prop_ScreenViewWidth
        {
            set
            {
                // The width factor is capped at 1. For example, 0.5 gives 290-wide panels and a
                // 160-high system ellipse, while any factor above 1 restores the base sizes of 580
                // and 320.
                if (value <= 1)
                {
                    Ellipse_Ok_System.Height = 320 * value;
                    Image_System.Height = 110 * value;
                    Image_Browsers.Height = 124 * value;
                    Image_Program.Height = 104 * value;
                    Grid_System.Width = 580 * value;
                    Grid_Browser.Width = 580 * value;
                    Grid_Programms.Width = 580 * value;
                }
                else
                {
                    Ellipse_Ok_System.Height = 320;
                    Image_System.Height = 110;
                    Image_Browsers.Height = 124;
                    Image_Program.Height = 104;
                    Grid_System.Width = 580;
                    Grid_Browser.Width = 580;
                    Grid_Programms.Width = 580;
                }
            }

        }

        public bool Prop_System_Cleaned
        {
            set
            {
                if (value == true)
                {
                    // BeginAnimation replaces any opacity animation already running on the
                    // ellipse. Because From is fixed at 0, an ellipse that is already visible
                    // jumps to transparent and then fades back in.
                    Ellipse_Ok_System.BeginAnimation(OpacityProperty, fadeInAnimation);
                }
                else
                {
                    Ellipse_Ok_System.BeginAnimation(OpacityProperty, fadeOutAnimation);
                }
            }
        }
        public bool Prop_Browsers_Cleaned
        {
            set
            {
                if (value == true)
                {
                    Ellipse_Ok_Browsers.BeginAnimation(OpacityProperty, fadeInAnimation);
                }
                else
                {
                    Ellipse_Ok_Browsers.BeginAnimation(OpacityProperty, fadeOutAnimation);
                }
            }
        }
        public bool Prop_Programms_Cleaned
        {
            set
            {
                if (value == true)
                {
                    Ellipse_Ok_Programms.BeginAnimation(OpacityProperty, fadeInAnimation);
                }
                else
                {
                    Ellipse_Ok_Programms.BeginAnimation(OpacityProperty, fadeOutAnimation);
                }
            }
        }

        public Component_Diagnostic_CleaningAnimations()
        {
            // fade in
            fadeInAnimation = new()
            {
                From = 0,
                To = 1,
                Duration = new Duration(TimeSpan.FromSeconds(0.7)),
                FillBehavior = FillBehavior.HoldEnd,
                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut }
            };

            // fade out
            fadeOutAnimation = new()
            {
                From = 1,
                To = 0,
                Duration = new Duration(TimeSpan.FromSeconds(0.7)),
                FillBehavior = FillBehavior.HoldEnd,
                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut }
            };

            InitializeComponent();

        }

    }
}
