/*
 * Code-behind that wraps ToggleButton_Main, re-raises its Checked, Unchecked and Click events with
 * this control as sender, and adds a loading mode. StartLoading fills Rectangle_Overlay and fades
 * in Image_LoadingBar. EndLoading, or a direct call to StopAllAnimations, fades both out over half
 * a second and then resets them, and _ButtonAnimated is true in between.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using EVRINO.Belsatix.App.Main.Res.Animations;
using System.Windows.Media.Animation;
using System.Windows;
using System.Windows.Media;

namespace EVRINO.Belsatix.App.Main.Components._Components_Common
{
    public partial class Component_Common_ToggleButton : UserControl
    {
        //Событие в случае нажатия+Выбрал
        public event RoutedEventHandler? Ev_ToggleButton_Checked;
        // Событие в случае нажатия+Выбрал->разбрал
        public event RoutedEventHandler? Ev_ToggleButton_Unchecked;
        //Событие при нажатии
        public event RoutedEventHandler? Ev_ToggleButton_Click;



        /// <summary>
        /// Была ли нажата кнопка?
        /// </summary>
        private bool _prop_IsChecked;


        public bool _ButtonAnimated;
        public DoubleAnimation opacityActiveAnimation;
        public DoubleAnimation opacityDisactiveAnimation;



        public Component_Common_ToggleButton()
        {
            _prop_IsChecked = false;
            _ButtonAnimated = false;
            opacityActiveAnimation = Animations_Common.Animation_OpacityIn_500ms;
            // Fades from 1 to 0 in 0.5 s and holds 0 at the end; StopAllAnimations waits the same
            // 500 ms before removing it.
            opacityDisactiveAnimation = new DoubleAnimation
            {
                From = 1,
                To = 0,
                Duration = TimeSpan.FromSeconds(0.5),
                FillBehavior = FillBehavior.HoldEnd
            };


            InitializeComponent();

        }
        public bool Prop_IsChecked
        {
            get
            {
                // Reads the inner button rather than _prop_IsChecked, so user clicks are
                // reflected; a null IsChecked reads as false.
                return ToggleButton_Main.IsChecked == true;
            }
            set
            {
                // Assigning IsChecked raises the inner Checked or Unchecked event when the value
                // changes, so those two outer events also fire for changes made from code, while
                // Ev_ToggleButton_Click does not.
                ToggleButton_Main.IsChecked = value;
                _prop_IsChecked = value;

            }
        }
        private void ToggleButton_Checked(object sender, RoutedEventArgs e)
        {
            Ev_ToggleButton_Checked?.Invoke(this, e);
        }
        private void ToggleButton_Unchecked(object sender, RoutedEventArgs e)
        {
            Ev_ToggleButton_Unchecked?.Invoke(this, e);
        }
        private void MainToggleButton_Click(object sender, RoutedEventArgs e)
        {
            Ev_ToggleButton_Click?.Invoke(this, e);
        }
        /// <summary>
        /// Запускает режим ожидания кнопки
        /// </summary>
        public void StartLoading()
        {
            _ButtonAnimated = true;
            // The overlay keeps its base opacity; only the loading image is faded in.
            Rectangle_Overlay.Fill = (SolidColorBrush)FindResource("DopMessange_Brush");
            Image_LoadingBar.Visibility = Visibility.Visible;
            Image_LoadingBar.BeginAnimation(OpacityProperty, Animations_Common.Animation_OpacityIn_500ms);

        }
        /// <summary>
        /// Заканчивает режим ожидания кнопки
        /// </summary>
        /// <param name="isConnected">Был выполнен ли этап успешно?</param>
        public async void EndLoading(bool isConnected)
        {
            // Being async void, EndLoading returns to its caller before the delay and the fade-out
            // are over.
            if (isConnected)//Если соединение было установлено
            {
                await Task.Delay(100);//Костыль для того чтобы момент 100% наполнения иконки успевал отрисоваться


            }

            StopAllAnimations();

        }
        /// <summary>
        /// Останавливает все анимации
        /// </summary>
        public async void StopAllAnimations()
        {
            //Плавно отключает анимацию цветов
            Image_LoadingBar.BeginAnimation(OpacityProperty, opacityDisactiveAnimation);
            Rectangle_Overlay.BeginAnimation(OpacityProperty, opacityDisactiveAnimation);
            // Matches the 0.5 s fade, so the held opacity of 0 is released only after the fade has
            // finished.
            await Task.Delay(500);
            // Removing the animation returns Opacity to its base value, so the fill is cleared and
            // the image collapsed in the same step to keep them from reappearing at full opacity.
            Rectangle_Overlay.BeginAnimation(OpacityProperty, null);
            Rectangle_Overlay.Fill = null;


            Image_LoadingBar.Visibility = Visibility.Collapsed;
            //Отключает анимацию прозрачности
            Image_LoadingBar.BeginAnimation(OpacityProperty, null);

            // Cleared last, after the wait, so it stays true for the whole fade-out.
            _ButtonAnimated = false;
        }


    }
}
