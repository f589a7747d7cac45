/*
 * Header bar for a content block. Setter-only properties push text, images and visibility into the
 * XAML children. Clicks on those children are raised again as the component's own events, with the
 * header itself as sender. The class keeps two pieces of state: the hint state, which drives a
 * rotation animation of the hint image and the hint caption, and a nullable bool mirroring the
 * checkbox. Each enum setter handles only its listed values; any other value shows an error
 * message box and leaves the controls unchanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;

namespace EVRINO.Belsatix.App.Main.Components._Components_Common
{
    /// <summary>
    /// Логика взаимодействия для Component_Common_BlockHeader.xaml
    /// </summary>
    public partial class Component_Common_BlockHeader : UserControl
    {
        #region Внутренние переменные компонента
        /// <summary>
        /// Last hint state set through Prop_HideShowButton_State. Button_Hint_Click reads it to
        /// choose the next state. It holds the enum's default value until a caller sets the
        /// property.
        /// </summary>
        public EVisibility _Button_Hint_State;
        /// <summary>
        /// Nullable mirror of the checkbox: true, false, or null for Indeterminate.
        /// Prop_CheckBoxState writes it and CheckBox_Click flips it; it starts as false.
        /// </summary>
        public bool? _BlockHeader_Checkbox_IsChecked = false;
        #endregion

        #region Свойства компонента 
        public string Prop_AiModel_Text
        {
            set
            {
                this.Button_AiModel.Prop_Text = value;
            }
        }
        public string Prop_AiModel_SubText
        {
            set
            {
                this.Button_AiModel.Prop_SubText = value;
            }
        }
        /// <summary>
        /// Uses Hidden rather than Collapsed, so the AI button keeps its layout space when not
        /// shown and neighbouring elements do not shift.
        /// </summary>
        public bool Prop_AIButtonEnabled
        {
            set
            {
                if(value == true)
                {
                    this.Button_AiModel.Visibility = Visibility.Visible;
                }
                else
                {
                    this.Button_AiModel.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Works like Prop_AIButtonEnabled, but for the clean button: false hides it and keeps its
        /// space.
        /// </summary>
        public bool Prop_AIClaenButtonEnabled
        {
            set
            {
                if (value == true)
                {
                    this.Button_AiClean.Visibility = Visibility.Visible;
                }
                else
                {
                    this.Button_AiClean.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// The getter reads straight from CheckBox_Main. The setter writes both the checkbox and
        /// _BlockHeader_Checkbox_IsChecked, mapping False/True/Indeterminate to false/true/null.
        /// </summary>
        public EBoolState Prop_CheckBoxState
        {
            get
            {
                return CheckBox_Main.Prop_ChechBoxState;
            }
            set
            {
                switch (value)
                {
                    case EBoolState.False:
                        this.CheckBox_Main.Prop_ChechBoxState = EBoolState.False;
                        this._BlockHeader_Checkbox_IsChecked = false;
                        break;
                    case EBoolState.True:
                        this.CheckBox_Main.Prop_ChechBoxState = EBoolState.True;
                        this._BlockHeader_Checkbox_IsChecked = true;
                        break;
                    case EBoolState.Indeterminate:
                        this.CheckBox_Main.Prop_ChechBoxState = EBoolState.Indeterminate;
                        this._BlockHeader_Checkbox_IsChecked = null;
                        break;
                    // A value outside the three cases shows an error message box and changes
                    // neither the checkbox nor the field.
                    default:
                        MessageBox.Show("Ошибка");
                        break;
                }
            }
        }

        /// <summary>
        /// Shows or hides only the hint button itself. The hint state, its animation and its
        /// caption belong to Prop_HideShowButton_State.
        /// </summary>
        public EVisibility Prop_Button_Hint_Visibility
        {
            set
            {
                switch (value)
                {
                    case EVisibility.Hide:
                        this.Button_Hint.Visibility = Visibility.Hidden;
                        break;
                    case EVisibility.Show:
                        this.Button_Hint.Visibility = Visibility.Visible;
                        break;
                    default:
                        MessageBox.Show("Ошибка");
                        break;
                }
            }
        }

        public EVisibility Prop_HideShowButton_State
        {
            get
            {
                return this._Button_Hint_State;
            }
            set
            {
                // The value is stored before the switch, so even a value that falls to the default
                // branch becomes the current state.
                this._Button_Hint_State = value;
                switch (value)
                {
                    case EVisibility.Hide:
                        // From is read from the current Angle, so a reversal in the middle of a
                        // turn carries on from where the image is. For example, a click at 90
                        // while turning back to 0 rotates 90→180 instead of jumping.
                        DoubleAnimation animationHide = new()
                        {
                            From = Image_RotateTransform.Angle,
                            To = 180,
                            Duration = TimeSpan.FromSeconds(0.7),
                            EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut }
                        };

                        // BeginAnimation replaces any running animation on AngleProperty, so rapid
                        // clicks never stack rotations. The caption changes at once while the
                        // image turns for 0.7 s with a quadratic ease-out.
                        Image_RotateTransform.BeginAnimation(RotateTransform.AngleProperty, animationHide);
                        this.TextBlock_Hint.Text = "Отобразить подсказку";
                        break;
                    case EVisibility.Show:
                        DoubleAnimation animationShow = new()
                        {
                            From = Image_RotateTransform.Angle,
                            To = 0,
                            Duration = TimeSpan.FromSeconds(0.7),
                            EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut }
                        };

                        Image_RotateTransform.BeginAnimation(RotateTransform.AngleProperty, animationShow);
                        this.TextBlock_Hint.Text = "Скрыть подсказку";
                        break;
                    default:
                        MessageBox.Show("Ошибка");
                        break;
                }
            }
        }

        /// <summary>
        /// The main image and the checkbox share one spot. Hide shows Image_Main in place of the
        /// checkbox, and Show swaps them back.
        /// </summary>
        public EVisibility Prop_CheckBox_Visibility
        {
            set
            {
                switch (value)
                {
                    case EVisibility.Hide:
                        this.Image_Main.Visibility = Visibility.Visible;
                        this.CheckBox_Main.Visibility = Visibility.Hidden;
                        break;
                    case EVisibility.Show:
                        this.Image_Main.Visibility = Visibility.Hidden;
                        this.CheckBox_Main.Visibility = Visibility.Visible;
                        break;
                    default:
                        MessageBox.Show("Ошибка");
                        break;
                }
            }
        }

        public string Prop_Text
        {
            set { this.TextBlock_Main.Text = value; }
        }

        public ImageSource Prop_Image
        {
            set
            {
                this.Image_Main.Source = value;
            }
        }

        public string Prop_Button_Text
        {
            set { this.TextBlock_Button_Main.Text = value; }
        }
        #endregion

        #region Подключение собственных кнопок компонента
        //для нажатия на кнопку чекбокса
        public event RoutedEventHandler? Ev_Checkbox_Click;

        //для скрытия/отображения подсказки
        public event RoutedEventHandler? Ev_Button_Hint_Click;

        //Для обработки нажатия на кнопку компонента
        public event RoutedEventHandler? Ev_Button_Click;

        //установка модели-ИИ
        public event RoutedEventHandler? Ev_ButtonAI_Click;

        //Очистка контекста ИИ
        public event RoutedEventHandler? Ev_ButtonAIClean_Click;
        #endregion

        #region Конструктор
        public Component_Common_BlockHeader()
        {
            InitializeComponent();
        }
        #endregion

        #region Внутренние события нажатия кнопок
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // The mirror is flipped before subscribers are notified, so handlers see the new
            // value. The lifted ! operator leaves a null (Indeterminate) value as null.
            this._BlockHeader_Checkbox_IsChecked = !this._BlockHeader_Checkbox_IsChecked;
            Ev_Checkbox_Click?.Invoke(this, e);
        }
        private void Button_Hint_Click(object sender, RoutedEventArgs e)
        {
            // Only Hide turns into Show; any other state, including the initial default, turns
            // into Hide. Assigning through the property runs the animation and the caption change.
            if (this._Button_Hint_State == EVisibility.Hide)
            {
                this.Prop_HideShowButton_State = EVisibility.Show;
            }
            else
            {
                this.Prop_HideShowButton_State = EVisibility.Hide;
            }

            // Raised after the state change, so subscribers reading Prop_HideShowButton_State get
            // the new state.
            Ev_Button_Hint_Click?.Invoke(this, e);
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // This forwarder and the ones below raise their event with the header as sender, so
            // subscribers get this component rather than the inner button.
            Ev_Button_Click?.Invoke(this, e);
        }

        private void Button_AiModel_Ev_Button_Click(object sender, RoutedEventArgs e)
        {
            Ev_ButtonAI_Click?.Invoke(this, e);
        }

        private void Component_Common_ButtonM_Ev_Button_Click(object sender, RoutedEventArgs e)
        {
            Ev_ButtonAIClean_Click?.Invoke(this, e);
        }
        #endregion

    }
}
