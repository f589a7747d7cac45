/*
 * Displays one check-list entry with a title and a date, and forwards its two button clicks to the
 * owner as events.
 */
using System.Windows;
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Components.Components_Help
{
    public partial class Component_Help_CheckList : UserControl
    {
        #region Публичные свойства

        /// <summary>
        /// This value is only stored, not displayed. Both events are raised with this control as
        /// sender, so a handler can cast the sender and read this value to tell which entry was
        /// clicked.
        /// </summary>
        public int Prop_ID { get; set; }
        public string Prop_Text
        {
            set
            {
                TextBlock_Title.Text = value;
            }
        }
        public string Prop_Date
        {
            set
            {
                // The date is shown after a fixed prefix. The property has no getter, so the text
                // cannot be read back through it.
                TextBlock_Date.Text = "от " + value;
            }
        }

        #endregion Публичные свойства


        #region Обработчики событий

        public event RoutedEventHandler Ev_Download_Click;

        public event RoutedEventHandler Ev_Recent_Click;

        #endregion Обработчики событий


        #region Конструкторы класса


        public Component_Help_CheckList()
        {
            InitializeComponent();
        }

        #endregion Конструкторы класса


        #region Обработчики событий

        private void ButtonM_Download_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Ev_Download_Click?.Invoke(this, e);
        }

        private void ButtonM_Recent_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Ev_Recent_Click?.Invoke(this, e);
        }

        #endregion Обработчики событий
    }
}
