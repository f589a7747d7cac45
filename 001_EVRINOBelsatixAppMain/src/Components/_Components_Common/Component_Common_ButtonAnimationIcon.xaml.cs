/*
 * Button with two images, a default one and an animated one, whose sources are set from code. Its
 * click is raised again as Ev_ButtonClick with the control itself as sender.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace EVRINO.Belsatix.App.Main.Components._Components_Common
{
    /// <summary>
    /// Логика взаимодействия для Component_Common_ButtonAnimationIcon.xaml
    /// </summary>
    public partial class Component_Common_ButtonAnimationIcon : UserControl
    {
        #region Свойства компонента
        /// <summary>
        /// Setter-only: the source goes into Image_Default and cannot be read back through this
        /// property.
        /// </summary>
        public ImageSource Prop_Source_Def
        {
            set
            {
                this.Image_Default.Source = value;
            }
        }

        /// <summary>
        /// Source for Image_Animate, the second image in the button; like the default one it cannot
        /// be read back here.
        /// </summary>
        public ImageSource Prop_Source_Amin
        {
            set
            {
                this.Image_Animate.Source = value;
            }
        }
        #endregion

        #region Конструктор
        public Component_Common_ButtonAnimationIcon()
        {
            InitializeComponent();
        }
        #endregion

        #region Подключение собственных кнопок компонента
        //Нажатие на кнопку
        public event RoutedEventHandler? Ev_ButtonClick;
        #endregion

        #region Внутрии события нажатия кнопок
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Ev_ButtonClick?.Invoke(this, e);
        }
        #endregion

    }
}
