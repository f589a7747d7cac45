/*
 * Shows a list of FAQ entries in a modal. Assigning Prop_List rebuilds the stack panel with one
 * help segment per entry, filled from the Russian name and content fields. The close button asks
 * the hosting main window to close the dialog.
 */
using System.Windows;
using System.Windows.Controls;
using EVRINO.Belsatix.App.Main.Components.Components_Help;
using EVRINO.Belsatix.Busines.Definitions;

namespace EVRINO.Belsatix.App.Main.Pages.Modals
{
    public partial class Pages_Modal_FAQ : UserControl
    {
        /// <summary>
        /// Resolves the owning MainWindow each time it is read. When this control is not inside
        /// one, it falls back to the first MainWindow among the application's windows, and it is
        /// null if neither exists.
        /// </summary>
        private MainWindow? _mainWindow => Window.GetWindow(this) as MainWindow
            ?? Application.Current.Windows.OfType<MainWindow>().FirstOrDefault();

        public List<CFaq>? Prop_List
        {
            set 
            {
                // A null or empty list leaves the panel untouched, so earlier entries stay shown;
                // null items inside a list are skipped.
                if(value != null && value.Count > 0)
                {
                    this.StackPanel_List.Children.Clear();

                    foreach (CFaq Item in value)
                    {
                        if(Item != null)
                        {
                            Component_Help_SegmentFAQ component_Help_SegmentFAQ = new Component_Help_SegmentFAQ
                            {
                                Prop_Title = Item.Name_Ru,
                                Prop_Content = Item.Content_Ru
                            };
                            this.StackPanel_List.Children.Add(component_Help_SegmentFAQ);
                        }
                    }
                }
            }
        }

        public Pages_Modal_FAQ()
        {
            InitializeComponent();
        }

        private void Button_Main_Ev_Button_Click(object sender, RoutedEventArgs e)
        {
            _mainWindow?.Dialog_Close();
        }
    }
}
