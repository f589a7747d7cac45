/*
 * Loading modal whose only code-behind is a setter for the message shown in TextBlock_Main.
 */
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Pages.Modals
{
    /// <summary>
    /// Логика взаимодействия для Page_Modal_Loading.xaml
    /// </summary>
    public partial class Page_Modal_Loading : UserControl
    {
        #region Свойства компонента
        public string Prop_Text
        {
            set { this.TextBlock_Main.Text = value; }
        }
        #endregion

        #region Конструктор
        public Page_Modal_Loading()
        {
            InitializeComponent();
        }
        #endregion
    }
}
