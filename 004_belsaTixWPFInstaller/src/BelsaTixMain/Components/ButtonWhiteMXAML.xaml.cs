/*
 * Wraps a white button in a UserControl whose look is driven by dependency properties and mouse
 * handlers. IMG0, IMG1 and Text are plain dependency properties with no callbacks.
 * DisabledSelector and WeightSelector each pass through a static change callback to an instance
 * method, which sets the Disabled_ overlay's opacity or the font weight of three text elements.
 * Mouse enter and leave fade HoverGrid in or out over 0.2 seconds, while preview mouse down and up
 * switch PressGrid on and off at once. The inner click is raised again to outside code as
 * ButtonWhiteClick.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace BelsaTixMain.Components
{
    public partial class ButtonWhiteM : UserControl
    {
        /// <summary>
        /// Raised from ButtonWhiteM_Click with this control as the sender and the inner click's
        /// RoutedEventArgs passed through unchanged.
        /// </summary>
        public event RoutedEventHandler ButtonWhiteClick;
        

        /// <summary>
        /// Properties
        /// </summary>
        #region

            public static readonly DependencyProperty IMG0Property =
                DependencyProperty.Register("IMG0", typeof(ImageSource), typeof(ButtonWhiteM));

            public static readonly DependencyProperty IMG1Property =
                DependencyProperty.Register("IMG1", typeof(ImageSource), typeof(ButtonWhiteM));

            /// <summary>
            /// The default of string.Empty means Text reads as an empty string, not null, until
            /// something sets it.
            /// </summary>
            public static readonly DependencyProperty TextProperty =
              DependencyProperty.Register("Text", typeof(string), typeof(ButtonWhiteM), new PropertyMetadata(string.Empty));

            /// <summary>
            /// Default 0 leaves the disabled overlay hidden. WPF does not run the change callback
            /// for a default value, so the constructor applies it.
            /// </summary>
            public static readonly DependencyProperty DisabledSelectorProperty =
                DependencyProperty.Register(
                    nameof(DisabledSelector),
                    typeof(int),
                    typeof(ButtonWhiteM),
                    new PropertyMetadata(0, OnDisabledSelectorChanged));

            /// <summary>
            /// 0 gives DemiBold text and 1 gives Normal; the default of 0 is applied in the
            /// constructor, as with DisabledSelector.
            /// </summary>
            public static readonly DependencyProperty WeightSelectorProperty =
                DependencyProperty.Register(
                    nameof(WeightSelector),
                    typeof(int),
                    typeof(ButtonWhiteM),
                    new PropertyMetadata(0, OnWeightSelectorChanged));

            // Свойства
            /// <summary>
            /// Ссылка на изображение
            /// </summary>
            public ImageSource IMG0
            {
                get => (ImageSource)GetValue(IMG0Property);
                set => SetValue(IMG0Property, value);
            }

            public ImageSource IMG1
            {
                get => (ImageSource)GetValue(IMG1Property);
                set => SetValue(IMG1Property, value);
            }

            /// <summary>
            /// Свойство для установки текста
            /// </summary>
            public string Text
            {
                get => (string)GetValue(TextProperty);
                set => SetValue(TextProperty, value);
            }

            public int DisabledSelector
            {
                get => (int)GetValue(DisabledSelectorProperty);
                set => SetValue(DisabledSelectorProperty, value);
            }

            public int WeightSelector
            {
                get => (int)GetValue(WeightSelectorProperty);
                set => SetValue(WeightSelectorProperty, value);
            }

            /// <summary>
            /// Обработчик свойства DisabledSelector
            /// </summary>
            private static void OnDisabledSelectorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
                // The callback is static, so the DependencyObject is cast back to this control to
                // reach its instance methods.
                if (d is ButtonWhiteM control)
                {
                    // NewValue arrives boxed; unboxing to int holds because the property is
                    // registered as int.
                    control.UpdateGridDisabled((int)e.NewValue);
                }
            }

            /// <summary>
            /// Обработчик свойства WeightSelector
            /// </summary>
            private static void OnWeightSelectorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
                if (d is ButtonWhiteM control)
                {
                    control.UpdateGridWeight((int)e.NewValue);
                }
            }

            /// <summary>
            /// Метод для обновления состояния контрола кнопки в зависимости от DisabledSelector
            /// </summary>
            private void UpdateGridDisabled(int selector)
            {
                // Only 1 shows the overlay. 0 and any other value, for example 2 or -1, hide it.
                switch (selector)
                {
                    case 0:
                        Disabled_.Opacity = 0.0;
                        break;
                    case 1:
                        Disabled_.Opacity = 1.0;
                        break;
                    default:
                        Disabled_.Opacity = 0.0;
                        break;
                }
            }

            /// <summary>
            /// Метод для обновления состояния контрола кнопки в зависимости от WeightSelector
            /// </summary>
            private void UpdateGridWeight(int selector)
            {
                // The three text elements always get the same weight. Only 1 gives Normal; 0 and
                // any other value, for example 7, give DemiBold.
                switch (selector)
                {
                    case 0:
                        ButtonWhiteM_Text.FontWeight = FontWeights.DemiBold;
                        ButtonWhiteM_TextH.FontWeight = FontWeights.DemiBold;
                        ButtonWhiteM_TextP.FontWeight = FontWeights.DemiBold;
                        break;
                    case 1:
                        ButtonWhiteM_Text.FontWeight = FontWeights.Normal;
                        ButtonWhiteM_TextH.FontWeight = FontWeights.Normal;
                        ButtonWhiteM_TextP.FontWeight = FontWeights.Normal;
                        break;
                    default:
                        ButtonWhiteM_Text.FontWeight = FontWeights.DemiBold;
                        ButtonWhiteM_TextH.FontWeight = FontWeights.DemiBold;
                        ButtonWhiteM_TextP.FontWeight = FontWeights.DemiBold;
                        break;
                }
            }

        #endregion



        /// <summary>
        /// Методы мыши
        /// </summary>
        #region 

            public ButtonWhiteM()
            {
                // The named elements Disabled_, HoverGrid and the text blocks exist only after
                // InitializeComponent, so it has to run before the updates below.
                InitializeComponent();

                // Устанавливаем начальное состояние контрола кнопки
                UpdateGridDisabled(DisabledSelector);
                // The change callbacks only fire when a value changes, so this call makes the
                // defaults (0 and 0) take effect: the overlay is hidden and the text is DemiBold.
                UpdateGridWeight(WeightSelector);
            }


            /// <summary>
            /// Анимация наведения курсора на кнопку
            /// </summary>
            private void ButtonWhiteM_Background_MouseEnter(object sender, MouseEventArgs e)
            {
                // From is fixed at 0, so entering during an unfinished leave fade starts again
                // from fully transparent, not from the current opacity.
                var doubleAnimation = new DoubleAnimation
                {
                    From = 0.0,
                    To = 1.0,
                    Duration = TimeSpan.FromSeconds(0.2),
                    FillBehavior = FillBehavior.HoldEnd
                };

                // BeginAnimation replaces any animation already running on HoverGrid.Opacity.
                // HoldEnd keeps it at 1.0 after the 0.2 seconds.
                HoverGrid.BeginAnimation(OpacityProperty, doubleAnimation);
            }



            private void ButtonWhiteM_Background_MouseLeave(object sender, MouseEventArgs e)
            {
                var doubleAnimation = new DoubleAnimation()
                {
                    From = 1.0,
                    To = 0.0,
                    Duration = TimeSpan.FromSeconds(0.2),
                    FillBehavior = FillBehavior.HoldEnd
                };
                // HoldEnd keeps the held 0.0 in force, and that animated value takes precedence
                // over any local Opacity set later.
                HoverGrid.BeginAnimation(OpacityProperty, doubleAnimation);
            }



            private void ButtonWhiteM_Click(object sender, RoutedEventArgs e)
            {
                // The null-conditional call means a click with no subscribers does nothing.
                ButtonWhiteClick?.Invoke(this, e); // Вызов события
            }




            /// <summary>
            /// Обработчик события нажатия кнопки мыши
            /// </summary>
            private void ButtonWhiteM_Background_PreviewMouseDown(object sender, MouseButtonEventArgs e)
            {
                // Делаем подсветку нажатия активной
                PressGrid.Opacity = 1.0;
            }


            /// <summary>
            /// Обработчик события отпускания кнопки мыши
            /// </summary>
            private void ButtonWhiteM_Background_PreviewMouseUp(object sender, MouseButtonEventArgs e)
            {
                // Делаем подсветку нажатия неактивной
                PressGrid.Opacity = 0.0;
            }

        #endregion
    
    }
}
