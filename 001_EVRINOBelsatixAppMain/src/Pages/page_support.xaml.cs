/*
 * Runs the support chat page: it shows the conversation, sends typed messages and file
 * attachments, lists saved reports that can be exported as PDF or sent into the chat, and builds a
 * full diagnostic snapshot. Messages live only as Component_AiChat_Message children of
 * StackPannel_ChatArea, so the message properties rebuild message data from those components
 * instead of keeping a separate list. All server calls go through one Talks instance, wrapped in
 * Task.Run so the UI thread stays free. After each successful send, AppDatas_Api.List_Talks is
 * refreshed from the server. The list_Attachments field and the input control's
 * Prop_AddAttachments are kept in step by the attach, clear and paste handlers.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Collections.Generic;
using EVRINO.Belsatix.App.Main.Components.Components_Help;
using EVRINO.Belsatix.Busines.Api.v5.Models.Talks;
using EVRINO.Belsatix.Busines;
using EVRINO.Belsatix.App.Main.Components.Components_AiChat;
using EVRINO.Belsatix.App.Main.Models;
using EVRINO.Belsatix.Busines.Definitions;
using EVRINO.Belsatix.App.Main.Common;
using System.Linq;
using System.Text;
using EVRINO.Belsatix.App.Main.Pages.Modals;
using System.Diagnostics;
using EVRINO.Belsatix.Busines.Common;
using Newtonsoft.Json;
using EVRINO.Belsatix.Busines.Definitions.Corrections;
using EVRINO.Belsatix.Common.Enums;
using EVRINO.Belsatix.App.Main.Processes.Actions;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;
using EVRINO.Belsatix.App.Main.Helpers;

using System.Windows.Media.Imaging;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace EVRINO.Belsatix.App.Main.Pages
{
    public partial class Page_Support : UserControl
    {

        /// <summary>
        /// Looks up the host window on every access: first the window that contains this control,
        /// otherwise the first MainWindow among the application's open windows, and null if neither
        /// is found.
        /// </summary>
        private MainWindow _mainWindow { get { var win = Window.GetWindow(this) as MainWindow; if (win != null) return win; var allMainWindows = Application.Current.Windows.OfType<MainWindow>(); return allMainWindows.FirstOrDefault(); } }


        //*********************************************************************
        // Переменные:
        //*********************************************************************
        public static Processes.Actions.Action_ReportBuilder Data_Action_ReportBuilder = new Processes.Actions.Action_ReportBuilder();
        /// <summary>
        /// Attachments waiting to be sent, with content already Base64-encoded; the send handler
        /// reads them from here.
        /// </summary>
        private List<Model_Ai_Attachment> list_Attachments = new List<Model_Ai_Attachment>();
        /// <summary>
        /// Scratch list that Prop_AddMessages fills before it rebuilds the chat area.
        /// </summary>
        private List<CTalk_AI> list_newMessages = new List<CTalk_AI>();
        /// <summary>
        /// Reused by every read of Prop_GetMessages, so each read clears and refills this same list
        /// instance.
        /// </summary>
        private List<CTalk_AI> list_allMessages = new List<CTalk_AI>();
        /// <summary>
        /// Reports last given to Prop_List_Reports; the download and send handlers use it to map a
        /// clicked row's ID back to its report.
        /// </summary>
        private List<CReport> _list_Datas_Reports = new List<CReport>();

        /// <summary>
        /// Lets at most 4 LoadImageAsync calls fetch attachments at the same time; any further
        /// callers wait asynchronously for a free slot.
        /// </summary>
        private readonly SemaphoreSlim _imageLoadSemaphore = new SemaphoreSlim(4);

        /// <summary>
        /// Returns the attachment's FileData string, or null when the server returns no model;
        /// LoadImageAsync is used to fill in images after the chat has been drawn.
        /// </summary>
        private async Task<string?> LoadImageAsync(int attachmentId)
        {
            // The slot is taken before the try, so the finally block releases only a slot that
            // this call really took.
            await _imageLoadSemaphore.WaitAsync();
            try
            {
                // GetAttachment is a blocking call, so it runs on the thread pool while the caller
                // awaits.
                var imageModel = await Task.Run(() => _bl_Talks.GetAttachment(attachmentId));
                return imageModel?.FileData;
            }
            finally
            {
                // Runs even when GetAttachment throws, so a failed fetch never keeps one of the 4
                // slots.
                _imageLoadSemaphore.Release();
            }
        }

        //*********************************************************************
        // Свойства
        //*********************************************************************
        public List<CTalk_AI> Prop_GetMessages
        {
            // Rebuilds the message list from the components now on screen, in their display order.
            get
            {
                // Clearing first keeps one read from adding to the messages of an earlier read;
                // callers that keep the returned reference will see it change on the next read.
                list_allMessages.Clear();
                foreach (var element in StackPannel_ChatArea.Children)
                {
                    if (element is Component_AiChat_Message component)
                    {
                        // Only ID, text, date and sender side are read back; a message counts as
                        // from the assistant when it is shown as a RecipientMessage.
                        var message = new CTalk_AI()
                        {
                            ID = component.Prop_ID,
                            Message = component.Prop_Text,
                            Date_Send = component.Prop_Date,
                            Flag_Assistant = component.Prop_Type == EMessageType.RecipientMessage
                        };
                        list_allMessages.Add(message);
                    }
                }
                // Returns the shared field itself and not a copy.
                return list_allMessages;
            }
        }

        /// <summary>
        /// Write-only property that puts the given messages before the messages already shown and
        /// redraws the whole chat area.
        /// </summary>
        public List<CTalk_AI> Prop_AddMessages
        {
            set
            {
                // A null or empty value leaves the chat untouched.
                if (value != null && value.Count > 0)
                {
                    // The incoming messages are added first, so they come before the existing
                    // messages. For example, 2 new messages and 3 on screen give 5 components,
                    // with the 2 new ones at the top.
                    list_newMessages.Clear();
                    list_newMessages.AddRange(value);

                    // Взято из раздела PropGetMessage, т.к. оттуда обращаться нельзя,
                    // т.к. свойство само помещает в list_allMessages прошлые сообщения,
                    // к которым надо добавить новые
                    foreach (var element in StackPannel_ChatArea.Children)
                    {
                        // Each existing component becomes a CTalk_AI again, because the area is
                        // about to be cleared and its components are lost.
                        if (element is Component_AiChat_Message component)
                        {
                            var message = new CTalk_AI()
                            {
                                ID = component.Prop_ID,
                                Message = component.Prop_Text,
                                Date_Send = component.Prop_Date,
                                Flag_Assistant = component.Prop_Type == EMessageType.RecipientMessage
                            };
                            list_newMessages.Add(message);
                        }
                    }

                    // Every component is removed and then created again from list_newMessages.
                    StackPannel_ChatArea.Children.Clear();
                    foreach (var elem in list_newMessages)
                    {
                        // Only the fields that were read back are set again, so the rebuilt
                        // components use default values for everything else.
                        var messageElem = new Component_AiChat_Message()
                        {
                            Prop_ID = elem.ID,
                            Prop_Text = elem.Message,
                            Prop_Date = elem.Date_Send,
                            Prop_Type = elem.Flag_Assistant ? EMessageType.RecipientMessage : EMessageType.SenderMessage,
                            Prop_ReloadVisibility = EVisibility.Hide
                        };
                        // New components need the copy and click handlers again; without them,
                        // copying would not show the banner and clicking would not hide other
                        // popups.
                        messageElem.Ev_Copied += Message_Ev_Copied;
                        messageElem.PreviewMouseDown += Message_PreviewMouseDown;
                        StackPannel_ChatArea.Children.Add(messageElem);
                    }
                }
            }
        }

        /// <summary>
        /// Signature of the error event, which carries a text message for the user.
        /// </summary>
        public delegate void EvHandler_Error(object Sender, string Error);
        /// <summary>
        /// Raised with a text message when an action cannot start, for example when there is no
        /// internet connection; nothing happens if no handler is attached.
        /// </summary>
        public event EvHandler_Error? Ev_Error;
        /// <summary>
        /// Write-only property that fills the report list panel, one Component_Help_CheckList row
        /// per report.
        /// </summary>
        public List<CReport> Prop_List_Reports
        {
            set
            {
                // The panel is cleared before the null check, so a null or empty value leaves the
                // list empty.
                StackPanel_CheckLists.Children.Clear();
                // The value is stored even when it is null; the click handlers use ?. on it, so
                // they then find nothing.
                _list_Datas_Reports = value;
                // With at least one report the placeholder banner is hidden; otherwise it is
                // shown.
                if (value != null && value.Count > 0)
                {
                    ReplacementBanner_History.Visibility = Visibility.Collapsed;
                    foreach (var elem in value)
                    {
                        // The row title comes from the report type only, so all rows of one type
                        // share the same title.
                        string reportName;
                        switch (elem.ReportTypeID)
                        {
                            case EReportType.Full:
                                reportName = "Полный отчет";
                                break;
                            case EReportType.CorrectionFull:
                                reportName = "Отчет корректировки";
                                break;
                            case EReportType.Diagnostic:
                                reportName = "Отчет проверки";
                                break;
                            // Any report type not listed here gets the same title as a full
                            // report.
                            default:
                                reportName = "Полный отчет";
                                break;
                        }
                        // The row keeps the report ID so the click handlers can find the report
                        // again in _list_Datas_Reports.
                        var component = new Component_Help_CheckList()
                        {
                            Prop_ID = elem.ID,
                            Prop_Text = reportName,
                            Prop_Date = elem.Date_Report.ToString(),
                        };
                        component.Ev_Download_Click += Item_Ev_Download_Click;
                        component.Ev_Recent_Click += Item_Ev_Recent_Click;
                        StackPanel_CheckLists.Children.Add(component);
                        // This runs once for each row added, so the list ends up scrolled to the
                        // bottom.
                        ScrollViewer_Report.ScrollToBottom();
                    }
                }
                else
                {
                    // Shown when the value is null or has no reports.
                    ReplacementBanner_History.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Sends the chosen report into the support chat as a file attachment and, on success, adds
        /// a matching message bubble locally.
        /// </summary>
        private async void Item_Ev_Recent_Click(object sender, RoutedEventArgs e)
        {
            // Only checklist rows raise this event with a usable sender; other senders are
            // ignored.
            if (sender is Component_Help_CheckList checklist)
            {
                // The first report with a matching ID is used; if none matches, nothing happens.
                var elem = _list_Datas_Reports?.FirstOrDefault(p => checklist.Prop_ID == p.ID);
                if (elem != null)
                {
                    // Raises Ev_Error and stops before any server call when the app sees no
                    // internet connection.
                    if (!AppConfigWPF.InetAviable)
                    {
                        Ev_Error?.Invoke(sender, "Интернет недоступен в настоящий момент. Вход недоступен.");
                        return;
                    }

                    // The local time is taken before the await, so the bubble shows when the user
                    // clicked and not when the server answered.
                    var date = DateTime.Now;
                    // The message text is built from the report's ID and its default DateTime
                    // string, for example ID 12 gives "Отчет_12_" followed by the date text.
                    var messageText = "Отчет_" + elem.ID + "_" + elem.Date_Report.ToString();
                    Input_MessageText.Prop_InProcess = true;

                    // A local list is used here, so the pending attachments in the
                    // list_Attachments field are not touched.
                    var list_Attachments = new List<Model_Talks_Attachment_v5>();
                    // The report's JSON is encoded as UTF-8 bytes, then as Base64, and sent as a
                    // non-image file named by the ID joined directly to the date text.
                    var bytes = Encoding.UTF8.GetBytes(elem.Json_Data);
                    var attachment = new Model_Talks_Attachment_v5()
                    {
                        FileName = elem.ID.ToString() + elem.Date_Report.ToString(),
                        FileData = Convert.ToBase64String(bytes),
                        Flag_IsImage = false,
                    };
                    list_Attachments.Add(attachment);

                    // Input_MessageText.Prop_InProcess stays true while the blocking send runs on
                    // the thread pool.
                    var result = await Task.Run(() => { return _bl_Talks.AddMessage_WithAttach(messageText, list_Attachments); });
                    // The busy state is cleared whether or not the send worked; when it fails, no
                    // bubble is added and no message is shown.
                    Input_MessageText.Prop_InProcess = false;
                    if (result)
                    {
                        // Runs on the UI thread after the await, so this server call briefly
                        // blocks the UI.
                        AppDatas_Api.List_Talks = _bl_Talks.GetList();
                        // The bubble is built locally from the sent text and the click time; it
                        // does not come from the server's copy of the message.
                        var message = new Component_AiChat_Message()
                        {
                            Prop_Text = messageText,
                            Prop_Date = date,
                            Prop_Type = EMessageType.SenderMessage,
                            Prop_ReloadVisibility = EVisibility.Hide,
                            Prop_AttachVisibility = EVisibility.Show,
                        };
                        message.Ev_Copied += Message_Ev_Copied;
                        message.PreviewMouseDown += Message_PreviewMouseDown;

                        // The empty-chat banner is hidden because the chat now holds at least this
                        // message.
                        ReplacementBanner.Visibility = Visibility.Collapsed;
                        StackPannel_ChatArea.Children.Add(message);
                        // The short await lets the dispatcher lay out the new bubble, so
                        // ScrollToBottom reaches it.
                        await Task.Delay(20);
                        ScrollViewer_ChatScroll.ScrollToBottom();
                    }
                }
            }
        }

        /// <summary>
        /// Exports the clicked report as a file chosen by the user, using the report builder for
        /// that report type, then shows a modal with the result.
        /// </summary>
        private void Item_Ev_Download_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Component_Help_CheckList checklist)
            {
                var elem = _list_Datas_Reports?.FirstOrDefault(p => checklist.Prop_ID == p.ID);
                if (elem != null)
                {
                    // Default serializer settings are used for every report type.
                    var settings = new JsonSerializerSettings();
                    // The JSON is read back as a different class for each report type, and each
                    // type has its own builder method.
                    switch (elem.ReportTypeID)
                    {
                        case EReportType.Full:
                            // If the JSON deserializes to null, the handler does nothing at all
                            // and shows no dialog.
                            var list_data_full = JsonConvert.DeserializeObject<CFull_Report>(elem.Json_Data, settings);
                            // Each type branch repeats the same save-and-notify steps and differs
                            // only in the class and the builder call.
                            if (list_data_full != null)
                            {
                                // The save dialog blocks until the user picks a path or cancels;
                                // cancelling shows nothing.
                                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                                saveFileDialog1.Filter = "PDF files (*.pdf)|*.pdf|Text files (*.txt)|*.txt|All files (*.*)|*.*";
                                saveFileDialog1.Title = "Сохранить файл";
                                if (saveFileDialog1.ShowDialog() == true)
                                {
                                    var filePath = saveFileDialog1.FileName;
                                    // This uses the static builder of this page; the builder's
                                    // boolean result becomes the modal's title.
                                    var saved = Data_Action_ReportBuilder.ReportPDF_Full(list_data_full, filePath);
                                    // The modal always shows the chosen path, whether the build
                                    // worked or failed.
                                    var pages_modal_NoMessage = new Pages_Modal_StandartModal()
                                    {
                                        Prop_Title = saved ? "Отчет сформирован" : "Ошибка при формировании отчета",
                                        Prop_Content = filePath.ToString(),
                                        Prop_ButtonText = "Закрыть",
                                    };
                                    // The button only closes the dialog; _mainWindow is looked up
                                    // again when the button is clicked.
                                    pages_modal_NoMessage.Ev_Click += (s, t) =>
                                    {
                                        _mainWindow.Dialog_Close();
                                    };
                                    // The dialog opens after the PDF is written and tells whether
                                    // that worked; the build runs on the UI thread.
                                    _mainWindow.ModalDialog_Open(pages_modal_NoMessage, false);
                                }
                            }
                            break;
                        // Diagnostic reports are read as CDiagnostic_Result and passed to
                        // ReportPDF_Diagnostic.
                        case EReportType.Diagnostic:
                            var list_data_diagnostic = JsonConvert.DeserializeObject<CDiagnostic_Result>(elem.Json_Data, settings);
                            if (list_data_diagnostic != null)
                            {
                                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                                saveFileDialog1.Filter = "PDF files (*.pdf)|*.pdf|Text files (*.txt)|*.txt|All files (*.*)|*.*";
                                saveFileDialog1.Title = "Сохранить файл";
                                if (saveFileDialog1.ShowDialog() == true)
                                {
                                    var filePath = saveFileDialog1.FileName;
                                    var saved = Data_Action_ReportBuilder.ReportPDF_Diagnostic(list_data_diagnostic, filePath);
                                    var pages_modal_NoMessage = new Pages_Modal_StandartModal()
                                    {
                                        Prop_Title = saved ? "Отчет сформирован" : "Ошибка при формировании отчета",
                                        Prop_Content = filePath.ToString(),
                                        Prop_ButtonText = "Закрыть",
                                    };
                                    pages_modal_NoMessage.Ev_Click += (s, t) =>
                                    {
                                        _mainWindow.Dialog_Close();
                                    };
                                    _mainWindow.ModalDialog_Open(pages_modal_NoMessage, false);
                                }
                            }
                            break;
                        // Correction reports are read as CCorrection_Report and passed to
                        // ReportPDF_Correction.
                        case EReportType.CorrectionFull:
                            var list_correction = JsonConvert.DeserializeObject<CCorrection_Report>(elem.Json_Data, settings);
                            if (list_correction != null)
                            {
                                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                                saveFileDialog1.Filter = "PDF files (*.pdf)|*.pdf|Text files (*.txt)|*.txt|All files (*.*)|*.*";
                                saveFileDialog1.Title = "Сохранить файл";
                                if (saveFileDialog1.ShowDialog() == true)
                                {
                                    var filePath = saveFileDialog1.FileName;
                                    var saved = Data_Action_ReportBuilder.ReportPDF_Correction(list_correction, filePath);
                                    var pages_modal_NoMessage = new Pages_Modal_StandartModal()
                                    {
                                        Prop_Title = saved ? "Отчет сформирован" : "Ошибка при формировании отчета",
                                        Prop_Content = filePath.ToString(),
                                        Prop_ButtonText = "Закрыть",
                                    };
                                    pages_modal_NoMessage.Ev_Click += (s, t) =>
                                    {
                                        _mainWindow.Dialog_Close();
                                    };
                                    _mainWindow.ModalDialog_Open(pages_modal_NoMessage, false);
                                }
                            }
                            break;
                        // A report type not listed above skips the save dialog and shows only an
                        // error modal.
                        default:
                            var pages_modal_NoMessage2 = new Pages_Modal_StandartModal()
                            {
                                Prop_Title = "Ошибка при формировании отчета",
                                Prop_Content = "Неизвестный тип отчета",
                                Prop_ButtonText = "Закрыть",
                            };
                            pages_modal_NoMessage2.Ev_Click += (S, E) =>
                            {
                                _mainWindow.Dialog_Close();
                            };
                            _mainWindow.ModalDialog_Open(pages_modal_NoMessage2, false);
                            break;
                    }
                }
            }
        }

        //*********************************************************************
        // API Web:
        //*********************************************************************
        public List<CTalk> Prop_DataSource_Talks
        {
            // Write-only property that redraws the chat from server talks, keeping only the most
            // recent ones and loading images in the background.
            set
            {
                // Any messages on screen are removed, including ones added locally.
                StackPannel_ChatArea.Children.Clear();
                // A null or empty list shows the empty-chat banner and leaves the area blank.
                if (value == null || value.Count == 0)
                {
                    ReplacementBanner.Visibility = Visibility.Visible;
                }
                else
                {
                    ReplacementBanner.Visibility = Visibility.Collapsed;
                    // Keeps the last 20 talks in their original order: 35 talks skip the first 15,
                    // while 8 talks give Math.Max(0, -12) = 0 and all are kept.
                    var _talks = value.Skip(Math.Max(0, value.Count - 20)).ToList();

                    // The loader tasks are collected here, but the setter returns without waiting
                    // for them, so images show up after the text bubbles.
                    List<Task> _imageLoaders = new();

                    foreach (var elem in _talks)
                    {
                        var flag_attachments = false;
                        var flag_image = false;
                        var listAttachmentsString = string.Empty;
                        // The null-conditional makes a null attachment list count as having no
                        // attachments.
                        if (elem.List_Attachments?.Count > 0)
                        {
                            // Only a message with exactly one attachment is treated as a possible
                            // inline image.
                            if (elem.List_Attachments.Count == 1)
                            {
                                var attachment = elem.List_Attachments[0];
                                // A single image attachment is fetched later by ID and shown in
                                // place of a file list in the text.
                                if (attachment.Flag_IsImage)
                                {
                                    flag_image = true;
                                    // The fetch goes through LoadImageAsync, so at most 4 images
                                    // load at the same time.
                                    _imageLoaders.Add(
                                        LoadImageAsync(attachment.ID)
                                            .ContinueWith(t =>
                                            {
                                                // Faulted loads and null data are skipped, which
                                                // leaves the bubble without an image.
                                                if (!t.IsFaulted && t.Result != null)
                                                {
                                                    // The continuation is not tied to the UI thread, so
                                                    // the component is touched through
                                                    // Dispatcher.Invoke.
                                                    Dispatcher.Invoke(() =>
                                                    {
                                                        // The target bubble is matched by send date alone,
                                                        // and the first bubble with that date gets the
                                                        // image.
                                                        var imageMessageElem = StackPannel_ChatArea.Children
                                                            .OfType<Component_AiChat_Message>()
                                                            .FirstOrDefault(m => m.Prop_Date == elem.Date_Msg);

                                                        if (imageMessageElem != null)
                                                            imageMessageElem.Prop_ImageSource = t.Result;
                                                    });
                                                }
                                            })
                                    );
                                }
                                else
                                {
                                    // A single non-image file is added to the text as a one-item
                                    // numbered list.
                                    flag_attachments = true;
                                    listAttachmentsString = "\nПрикрепленные файлы:\n1. " + attachment.FileName;
                                }
                            }
                            else
                            {
                                // With two or more attachments, every file name is listed, images
                                // included, and no image is loaded.
                                flag_attachments = true;
                                listAttachmentsString = "\nПрикрепленные файлы:";
                                // Aggregate adds a numbered line for each file to the heading; for
                                // files a.txt and b.png the text gains "\n1. a.txt\n2. b.png"
                                // after the heading.
                                listAttachmentsString = elem.List_Attachments.Select((a, i) => $"\n{i + 1}. {a.FileName}")
                                                      .Aggregate(listAttachmentsString, (current, s) => current + s);
                            }
                        }

                        // Talks with a UserID are drawn on the recipient side, and all others on
                        // the sender side.
                        var messageElem = new Component_AiChat_Message()
                        {
                            Prop_Text = !flag_attachments ? elem.Message : elem.Message + listAttachmentsString,
                            Prop_Date = elem.Date_Msg,
                            Prop_Type = elem.UserID.HasValue ? EMessageType.RecipientMessage : EMessageType.SenderMessage,
                            Prop_ReloadVisibility = EVisibility.Hide,
                            Prop_AttachVisibility = flag_attachments ? EVisibility.Show : EVisibility.Hide,
                            Prop_ImageSource = flag_image ? null : null,

                            Message_Data = elem,
                        };

                        // Each bubble gets the same copy and click handlers that the other message
                        // builders attach.
                        messageElem.Ev_Copied += Message_Ev_Copied;
                        messageElem.PreviewMouseDown += Message_PreviewMouseDown;
                        StackPannel_ChatArea.Children.Add(messageElem);
                    }
                }
            }
        }

        //*********************************************************************
        // Процессы:
        //*********************************************************************
        private readonly Talks _bl_Talks;
        /// <summary>
        /// Creates the Talks client before InitializeComponent, so it already exists when XAML
        /// loading or the first events run.
        /// </summary>
        public Page_Support()
        {
            _bl_Talks = new Talks();
            InitializeComponent();
        }

        // Нажатие отправки сообщения
        private async void Button_AddMessage_Click(object sender, RoutedEventArgs e)
        {
            // A send needs either non-blank text or at least one attachment in the input control;
            // otherwise an error modal is shown.
            if (!string.IsNullOrWhiteSpace(Input_MessageText.Prop_Text) || Input_MessageText.Prop_AddAttachments.Count > 0)
            {
                // Offline sends stop here with Ev_Error, and the text and attachments stay in the
                // input.
                if (!AppConfigWPF.InetAviable)
                {
                    Ev_Error?.Invoke(sender, "Интернет недоступен в настоящий момент. Вход недоступен.");
                    return;
                }

                // The text and time are captured before any await, so later edits to the input do
                // not change what is sent or shown.
                var messageText = Input_MessageText.Prop_Text;
                var date = DateTime.Now;
                // The input shows its busy state while the server call runs, and both send paths
                // clear it.
                Input_MessageText.Prop_InProcess = true;

                // The branch is chosen by the input control's attachment count, but the
                // attachments actually sent are read from the list_Attachments field.
                if (Input_MessageText.Prop_AddAttachments.Count <= 0)
                {
                    // Text-only send, run as a blocking call on the thread pool.
                    var result = await Task.Run(() => { return _bl_Talks.AddMessage(messageText); });
                    // The text box is cleared even when the send fails, so the typed message is
                    // lost on failure.
                    Input_MessageText.Prop_Text = "";
                    Input_MessageText.Prop_InProcess = false;

                    // On failure no bubble is added and no message is shown.
                    if (result)
                    {
                        // Refreshes the shared talk list from the server on the UI thread, so
                        // later diagnostic reports include this message.
                        AppDatas_Api.List_Talks = _bl_Talks.GetList();
                        var message = new Component_AiChat_Message()
                        {
                            Prop_Text = messageText,
                            Prop_Date = date,
                            Prop_Type = EMessageType.SenderMessage,
                            Prop_ReloadVisibility = EVisibility.Hide
                        };
                        message.Ev_Copied += Message_Ev_Copied;
                        message.PreviewMouseDown += Message_PreviewMouseDown;

                        ReplacementBanner.Visibility = Visibility.Collapsed;
                        StackPannel_ChatArea.Children.Add(message);
                        await Task.Delay(20);
                        ScrollViewer_ChatScroll.ScrollToBottom();
                    }
                }
                else
                {
                    // Copies each pending attachment into the API model field by field; the
                    // content is already Base64.
                    var _list_Attachments = new List<Model_Talks_Attachment_v5>();
                    foreach (var elem in list_Attachments)
                    {
                        var attachment = new Model_Talks_Attachment_v5()
                        {
                            FileName = elem.FileName,
                            FileData = elem.FileContent,
                            Flag_IsImage = elem.Flag_IsImage
                        };
                        _list_Attachments.Add(attachment);
                    }

                    // The attachment send returns a bool, and only true adds a local bubble.
                    var result = await Task.Run(() => { return _bl_Talks.AddMessage_WithAttach(messageText, _list_Attachments); });
                    // The text is cleared on failure too, but the attachments are kept for another
                    // try.
                    Input_MessageText.Prop_Text = "";
                    Input_MessageText.Prop_InProcess = false;
                    // After a failed send with attachments, both attachment collections keep their
                    // files.
                    if (result)
                    {
                        // Builds a numbered file list for the bubble; for text "hi" and files
                        // a.png and b.txt the bubble reads "hi", a blank line, the heading, then
                        // "1. a.png" and "2. b.txt".
                        string filename = string.Empty;
                        filename += "\nПрикрепленные файлы:";
                        var i = 0;
                        foreach (var attach in list_Attachments)
                        {
                            i++;
                            filename += "\n" + i.ToString() + ". " + attach.FileName;
                        }

                        // The shared talk list is refreshed here as well, after a successful send
                        // with files.
                        AppDatas_Api.List_Talks = _bl_Talks.GetList();
                        var message = new Component_AiChat_Message()
                        {
                            Prop_Text = messageText + "\n" + filename,
                            Prop_Date = date,
                            Prop_Type = EMessageType.SenderMessage,
                            Prop_ReloadVisibility = EVisibility.Hide,
                            Prop_AttachVisibility = EVisibility.Show,
                        };
                        message.Ev_Copied += Message_Ev_Copied;
                        message.PreviewMouseDown += Message_PreviewMouseDown;

                        ReplacementBanner.Visibility = Visibility.Collapsed;
                        StackPannel_ChatArea.Children.Add(message);
                        await Task.Delay(20);
                        ScrollViewer_ChatScroll.ScrollToBottom();

                        // Both the control's collection and the field are given new empty lists so
                        // the next message starts with no attachments.
                        Input_MessageText.Prop_AddAttachments = new List<Model_Ai_Attachment>();
                        list_Attachments = new List<Model_Ai_Attachment>();
                    }
                }
            }
            else
            {
                // Shown when there is neither text nor an attachment; no server call is made.
                var pages_modal_NoMessage = new Pages_Modal_StandartModal()
                {
                    Prop_Title = "Ошибка отправки",
                    Prop_Content = "Перед отправкой введите сообщение",
                    Prop_ButtonText = "Закрыть",
                };
                pages_modal_NoMessage.Ev_Click += (s, args) =>
                {
                    _mainWindow.Dialog_Close();
                };
                _mainWindow.ModalDialog_Open(pages_modal_NoMessage, false);
            }
        }

        // Нажатие на кнопку клавиатуры в поле ввода сообщения
        private void Input_MessageText_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter sends the message; Shift+Enter is left alone so the input control handles it
            // as usual.
            if (e.Key == Key.Enter)
            {
                // Both Shift keys are checked because either one turns Enter into plain input.
                if (!Keyboard.IsKeyDown(Key.RightShift) && !Keyboard.IsKeyDown(Key.LeftShift))
                {
                    // Marks the key as handled before sending so the input control does not also
                    // process this Enter.
                    e.Handled = true;
                    // Calls the send button handler directly, so both ways of sending go through
                    // the same checks.
                    Button_AddMessage_Click(sender, e);
                }
            }
        }

        // При загрузке страницы и инициализации всех компонентов:
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Opens the page scrolled to the newest message.
            ScrollViewer_ChatScroll.ScrollToBottom();
        }

        // Нажатие на кнопку загрузки программы AnyDesk:
        private void Button_Download_Ev_ButtonClick(object sender, RoutedEventArgs e)
        {
            // UseShellExecute lets the shell open the web address with the default handler and not
            // as a program path.
            Process.Start(new ProcessStartInfo("https://anydesk.com/ru/downloads/windows")
            {
                UseShellExecute = true
            });
        }

        //*********************************************************************
        // Процессы
        //*********************************************************************
        // Нажатие на кнопку загрузки диагностических данных
        private async void Button_DiagnosticFile_Click(object sender, RoutedEventArgs e)
        {
            // Set only by the modal's cancel event; it is checked once, just before saving.
            var flag_canceled = false;
            var pages_modal_createchecklist = new Pages_Modal_CheckListModal();
            // Cancel closes the modal at once, but the gathering steps below keep running until
            // the end.
            pages_modal_createchecklist.Ev_Cancel += (a, b) =>
            {
                _mainWindow.Dialog_Close();
                flag_canceled = true;
            };
            // The progress modal is shown first, and its text is updated at each stage below.
            _mainWindow.ModalDialog_Open(pages_modal_createchecklist, false);

            // The report is a snapshot of global app state taken at click time; nothing is fetched
            // from the server here.
            var report = new CFull_Report();

            // Every stage sets the progress text, copies values, then waits 500 ms, so the whole
            // run takes about 6 × 500 ms = 3 s.
            pages_modal_createchecklist.Prop_Text = "Получение информации об авторизованном клиенте";
            report.ClientID = AppProps.ClientID;
            report.Client_Guid = AppProps.ClientGuid;
            // The delay gives each progress text time to be seen before the next stage replaces
            // it.
            await Task.Delay(500);

            pages_modal_createchecklist.Prop_Text = "Получение конфигурации";
            report.Version = AppConfigWPF.Version;
            report.DeviceID_ID = AppConfigWPF.DeviceID_ID;
            report.DeviceID = AppConfigWPF.DeviceID;
            report.IsLogined = AppConfigWPF.IsLogined;
            report.Status_FlagVpn = AppConfigWPF.Status_FlagVpn;
            report.Status_FlagAi = AppConfigWPF.Status_FlagAi;
            report.Status_DateLast_Subscriptions = AppConfigWPF.Status_DateLast_Subscriptions;
            report.Status_DateLast_Notifications = AppConfigWPF.Status_DateLast_Notifications;
            report.Status_DateLast_Chat = AppConfigWPF.Status_DateLast_Chat;
            report.Status_DateLast_Servers_Update = AppConfigWPF.Status_DateLast_Servers_Update;
            report.Status_DateLast_Devices_Update = AppConfigWPF.Status_DateLast_Devices_Update;
            report.InetAviable = AppConfigWPF.InetAviable;
            report.VlessEnabled = AppConfigWPF.VlessEnabled;
            report.ConnectedVpnServerID = AppConfigWPF.ConnectedVpnServerID;
            await Task.Delay(500);

            pages_modal_createchecklist.Prop_Text = "Получение данных с API клиента";
            report.ClientData = AppDatas_Api.ClientData;
            report.List_Devices = AppDatas_Api.List_Devices;
            report.List_SubscribeClient = AppDatas_Api.List_SubscribeClient;
            report.SubscribeClient = AppDatas_Api.SubscribeClient;
            report.SubscribeClient_MaxAllowedDevices = AppDatas_Api.SubscribeClient_MaxAllowedDevices;
            report.List_Notifications = AppDatas_Api.List_Notifications;
            report.List_Notifications_Unreaded = AppDatas_Api.List_Notifications_Unreaded;
            report.List_Talks = AppDatas_Api.List_Talks;
            report.TalksAI_MaxID = AppDatas_Api.TalksAI_MaxID;
            await Task.Delay(500);

            pages_modal_createchecklist.Prop_Text = "Получение данных о компьютере";
            report.Cpu_Name = AppDatas_Os.Cpu_Name;
            report.Cpu_Load = AppDatas_Os.Cpu_Load;
            report.Cpu_Temp = AppDatas_Os.Cpu_Temp;
            report.Ram_Size = AppDatas_Os.Ram_Size;
            report.Ram_Load = AppDatas_Os.Ram_Load;
            report.Disk_Load = AppDatas_Os.Disk_Load;
            report.Disks = AppDatas_Os.Disks;
            report.Video_Name = AppDatas_Os.Video_Name;
            report.Os_Name = AppDatas_Os.Os_Name;
            report.Os_Bit = AppDatas_Os.Os_Bit;
            report.List_Programms = AppDatas_Os.List_Programms;
            report.List_Programms_Rarely = AppDatas_Os.List_Programms_Rarely;
            report.List_Programm_Autoruns = AppDatas_Os.List_Programm_Autoruns;
            report.List_Programms_Services = AppDatas_Os.List_Programms_Services;
            report.List_Programms_Processes = AppDatas_Os.List_Programms_Processes;
            report.List_Programms_Processes_CurrentUser = AppDatas_Os.List_Programms_Processes_CurrentUser;
            report.NetInfo_Details = AppDatas_Os.NetInfo_Details;
            report.NetInfo_List_Processes = AppDatas_Os.NetInfo_List_Processes;
            report.NetInfo_List_Processes_Summs = AppDatas_Os.NetInfo_List_Processes_Summs;
            report.NetInfo_List_Wifi = AppDatas_Os.NetInfo_List_Wifi;
            await Task.Delay(500);

            pages_modal_createchecklist.Prop_Text = "Получение отладочных данных и данных диагностики";
            report.FlagArg_isStartup = AppVars.FlagArg_isStartup;
            report.FlagArg_isDebug = AppVars.FlagArg_isDebug;
            report.LastVpnServerID = AppVars.LastVpnServerID;
            report.Diagnostic_Params = AppVars.Diagnostic_Params;
            report.Diagnostic_Result = AppVars.Diagnostic_Result;
            report.Correction_Params = AppVars.Correction_Params;
            report.Correction_Report = AppVars.Correction_Report;
            report.List_LocalReports = AppVars.List_LocalReports;
            await Task.Delay(500);

            pages_modal_createchecklist.Prop_Text = "Формирование отчета";
            await Task.Delay(500);

            // Cancelling at any point before this check skips the save, while the gathering work
            // already done is discarded.
            if (!flag_canceled)
            {
                // Saves through the report builder on MainWindow and not through this page's
                // static builder.
                MainWindow.Data_Action_ReportBuilder.Save_Report_Full(report);
            }
            // Runs whether or not the user cancelled, so after a cancel Dialog_Close is called a
            // second time.
            _mainWindow.Dialog_Close();
        }

        // Нажатие на кнопку помощи
        private void Component_Common_TransparentButton_Ev_Button_Click(object sender, RoutedEventArgs e)
        {
            // Opens the FAQ dialog through the main window.
            _mainWindow.Dialod_FAQ_Open();
        }

        // Нажатие на кнопку прикрепления файла к сообщению
        private void Input_MessageText_Ev_Button_Attach(object sender, RoutedEventArgs e)
        {
            // Lets the user pick files, checks the count and total size, then stores the files
            // Base64-encoded as pending attachments, with images recompressed first.
            var dialog = new OpenFileDialog();

            // Any file type may be chosen, and several at once.
            dialog.Multiselect = true;
            dialog.Filter = "All files (*.*)|*.*";

            if (dialog.ShowDialog() == true)
            {
                // More than 5 files are refused as a whole, and the earlier pending attachments
                // stay as they were.
                if (dialog.FileNames.Length > 5)
                {
                    var pages_modal_NoMessage = new Pages_Modal_StandartModal()
                    {
                        Prop_Title = "Ошибка отправки",
                        Prop_Content = "Вы можете выбрать не более 5 файлов.",
                        Prop_ButtonText = "Закрыть",
                    };
                    pages_modal_NoMessage.Ev_Click += (p, o) =>
                    {
                        _mainWindow.Dialog_Close();
                    };
                    _mainWindow.ModalDialog_Open(pages_modal_NoMessage, false);
                    return;
                }
                else
                {
                    // The running total is checked after each file, so it stops at the first file
                    // that pushes the sum over AppConsts.Max_Sum_Limit_Attach. For example, with
                    // the 5 MB limit named in the message, three 2 MB files fail on the third,
                    // when the total reaches 6 MB.
                    long totalSize = 0;
                    foreach (var file in dialog.FileNames)
                    {
                        var info = new FileInfo(file);
                        totalSize += info.Length;
                        // The size limit checks the original file sizes on disk, before any
                        // recompression.
                        if (totalSize > AppConsts.Max_Sum_Limit_Attach) // 5 MB
                        {
                            var pages_modal_NoMessage = new Pages_Modal_StandartModal()
                            {
                                Prop_Title = "Ошибка отправки",
                                Prop_Content = "Файлы превышают суммарный максимальный размер 5 МБ.",
                                Prop_ButtonText = "Закрыть",
                            };
                            pages_modal_NoMessage.Ev_Click += (p, o) =>
                            {
                                _mainWindow.Dialog_Close();
                            };
                            _mainWindow.ModalDialog_Open(pages_modal_NoMessage, false);
                            return;
                        }
                    }

                    // Reaching this point means the count and size checks passed, so the earlier
                    // selection is replaced and not added to.
                    var filenames = dialog.FileNames;
                    list_Attachments = new List<Model_Ai_Attachment>();
                    foreach (var item in filenames)
                    {
                        // Each file is read fully into memory; an unreadable file raises an
                        // exception out of this handler.
                        var name = Path.GetFileName(item);
                        var content = File.ReadAllBytes(item);
                        // The extension is lowercased, so ".PNG" and ".png" both count as images.
                        var ext = Path.GetExtension(item).ToLower();
                        // An image is detected by its extension only, not by its content.
                        var imageExtensions = new[] { ".jpg", ".jpeg", ".png", ".gif", ".bmp" };
                        var isImage = imageExtensions.Contains(ext);
                        if (isImage)
                        {
                            // An image that cannot be decoded or compressed keeps its raw bytes,
                            // because the exception is swallowed and content is left as it was.
                            try
                            {
                                using (var ms = new MemoryStream(content))
                                {
                                    var bitmap = new BitmapImage();
                                    bitmap.BeginInit();
                                    // OnLoad makes the bitmap read the whole stream during
                                    // EndInit, so disposing the MemoryStream afterward is allowed.
                                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                                    bitmap.StreamSource = ms;
                                    bitmap.EndInit();
                                    // The compressed bytes replace the original content, which is
                                    // why the size check above used the file sizes on disk.
                                    content = H_ImageWorks.CompressImage(bitmap, 80);
                                }
                            }
                            catch
                            {

                            }
                        }

                        // Base64 is the form the send handler passes on as FileData.
                        var content64 = Convert.ToBase64String(content);

                        list_Attachments.Add(new Model_Ai_Attachment()
                        {
                            FileName = name,
                            FileContent = content64,
                            Flag_IsImage = isImage,
                        });
                    }
                }
            }

            // Also runs when the dialog is cancelled; then it passes the unchanged
            // list_Attachments to the input, so the earlier selection stays. Both the field and
            // the input control now point to the same list.
            Input_MessageText.Prop_AddAttachments = list_Attachments;
        }

        // Нажатие на кнопку отмены прикрепления файла к сообщению
        private void InputBlock_MessageText_Ev_Button_Attach_Clear(object sender, RoutedEventArgs e)
        {
            // Both collections are reset together so the send handler sees no attachments in
            // either.
            Input_MessageText.Prop_AddAttachments = new List<Model_Ai_Attachment>();
            list_Attachments = new List<Model_Ai_Attachment>();
        }

        // Если пользователь вставил скопированные вложения
        private void Input_MessageText_Ev_Button_Attach_CtrlV(object sender, RoutedEventArgs e)
        {
            // Takes the input control's own list after a paste, keeping the field in step so the
            // send path reads the pasted files.
            list_Attachments = Input_MessageText.Prop_AddAttachments;
        }

        //*********************************************************************
        // Действия:
        //*********************************************************************

        // Скрытие всех всплывашек
        public void Act_ShowAllPopups()
        {
            // Calls Act_HidePopup on every message bubble, whatever the method's name suggests.
            foreach (var element in StackPannel_ChatArea.Children)
            {
                if (element is Component_AiChat_Message component)
                {
                    component.Act_HidePopup();
                }
            }
        }
        /// <summary>
        /// Asks every message bubble to update its popup, which is needed after the content
        /// scrolls.
        /// </summary>
        public void Act_UpdateAllPopups()
        {
            foreach (var element in StackPannel_ChatArea.Children)
            {
                if (element is Component_AiChat_Message component)
                {
                    component.UpdatePopup();
                }
            }
        }

        // Если пользователь нажал лкм по одному из сообщений
        private void Message_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Runs in the tunnelling phase, so other popups close before the clicked bubble
            // handles the click itself.
            if (sender is Component_AiChat_Message currentMessage)
            {
                // Спрятать всплывашки у других элементов
                foreach (var element in StackPannel_ChatArea.Children)
                {
                    if (element is Component_AiChat_Message component)
                    {
                        // The clicked bubble is skipped so its own popup can stay open.
                        if (currentMessage != component)
                        {
                            component.Act_HidePopup();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Any scroll change hides all popups and then updates them.
        /// </summary>
        private void ScrollViewer_ChatScroll_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Hiding runs first, so updating works on popups that are already closed.
            Act_ShowAllPopups();
            Act_UpdateAllPopups();
        }

        /// <summary>
        /// Hides the copy banner at once; a pending Message_Ev_Copied delay will still collapse it
        /// again later.
        /// </summary>
        private void Component_AiChat_Copied_Ev_Close(object sender, RoutedEventArgs e)
        {
            Block_Copied.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Shows the copy banner for 5 seconds.
        /// </summary>
        private async void Message_Ev_Copied(object sender, RoutedEventArgs e)
        {
            Block_Copied.Visibility = Visibility.Visible;
            // Each copy starts its own delay, so a second copy within 5 s does not extend the
            // time, and the first delay hides the banner when it ends.
            await Task.Delay(5000);
            Block_Copied.Visibility = Visibility.Collapsed;
        }
    }
}
