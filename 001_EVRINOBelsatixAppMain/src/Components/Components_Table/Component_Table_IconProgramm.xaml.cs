/*
 * Shows an image and a caption in one table cell. Two dependency properties have change callbacks
 * that copy each new value straight into the MainImage and MainText elements, and nothing is read
 * back from those elements.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace EVRINO.Belsatix.App.Main.Components.Components_Table
{
    /// <summary>
    /// Логика взаимодействия для Component_Table_IconProgramm.xaml
    /// </summary>
    public partial class Component_Table_IconProgramm : UserControl
    {
        #region Property
        /// <summary>
        /// WPF runs the callback only when the effective value changes, so the null default is
        /// never pushed into MainImage. The XAML image stays until Prop_Image is first set, and
        /// assigning null later clears MainImage.Source.
        /// </summary>
        public static readonly DependencyProperty Prop_ImageProperty = DependencyProperty.Register(nameof(Prop_Image), typeof(ImageSource), typeof(Component_Table_IconProgramm), new PropertyMetadata(null, OnPropImageChanged));
        public ImageSource Prop_Image { get => (ImageSource)GetValue(Prop_ImageProperty); set => SetValue(Prop_ImageProperty, value); }

        private static void OnPropImageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var compImage = (Component_Table_IconProgramm)d;
            compImage.MainImage.Source = (ImageSource)e.NewValue;
        }

        /// <summary>
        /// As with the image, the empty-string default is not copied, so MainText keeps its XAML
        /// text until a different string is assigned.
        /// </summary>
        public static readonly DependencyProperty Prop_NameProperty = DependencyProperty.Register(nameof(Prop_Name), typeof(string), typeof(Component_Table_IconProgramm), new PropertyMetadata(string.Empty, OnPropNameChanged));
        public string Prop_Name { get => (string)GetValue(Prop_NameProperty); set => SetValue(Prop_NameProperty, value); }

        private static void OnPropNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var compImage = (Component_Table_IconProgramm)d;
            compImage.MainText.Text = (string)e.NewValue;
        }


        #endregion Property

        public Component_Table_IconProgramm()
        {
            InitializeComponent();
        }
    }
}
