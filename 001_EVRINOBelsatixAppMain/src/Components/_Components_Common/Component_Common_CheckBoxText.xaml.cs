/*
 * A labelled checkbox that wraps an inner checkbox element with a main text and a sub-text, keeps
 * its own cached copy of that element's check state, and exposes setters for enabling, hiding,
 * colour and text. A click on the inner element is copied into the cached state and then reported
 * through Ev_Prop_Changed. A press on the main text is reported separately through Ev_Text_Click.
 * Setting Prop_CheckBox_State from outside pushes the value to the inner element first, which
 * keeps both copies equal.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;

namespace EVRINO.Belsatix.App.Main.Components._Components_Common
{
    /// <summary>
    /// Логика взаимодействия для Component_Common_CheckBoxText.xaml
    /// </summary>
    public partial class Component_Common_CheckBoxText : UserControl
    {
        /// <summary>
        /// Cached state returned by Prop_CheckBox_State; it changes only through that property's
        /// setter.
        /// </summary>
        EBoolState CheckBox_State = EBoolState.False;           // Состояние CHECKBOXA....

        /// <summary>
        /// Присваивает состояние (активно или не активно) SET W_CHECKBOX_TEXT....
        /// </summary>
        public EState Prop_State
        {
            set
            {
                // Disactive disables the inner checkbox so it cannot be clicked, and Active
                // re-enables it; any other value shows an error box and changes nothing.
                switch (value)
                {
                    case EState.Disactive:
                        CheckBox_Main.IsEnabled = false;
                        break;
                    case EState.Active:
                        CheckBox_Main.IsEnabled = true;
                        break;
                    default:
                        MessageBox.Show("Ошибка");
                        break;
                }
            }
        }

        /// <summary>
        /// Спрятать CheckBox....
        /// </summary>
        public bool Prop_HideCheckbox
        {
            set
            {
                if (value)
                {
                    CheckBox_Main.Visibility = Visibility.Collapsed;
                }
                else
                {
                    CheckBox_Main.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Backing field so the label text can be read back, unlike the other text setters.
        /// </summary>
        string _prop_Text = string.Empty;
        /// <summary>
        /// Текст в CheckBoxe SET....
        /// </summary>
        public string Prop_Text
        {
            get
            {
                return _prop_Text;
            }
            set
            {
                _prop_Text = value;
                TextBlock_Main.Text = value;
            }
        }

        /// <summary>
        /// СУБ-Текст в CheckBoxe SET....
        /// </summary>
        public string Prop_SubText
        {
            set
            {
                TextBlock_SubText.Text = value;
            }
        }

        /// <summary>
        /// True - включен; False - выключен GET, SET....
        /// </summary>
        public EBoolState Prop_CheckBox_State
        {
            get
            {
                return CheckBox_State;
            }
            set
            {
                // The inner element is updated before the cache, so its visuals and this field
                // agree once the setter returns.
                CheckBox_Main.Prop_ChechBoxState = value;
                CheckBox_State = value;
            }
        }

        /// <summary>
        /// Цветовое решение CheckBox-а SET....
        /// </summary>
        public string Prop_CheckBoxColor
        {
            set
            {
                CheckBox_Main.Prop_Color = value;
            }
        }

        #region ============= СОБЫТИЯ КЛАССА =============
        public event RoutedEventHandler? Ev_Prop_Changed;
        public event RoutedEventHandler? Ev_Text_Click;
        #endregion

        public Component_Common_CheckBoxText()
        {
            InitializeComponent();
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // Copies the inner element's state into the cache. For Indeterminate or any other
            // value the cache keeps its previous value, yet Ev_Prop_Changed below is still raised.
            switch (CheckBox_Main.Prop_ChechBoxState)
            {
                case EBoolState.True:
                    Prop_CheckBox_State = EBoolState.True;
                    break;
                case EBoolState.False:
                    Prop_CheckBox_State = EBoolState.False;
                    break;
                default:
                    break;
            }
            Ev_Prop_Changed?.Invoke(this, e);
        }

        private void TextBlock_Main_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            Ev_Text_Click?.Invoke(this, e);
        }
    }
}
