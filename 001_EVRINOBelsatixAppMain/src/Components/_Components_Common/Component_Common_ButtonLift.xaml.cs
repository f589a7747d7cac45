/*
 * Button with a rotatable image. Prop_ImageAngle writes the Angle of Image_Angle, and a click on
 * the inner button is raised again as Ev_Click with the control as sender.
 */
using System.Windows;
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Components._Components_Common
{
    /// <summary>
    /// Логика взаимодействия для Component_Common_ButtonLift.xaml
    /// </summary>
    public partial class Component_Common_ButtonLift : UserControl
    {
        #region Свойства компонента
        /// <summary>
        /// The angle is applied at once with no animation, and this property cannot read it back.
        /// </summary>
        public double Prop_ImageAngle
        {
            set { this.Image_Angle.Angle = value; }
        }
        #endregion

        #region Внешнии переменные событий компонента
        //Для обработки нажатия на кнопку компонента
        public event RoutedEventHandler? Ev_Click;
        #endregion

        #region Конструктор
        public Component_Common_ButtonLift()
        {
            InitializeComponent();
        }
        #endregion

        #region Внутренние события нажатия кнопок
        private void Button_Main_Click(object sender, RoutedEventArgs e)
        {
            Ev_Click?.Invoke(this, e);
        }
        #endregion

    }
}
