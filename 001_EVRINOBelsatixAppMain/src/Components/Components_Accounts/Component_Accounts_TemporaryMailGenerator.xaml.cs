/*
 * A field that shows a generated temporary mail address, with a reload button and a copy action.
 * Generate_Click only raises Ev_Generate_Click. Setting Prop_Reloading to true shows the waiting
 * visuals and placeholder text, and setting Prop_Text afterwards writes the result and clears the
 * waiting state in one step. Copy_Click puts the current text on the clipboard and fades an
 * overlay border for animationDelay milliseconds, and Act_GoDefault restores the idle text and
 * button label.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace EVRINO.Belsatix.App.Main.Components.Components_Accounts
{
    /// <summary>
    /// Логика взаимодействия для Component_Accounts_TemporaryMailGenerator.xaml
    /// </summary>
    public partial class Component_Accounts_TemporaryMailGenerator : UserControl
    {
        // На клик:
        public event RoutedEventHandler? Ev_Generate_Click;

        /// <summary>
        /// Shared by the fade animation's Duration and the Task.Delay in Copy_Click, so the overlay
        /// is collapsed just as the fade ends; the constructor fixes it at 2000 ms.
        /// </summary>
        int animationDelay;

        /// <summary>
        /// Built once and reused on every copy. FillBehavior.Stop returns the opacity to its base
        /// value when the animation ends, so the overlay would snap back to full opacity if it were
        /// not collapsed at that same moment.
        /// </summary>
        public DoubleAnimation Animation_OpacityOut;

        #region Ui

        /// <summary>
        /// Текст
        /// </summary>
        public string Prop_Text { set 
            { 
                TextBox_Main.Text = value;
                // Clearing the reloading state after the text is written is safe, because
                // Prop_Reloading = false does not touch the text, so the value just written stays.
                Prop_Reloading = false;
            } }

        /// <summary>
        /// Текст кнопки
        /// </summary>
        public string Prop_ButtonText { set { Button_Reload.Prop_Text = value; } }

        /// <summary>
        /// Состояние анимации ожидания
        /// </summary>
        public bool Prop_Reloading {  set {

                if(value == true)
                {
                    Border_Main.BorderBrush = (SolidColorBrush)FindResource("BrandTurquoise_Brush");
                    Button_Reloading.Visibility = Visibility.Visible;
                    Canvas_Reloading.Visibility = Visibility.Visible;
                    Button_Reload.Prop_Disabled = true;
                    // This overwrites the text box with a placeholder, so a copy made while
                    // reloading copies the placeholder.
                    TextBox_Main.Text = "Генерируем ящик...";
                }

                else
                {
                    Border_Main.BorderBrush = (SolidColorBrush)FindResource("SeparatorMain_Brush");
                    Button_Reloading.Visibility = Visibility.Collapsed;
                    Canvas_Reloading.Visibility = Visibility.Collapsed;
                    Button_Reload.Prop_Disabled = false;
                }
            } }

        #endregion

        #region First Load:

        /// <summary>
        /// Перегрузка компоновщика
        /// </summary>
        public Component_Accounts_TemporaryMailGenerator()
        {
            animationDelay = 2000;

            // Created before InitializeComponent, because it uses no XAML elements.
            Animation_OpacityOut = new DoubleAnimation
            {
                From = 1,
                To = 0,
                Duration = TimeSpan.FromMilliseconds(animationDelay),
                FillBehavior = FillBehavior.Stop,
                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut }
            };

            InitializeComponent();
        }

        #endregion

        #region Events

        /// <summary>
        /// Кнопка копирования адреса
        /// </summary>
        private async void Copy_Click(object sender, RoutedEventArgs e)
        {
            string textToCopy = this.TextBox_Main.Text;

            // Copies exactly what the text box shows, placeholder texts included.
            Clipboard.SetText(textToCopy);

            this.Border_Main_Anim.Visibility = Visibility.Visible;
            this.Border_Main_Anim.BeginAnimation(UIElement.OpacityProperty, Animation_OpacityOut);

            // Each click schedules its own collapse, so a second click during a fade restarts the
            // animation, but the overlay is still hidden when the first click's delay ends.
            await Task.Delay(animationDelay);

            this.Border_Main_Anim.Visibility = Visibility.Collapsed;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Сбросить в дефолт.
        /// </summary>
        public void Act_GoDefault()
        {
            // Only the text and the button label are reset; the border brush, the reloading
            // visuals and the button's disabled state stay as they were.
            this.TextBox_Main.Text = "Готов к генерации...";
            this.Button_Reload.Prop_Text = "Создать email";
        }

        #endregion

        #region Canvas Animate

        private void Generate_Click(object sender, RoutedEventArgs e)
        {
            Ev_Generate_Click?.Invoke(this, e);
        }

        #endregion
    }
}
