/*
 * Table cell combining an image, a main text, a subtext and a copy button. Image, name and subtext
 * are dependency properties whose change callbacks copy each new value into MainImage, MainText
 * and SubText. Three set-only properties map an EVisibility value onto the visibility of SubText,
 * MainImage and CopyButton. The copy button puts the text currently shown in MainText on the
 * clipboard.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using EVRINO.Belsatix.App.Main.Models;

namespace EVRINO.Belsatix.App.Main.Components.Components_Table
{
    /// <summary>
    /// Логика взаимодействия для Component_Table_TextList.xaml
    /// </summary>
    public partial class Component_Table_TextList : UserControl
    {
        #region Property
        public static readonly DependencyProperty Prop_ImageProperty = DependencyProperty.Register(nameof(Prop_Image), typeof(ImageSource), typeof(Component_Table_TextList), new PropertyMetadata(null, OnPropImageChanged));
        public ImageSource Prop_Image { get => (ImageSource)GetValue(Prop_ImageProperty); set => SetValue(Prop_ImageProperty, value); }

        private static void OnPropImageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var compImage = (Component_Table_TextList)d;
            // The new value is copied unchecked, so assigning null clears the image.
            compImage.MainImage.Source = (ImageSource)e.NewValue;
        }


        /// <summary>
        /// Prop_Name and Prop_SubText share the same default literal, but the callback runs only on
        /// change. That default is never written into MainText or SubText, and assigning the same
        /// literal before any other value has no visible effect either.
        /// </summary>
        public static readonly DependencyProperty Prop_NameProperty = DependencyProperty.Register(nameof(Prop_Name), typeof(string), typeof(Component_Table_TextList), new PropertyMetadata("Процесс", OnPropNameChanged));
        public string Prop_Name { get => (string)GetValue(Prop_NameProperty); set => SetValue(Prop_NameProperty, value); }

        private static void OnPropNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var compImage = (Component_Table_TextList)d;
            compImage.MainText.Text = (string)e.NewValue;
        }

        public static readonly DependencyProperty Prop_SubTextProperty = DependencyProperty.Register(nameof(Prop_SubText), typeof(string), typeof(Component_Table_TextList), new PropertyMetadata("Процесс", OnPropSubTextChanged));
        public string Prop_SubText { get => (string)GetValue(Prop_SubTextProperty); set => SetValue(Prop_SubTextProperty, value); }

        private static void OnPropSubTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var compImage = (Component_Table_TextList)d;
            compImage.SubText.Text = (string)e.NewValue;
        }

        /// <summary>
        /// Hide maps to Hidden, not Collapsed, so the hidden subtext still reserves its space. An
        /// unlisted value leaves the visibility as it was and shows a message box. There is no
        /// getter or backing field, so the last choice cannot be read back.
        /// </summary>
        public Models_Enums.EVisibility Prop_SubTextVisibility
        {
            set
            {
                switch (value)
                {
                    case Models_Enums.EVisibility.Hide:
                        SubText.Visibility = Visibility.Hidden;
                        break;
                    case Models_Enums.EVisibility.Show:
                        SubText.Visibility = Visibility.Visible;
                        break;
                    default:
                        MessageBox.Show("Ошибка");
                        break;
                }
            }
        }

        /// <summary>
        /// This setter acts on MainImage itself, independently of Prop_Image; hiding the image
        /// keeps its current Source.
        /// </summary>
        public Models_Enums.EVisibility Prop_ImageVisibility
        {
            set
            {
                switch (value)
                {
                    case Models_Enums.EVisibility.Hide:
                        MainImage.Visibility = Visibility.Hidden;
                        break;
                    case Models_Enums.EVisibility.Show:
                        MainImage.Visibility = Visibility.Visible;
                        break;
                    default:
                        MessageBox.Show("Ошибка");
                        break;
                }
            }
        }

        public Models_Enums.EVisibility Prop_CopyButtonVisibility
        {
            set
            {
                switch (value)
                {
                    case Models_Enums.EVisibility.Hide:
                        CopyButton.Visibility = Visibility.Hidden;
                        break;
                    case Models_Enums.EVisibility.Show:
                        CopyButton.Visibility = Visibility.Visible;
                        break;
                    default:
                        MessageBox.Show("Ошибка");
                        break;
                }
            }
        }
        #endregion Property

        public Component_Table_TextList()
        {
            InitializeComponent();
        }

        private void CopyButton_Click(object sender, RoutedEventArgs e)
        {
            // The copied text is the displayed MainText.Text rather than Prop_Name, so if
            // Prop_Name was never set, the XAML text is what gets copied.
            string text = MainText.Text;
            Clipboard.SetText(text);
        }
    }
}
