/*
 * Code-behind for a text-only button built from three text blocks, TextBlock_NoActive,
 * TextBlock_Animate and TextBlock_Active, plus a button whose click is re-raised as
 * Ev_Button_Click. Size style and underline are applied to all three blocks, while text and color
 * go only to TextBlock_NoActive. Every property is write-only and takes effect when assigned.
 */
using System.Windows;

namespace EVRINO.Belsatix.App.Main.Components._Components_Common
{
    using EVRINO.Belsatix.App.Main.Models.Models_Enums;
    using System.Windows.Controls;
    using System.Windows.Media;



    public partial class Component_Common_TransparentButton : UserControl
    {
        //Событие при нажатии
        public event RoutedEventHandler? Ev_Button_Click;



        public Component_Common_TransparentButton()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Меняет цвет текста
        /// </summary>
        public EColor_Text Prop_Color
        {
            set
            {
                // Each color maps to one brush resource; FindResource throws if the key is
                // missing.
                switch (value)
                {
                    case EColor_Text.Black:
                        TextBlock_NoActive.Foreground = (SolidColorBrush)FindResource("LabelDark_Brush"); ;
                        break;
                    case EColor_Text.Gray:
                        TextBlock_NoActive.Foreground = (SolidColorBrush)FindResource("LabelMain_Brush"); ; ;
                        break;
                    case EColor_Text.Blue:
                        TextBlock_NoActive.Foreground = (SolidColorBrush)FindResource("BrandTurquoise_Brush"); ; ;
                        break;
                    // Any other enum value shows an error box and leaves the current foreground in
                    // place.
                    default:
                        MessageBox.Show("Ошибка");
                        break;
                }
            }
        }
        /// <summary>
        /// Меняет свойство текста
        /// </summary>
        public string Prop_Text
        {
            set
            {
                // Only TextBlock_NoActive receives the text; the other two blocks are not set
                // here.
                TextBlock_NoActive.Text = value;
            }
        }
        public bool Prop_Large
        {
            set
            {
                // Replacing the Style keeps the foreground and decorations set by Prop_Color and
                // Prop_DisUnderline, because in WPF local values outrank style setters, so the
                // order in which these properties are assigned does not matter.
                if (value)
                {
                    TextBlock_NoActive.Style = (Style)FindResource("Title1_b_t");
                    TextBlock_Animate.Style = (Style)FindResource("Title1_b_t");
                    TextBlock_Active.Style = (Style)FindResource("Title1_b_t");
                }
                else
                {
                    TextBlock_NoActive.Style = (Style)FindResource("Body_b_A_t");
                    TextBlock_Animate.Style = (Style)FindResource("Body_b_A_t");
                    TextBlock_Active.Style = (Style)FindResource("Body_b_A_t");
                }

            }
        }
        /// <summary>
        /// Убирает нижнее подчеркивание у кнопки
        /// </summary>
        public bool Prop_DisUnderline
        {
            set
            {
                // true removes the underline from all three blocks; false sets it as a local
                // value, which overrides any decoration the style gives.
                if (value)
                {
                    TextBlock_NoActive.TextDecorations = null;
                    TextBlock_Animate.TextDecorations = null;
                    TextBlock_Active.TextDecorations = null;
                }
                else
                {
                    TextBlock_NoActive.TextDecorations = TextDecorations.Underline;
                    TextBlock_Animate.TextDecorations = TextDecorations.Underline;
                    TextBlock_Active.TextDecorations = TextDecorations.Underline;
                }

            }
        }



        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Raised with this control as sender rather than the inner button.
            Ev_Button_Click?.Invoke(this, e);
        }
    }
}
