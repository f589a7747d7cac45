/*
 * Shows a finished report's items and text, and saves the correction report held in AppVars to a
 * file the user chooses. The hosting page fills the view through two write-only setters that pass
 * data straight to child controls. The download handler runs the save dialog, then the shared
 * static report builder, then opens a modal on the main window whose button closes it. _mainWindow
 * finds that window for navigation and for the modals.
 */
using Microsoft.Win32;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.App.Main.Models;
using EVRINO.Belsatix.App.Main.Pages.Modals;
using EVRINO.Belsatix.App.Main.Processes.Actions;

namespace EVRINO.Belsatix.App.Main.Pages
{
    /// <summary>
    /// Логика взаимодействия для Page_Diagnostic_Report.xaml
    /// </summary>
    public partial class Page_Diagnostic_Report : UserControl
    {
        // Отчет
        public static Action_ReportBuilder Data_Action_ReportBuilder = new Action_ReportBuilder();

        /// <summary>
        /// Window.GetWindow returns null while the page is not attached to a window. The getter
        /// then falls back to the first open MainWindow, so it can still return null if no
        /// MainWindow is open.
        /// </summary>
        private MainWindow _mainWindow
        {
            get
            {
                var mW = Window.GetWindow(this) as MainWindow;

                if (mW != null)
                {
                    return mW;
                }
                else
                {
                    mW = Application.Current.Windows.OfType<MainWindow>().FirstOrDefault();
                    return mW;
                }
            }
        }




        public Page_Diagnostic_Report()
        {
            InitializeComponent();
        }

        #region Props
        /// <summary>
        /// Write-only: the list goes straight to InformationBlock and is not kept on this page.
        /// </summary>
        public List<Model_Diagnostic_Report> Prop_listItem
        {
            set
            {
                InformationBlock.Prop_listItems = value;
            }
            
        }

        /// <summary>
        /// Write-only: the text is shown as-is in TextBlock_Report.
        /// </summary>
        public string Prop_ReportStr
        {
            set
            {
                TextBlock_Report.Text = value;
            }
        }
        #endregion


        #region Control Events
        private void Button_GoBack_Ev_Button_Click(object sender, RoutedEventArgs e)
        {
            // Navigation is done by the main window, which replaces this page with the home page.
            _mainWindow.Page_Home_Open();
        }


        /// <summary>
        /// The success modal opens only after the report is written; if writing the PDF fails, an
        /// error modal is shown instead.
        /// </summary>
        private void Button_Download_Ev_Button_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "PDF files (*.pdf)|*.pdf|Text files (*.txt)|*.txt|All files (*.*)|*.*";
            saveFileDialog.Title = "Сохранить файл";

            // ShowDialog returns a nullable bool, and only an explicit confirm gives true.
            // Cancelling or closing the dialog falls to the else branch.
            if (saveFileDialog.ShowDialog() == true)
            {
                
                string destinationFilepath = saveFileDialog.FileName;
                // Сохранение отчета
                Data_Action_ReportBuilder.Save_Report_Correction(AppVars.Correction_Report);
                // The same AppVars.Correction_Report first goes to Save_Report_Correction and is
                // then written to the path the user picked. The path is used whichever filter
                // entry was chosen.
                if (!Data_Action_ReportBuilder.ReportPDF_Correction(AppVars.Correction_Report, destinationFilepath))
                {
                    Pages_Modal_StandartModal standartModalError = new()
                    {
                        Prop_Title = "Ошибка при формировании отчета",
                        Prop_Content = destinationFilepath,
                        Prop_ButtonText = "Закрыть"
                    };
                    // Each modal gets its own click handler that closes the dialog through the
                    // main window.
                    standartModalError.Ev_Click += (s, e) =>
                    {
                        _mainWindow.Dialog_Close();
                    };
                    _mainWindow.ModalDialog_Open(standartModalError, false);
                    // Returning here keeps the success modal from opening after the error modal.
                    return;
                }
                Pages_Modal_StandartModal standartModalSuccess = new()
                {
                    Prop_Title = "Отчет сформирован",
                    Prop_Content = destinationFilepath.ToString(),
                    Prop_ButtonText = "Закрыть"
                };
                standartModalSuccess.Ev_Click += (s, e) =>
                {
                    _mainWindow.Dialog_Close();
                };
                _mainWindow.ModalDialog_Open(standartModalSuccess, false);
                
            }
            else
            {
                // This modal also appears when the user simply cancels the save dialog, because a
                // false or null result both land here.
                Pages_Modal_StandartModal standartModalFail = new()
                {
                    Prop_Title = "Не удалось получить доступ к папке",
                    Prop_Content = $"",
                    Prop_ButtonText = "Закрыть"
                };
                standartModalFail.Ev_Click += (s, e) =>
                {
                    _mainWindow.Dialog_Close();
                };
                _mainWindow.ModalDialog_Open(standartModalFail, false);
            }


        }
        #endregion
    }
}
