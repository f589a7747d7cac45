/*
 * Shows one question-and-answer segment whose HTML answer panel opens and closes on each mouse
 * press over the header panel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EVRINO.Belsatix.App.Main.Components.Components_Help
{
    /// <summary>
    /// Логика взаимодействия для Component_Help_SegmentFAQ.xaml
    /// </summary>
    public partial class Component_Help_SegmentFAQ : UserControl
    {
        /// <summary>
        /// Tracks the open state separately from the panel's Visibility. It starts false, so the
        /// first press always makes the content visible.
        /// </summary>
        private bool _flag_isOpened = false;


        #region Props

        public string Prop_Title
        {
            set
            {
                TextBlock_Title.Text = value;
            }
        }
        public string Prop_Content
        {
            set
            {
                TextBlock_Content.HtmlContent = value;
            }
        }

        #endregion

        #region Methods

        public Component_Help_SegmentFAQ()
        {
            InitializeComponent();
        }


        /// <summary>
        /// This is a preview (tunneling) event, so it fires for any mouse button before child
        /// elements handle the press.
        /// </summary>
        private void StackPanel_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!_flag_isOpened)
            {
                StackPanel_Content.Visibility = Visibility.Visible;
            }
            else
            {
                StackPanel_Content.Visibility = Visibility.Collapsed;
            }
            _flag_isOpened = !_flag_isOpened;
        }

        #endregion
    }
}
