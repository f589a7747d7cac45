using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace BelsaTixMain.Components {

    public partial class ButtonPrimaryM : UserControl {

        /// <summary>
        /// Raised after the inner Button's Click, with this control as sender and the inner Click's
        /// event args passed through unchanged.
        /// </summary>
        public event RoutedEventHandler ButtonPrimaryClick;


        /// <summary>
        /// Properties
        /// </summary>
        #region

        public static readonly DependencyProperty IMG0Property =
            DependencyProperty.Register("IMG0", typeof(ImageSource), typeof(ButtonPrimaryM));

        public static readonly DependencyProperty IMG1Property =
            DependencyProperty.Register("IMG1", typeof(ImageSource), typeof(ButtonPrimaryM));

        public static readonly DependencyProperty TextProperty =
          DependencyProperty.Register("Text", typeof(string), typeof(ButtonPrimaryM), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Only 1 shows the disabled look; 0 and any other value hide it. This changes only opacity
        /// and leaves the inner Button's click handling as it is.
        /// </summary>
        public static readonly DependencyProperty DisabledSelectorProperty =
        DependencyProperty.Register(
            nameof(DisabledSelector),       
            typeof(int),                    
            typeof(ButtonPrimaryM),             
            new PropertyMetadata(0, OnDisabledSelectorChanged));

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

        /// <summary>
        /// Обработчик свойства DisabledSelector
        /// </summary>
        private static void OnDisabledSelectorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Получаем экземпляр нашего контрола, к которому 
            // привязано свойство
            if (d is ButtonPrimaryM control)
            {
                // Вызываем метод, обрабатывающий значение свойства,
                // преобразовываем значение свойства в тип, который мы уже указали
                control.UpdateGridDisabled((int)e.NewValue);
            }
        }

        /// <summary>
        /// Метод для обновления состояния контрола кнопки в зависимости от DisabledSelector
        /// </summary>
        private void UpdateGridDisabled(int selector)
        {
            // Disabled_ and Disabled_Grid always change together, so the grey fill and the white
            // wash are either both shown or both hidden.
            switch (selector)
            {
                case 0:
                    // Press_ is set directly without animation. If the mouse is released outside
                    // the button, the Up event does not reach it and the highlight stays on.
                    Disabled_.Opacity = 0.0;
                    Disabled_Grid.Opacity = 0.0;
                    break;
                case 1:
                    Disabled_.Opacity = 1.0;
                    Disabled_Grid.Opacity = 1.0;
                    break;
                default:
                    Disabled_.Opacity = 0.0;
                    Disabled_Grid.Opacity = 0.0;
                    break;
            }
        }

        #endregion



        /// <summary>
        /// Методы мыши
        /// </summary>
        #region 

        public ButtonPrimaryM()
        {
            // Named elements exist only after InitializeComponent, so it must run before
            // UpdateGridDisabled touches Disabled_.
            InitializeComponent();

            // Устанавливаем начальное состояние контрола кнопки
            UpdateGridDisabled(DisabledSelector); 
        }


        /// <summary>
        /// Анимация наведения курсора на кнопку
        /// </summary>
        private void ButtonPrimaryM_Background_MouseEnter(object sender, MouseEventArgs e)
        {

            // From is fixed at 0, so if the cursor re-enters during a fade-out, the hover layer
            // jumps back to transparent before fading in again.
            var doubleAnimation = new DoubleAnimation
            {
                From = 0.0,
                To = 1.0,
                Duration = TimeSpan.FromSeconds(0.2),
                FillBehavior = FillBehavior.HoldEnd
            };

            // An animation's value takes precedence over a local value, and HoldEnd keeps Hover_
            // at 1 until the leave animation replaces it.
            Hover_.BeginAnimation(OpacityProperty, doubleAnimation);

        }


        
        private void ButtonPrimaryM_Background_MouseLeave(object sender, MouseEventArgs e)
        {

            // From is fixed at 1, so leaving before the 0.2 s fade-in finishes snaps the hover
            // layer to fully opaque and then fades it out.
            var doubleAnimation = new DoubleAnimation() 
            {
                From = 1.0,
                To = 0.0,
                Duration = TimeSpan.FromSeconds(0.2),
                FillBehavior = FillBehavior.HoldEnd 
            };
            Hover_.BeginAnimation(OpacityProperty, doubleAnimation);
        }



        /// <summary>
        /// Fires even when DisabledSelector is 1, because the disabled state only changes opacity.
        /// </summary>
        private void ButtonPrimaryM_Click(object sender, RoutedEventArgs e)
        {
            // Вызываем обработчик с текущими и исходными аргументами комманды,
            ButtonPrimaryClick?.Invoke(this, e); // Вызов события
        }




        /// <summary>
        /// Обработчик события нажатия кнопки мыши
        /// </summary>
        private void ButtonPrimaryM_Background_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Делаем подсветку нажатия активной
           Press_.Opacity = 1.0;
        }


        /// <summary>
        /// Обработчик события отпускания кнопки мыши
        /// </summary>
        private void ButtonPrimaryM_Background_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Делаем подсветку нажатия неактивной
            Press_.Opacity = 0.0;
        }

        #endregion
    
    }
}
