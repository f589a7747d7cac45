using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace BelsaTixMain
{
    namespace Comonents.Buttons
    {
        public partial class GreenCheckBox : UserControl
        {
            /// <summary>
            /// Time in seconds for each theme colour animation; it is read each time an animation
            /// is built.
            /// </summary>
            public double DurationOfTheThemeAnimation = 0.2;

            public GreenCheckBox()
            {
                InitializeComponent();
            }

            /// <summary>
            /// Both resources must exist and be of the cast types, or FindResource or the cast
            /// throws. The brush found is animated in place, so every element that uses that
            /// resource changes with it.
            /// </summary>
            public void AnimateThemeTemplate(string brushResourceName, string colorResourceName)
            {
                var brush = (SolidColorBrush)FindResource(brushResourceName);
                var targetColor = (Color)FindResource(colorResourceName);

                // The animation starts from the brush's current colour, so starting a new theme
                // change midway begins from where the colour is now. HoldEnd keeps the target
                // colour after it finishes.
                var animation = new ColorAnimation
                {
                    From = brush.Color,
                    To = targetColor,
                    Duration = TimeSpan.FromSeconds(DurationOfTheThemeAnimation),
                    FillBehavior = FillBehavior.HoldEnd
                };

                brush.BeginAnimation(SolidColorBrush.ColorProperty, animation);
            }

            public void NewAnimateTheme(string mode)
            {
                // Any mode other than "_D" falls back to "_L". For example, "_D" animates
                // BackgroundMain_Brush toward the resource "BackgroundMain_D".
                var m = mode == "_D" ? "_D" : "_L";

                AnimateThemeTemplate("BackgroundMain_Light_Brush", $"BackgroundMain_Light{m}");
                AnimateThemeTemplate("BackgroundMain_Brush", $"BackgroundMain{m}");
                AnimateThemeTemplate("BackgroundMain_Dark_Brush", $"BackgroundMain_Dark{m}");
                AnimateThemeTemplate("LabelDark_Brush", $"LabelDark{m}");
                AnimateThemeTemplate("LabelMain_Brush", $"LabelMain{m}");
                AnimateThemeTemplate("LabelDop_Brush", $"LabelDop{m}");
                AnimateThemeTemplate("LabelDisabled_Brush", $"LabelDisabled{m}");
                AnimateThemeTemplate("LabelLight_Brush", $"LabelLight{m}");
                AnimateThemeTemplate("SeparatorMain_Brush", $"SeparatorMain{m}");
                AnimateThemeTemplate("DopBlackout_Brush", $"DopBlackout{m}");
                AnimateThemeTemplate("DopShadow_explanation_Brush", $"DopShadow_explanation{m}");
                AnimateThemeTemplate("DopMessange_Brush", $"DopMessange{m}");
            }

            // Состояние Checked или Stock
            public int checkedState = 0;
            public bool ButtonStateChecked
            {
                // checkedState is 1 for both checked and indeterminate, so the getter also returns true for
                // indeterminate.
                get { return checkedState == 1; }

                set
                {
                    if (value)
                    {
                        checkedState = 1;
                        Check.Opacity = 1;
                        Stock.Opacity = 0;
                        Hover.Opacity = 0;
                        Inter.Opacity = 0;
                    }
                    else
                    {
                        checkedState = 0;
                        Check.Opacity = 0;
                        Stock.Opacity = 1;
                        Hover.Opacity = 0;
                        Inter.Opacity = 0;
                    }
                }
            }

            // Функция для перевода кнопки в зелёный цвет - checked!
            public void MainChecked()
            {
                checkedState = 1;
                Check.Opacity = 1;
                Stock.Opacity = 0;
                Hover.Opacity = 0;
                Inter.Opacity = 0;
            }

            // Функция для перевода кнопки в промежуточное состояние - indeterminate!
            public void MainInterderminate()
            {
                // checkedState is set to 1, so the next click counts as a checked box and unchecks it.
                checkedState = 1;
                Check.Opacity = 0;
                Stock.Opacity = 0;
                Hover.Opacity = 0;
                Inter.Opacity = 1;
            }

            // Функция для перевода кнопки в серый цвет - stoked!
            public void MainStoked()
            {
                checkedState = 0;
                Check.Opacity = 0;
                Stock.Opacity = 1;
                Hover.Opacity = 0;
                Inter.Opacity = 0;
            }

            // Функция для перевода кнопки в зелёный цвет - hover!
            public void MainHoverade()
            {
                // The hover look does not change checkedState, so the logical state stays unchecked.
                Check.Opacity = 0;
                Stock.Opacity = 0;
                Hover.Opacity = 1;
                Inter.Opacity = 0;
            }

            // Событие для unchecked - после клика из checked в stocked!
            public event RoutedEventHandler buttonUnchecked;
            // Событие для checked - после клика из stocked в checked!
            public event RoutedEventHandler buttonChecked;

            // Событие для клика кнопки!
            private void Button_Click(object sender, RoutedEventArgs e)
            {
                // The click toggles on checkedState alone. Each event is raised only after the visuals have
                // switched, so handlers see the new state.
                if (checkedState == 0)
                {
                    MainChecked();
                    buttonChecked?.Invoke(this, e); // Вызов события после изменения состояния
                }
                else
                {
                    MainStoked();
                    buttonUnchecked?.Invoke(this, e); // Вызов события после изменения состояния
                }

            }

            // Событие для наведения кнопки!
            private void Button_MouseEnter(object sender, MouseEventArgs e)
            {
                // Hover effects apply only while unchecked. Leaving the control restores the Stock
                // look, so a checked or indeterminate box keeps its look.
                if (checkedState == 0)
                {
                    MainHoverade();
                }
            }

            // Событие для проиезжания мимо кнопки!
            private void Button_MouseLeave(object sender, MouseEventArgs e)
            {
                if (checkedState == 0)
                {
                    MainStoked();
                }
            }
        }
    }
}
