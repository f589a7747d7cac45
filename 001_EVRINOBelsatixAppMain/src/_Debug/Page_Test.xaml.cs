/*
 * A debug control whose button opens a confirmation modal in the main window. Both Ok and Cancel
 * simply close the dialog.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main._Debug
{
    /// <summary>
    /// Логика взаимодействия для Page_Test.xaml
    /// </summary>
    public partial class Page_Test : UserControl
    {
        /// <summary>
        /// Uses the window that hosts this control first, then the first open MainWindow of the
        /// application. The result is null if neither one exists.
        /// </summary>
        private MainWindow _mainWindow { get { return Window.GetWindow(this) as MainWindow ?? Application.Current.Windows.OfType<MainWindow>().FirstOrDefault(); } }
        public Page_Test()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Pages.Modals.Pages_Modal_ExtendedModal_Mini modal = new()
            {
                Prop_TitleText = "Вы уверены, что хотить начать восстановление?",
                Prop_ContentText = "В процессе, отменить восстановление будет невозможно",
                Prop_OkText = "Да",
                Prop_CancelText = "Отменить"
            };
            modal.Ev_Cancel += (sender, e) =>
            {
                // This property is read when the modal answers, so the window is looked up at that
                // moment and not when the handler is created.
                _mainWindow.Dialog_Close();
            };
            modal.Ev_Ok += (sender, e) =>
            {
                _mainWindow.Dialog_Close();
            };

            // Both handlers are attached before the modal is passed to the window. The false
            // argument is passed on to ModalDialog_Open unchanged.
            _mainWindow.ModalDialog_Open(modal, false);
        }
    }
}
