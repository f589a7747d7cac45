/*
 * Renders a list of diagnostic report entries as a vertical stack of clickable items separated by
 * divider controls, and opens a modal window with an item's detail lines when that item is
 * clicked. Assigning Prop_listItems rebuilds the stack and subscribes Item_Click to each new item.
 * The click handler reads the lines back from the clicked item itself and reaches the hosting
 * MainWindow through _mainWindow to open and close the dialog.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using EVRINO.Belsatix.App.Main.Components._Components_Common;
using EVRINO.Belsatix.App.Main.Models;
using EVRINO.Belsatix.App.Main.Pages.Modals;

namespace EVRINO.Belsatix.App.Main.Components.Component_FullReport
{
    /// <summary>
    /// Логика взаимодействия для Component_FullReport_InformationBlock.xaml
    /// </summary>
    public partial class Component_FullReport_InformationBlock : UserControl
    {
        /// <summary>Возвращает экземпляр окна в котором отображается страница</summary>
        private MainWindow _mainWindow
        {
            // If this control is not inside a MainWindow, the getter falls back to the first open
            // MainWindow in the application. The result can still be null when no MainWindow
            // exists.
            get
            {
                // Возвращаем текущее окно, если оно является экземпляром MainWindow
                if (Window.GetWindow(this) is MainWindow mainWindow)
                {
                    return mainWindow;
                }
                // Или возвращаем первый экземпляр MainWindow в приложении

                return Application.Current.Windows.OfType<MainWindow>().FirstOrDefault();
            }
        }

        public List<Model_Diagnostic_Report> Prop_listItems
        {
            set
            {
                // A null or empty list is ignored and the previously built items stay on screen;
                // only a non-empty list clears and rebuilds the stack.
                if (value != null && value.Count > 0)
                {
                    StackPanel_Main.Children.Clear();

                    foreach (Model_Diagnostic_Report item in value)
                    {
                        // Hidden entries are skipped entirely. Each visible entry adds two
                        // children, the item and then a separator, so three visible entries give
                        // six children and the last one is a separator.
                        if (item.IsVisible)
                        {
                            Component_FullReport_InformationItem information_item = new()
                            {
                                Prop_Count = item.Count,
                                Prop_Unit = item.Unit,
                                Prop_Text = item.Text,

                                Prop_ListDatas = item.List_Datas,
                            };
                            information_item.Ev_Click += Item_Click;


                            StackPanel_Main.Children.Add(information_item);

                            Component_Common_SeparatorVertical separator = new();
                            StackPanel_Main.Children.Add(separator);
                        }
                    }
                }
            }
        }


        public Component_FullReport_InformationBlock()
        {
            InitializeComponent();
        }


        private void Item_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as Component_FullReport_InformationItem) is Component_FullReport_InformationItem item)
            {
                if (item.Prop_ListDatas != null && item.Prop_ListDatas.Count > 0)
                {
                    // Starting from null works because concatenating null with a string yields the
                    // string. For example, lines ["A", "B"] become "A\nB\n", with a trailing
                    // newline.
                    string content = null;
                    // Составляем полный текст
                    foreach (string data in item.Prop_ListDatas)
                    {
                        content += data + "\n";
                    }

                    Pages_Modal_StandartModal modal_StandartModal = new()
                    {
                        Prop_Width = 700,
                        Prop_Title = item.Prop_Text,
                        Prop_Content = content,
                        Prop_ButtonText = "Закрыть"
                    };
                    modal_StandartModal.Ev_Click += (object sender, RoutedEventArgs e) =>
                    {
                        _mainWindow.Dialog_Close();
                    };

                    _mainWindow.ModalDialog_Open(modal_StandartModal, false);
                }
            }
        }
    }
}
