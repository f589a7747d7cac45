/*
 * Runs a WPF AI chat view. The conversation is bound to an observable collection shown in a
 * ListView. User text goes to a streaming manager, or to a file-upload call when an image is
 * attached, and older history is paged in when the user scrolls near the top. The constructor
 * builds the streaming manager with this page and subscribes to its started, value-changed,
 * completed and error events. Each streamed chunk is appended to the last collection item, so an
 * empty assistant entry has to be added before streaming starts. Boolean flags gate the
 * scroll-driven loader so that one page request runs at a time and none runs while the AI is
 * writing. A separate path rebuilds a StackPanel of message controls from plain lists and resolves
 * image attachments through the business layer.
 */
using Microsoft.Extensions.Logging;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Markup;
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.App.Main.Components.Components_AiChat;
using EVRINO.Belsatix.App.Main.Helpers;
using EVRINO.Belsatix.App.Main.Models;
using EVRINO.Belsatix.App.Main.Pages.Modals;
using EVRINO.Belsatix.Busines;
using EVRINO.Belsatix.Busines.Api.v5.Models.Talks_AI;
using EVRINO.Belsatix.Busines.Api.v6.Models;
using EVRINO.Belsatix.Busines.Definitions;
namespace EVRINO.Belsatix.App.Main.Pages
{
    public partial class Page_AiChat : UserControl, IComponentConnector
    {
        /// <summary>
        /// Built in the constructor from this page and the same Talks_AI instance the page uses.
        /// Its four events drive the streaming flags and the text of the last chat entry.
        /// </summary>
        private H_AiStreamingManager _streamingManager;
        private readonly ILogger _log;

        private bool _isAiStreaming = false;
        private DateTime _lastStreamFinishedTime = DateTime.MinValue;
        /// <summary>
        /// One business-layer instance is shared by this page and the streaming manager. It handles
        /// sending, paging, files, model choice and deletes.
        /// </summary>
        private readonly Talks_AI _bl_Talks_AI;
        /// <summary>
        /// True from the stream-started event until the completed or error event. While it is true,
        /// the send handler refuses new input and its finally block leaves the wait flag alone.
        /// </summary>
        private bool _isStreamingInProgress = false;
        /// <summary>
        /// Stays null in this code. It is copied into the TopicID of entries that
        /// UpdateMessageInCollection creates.
        /// </summary>
        private int? _currentTopicId = null;
        /// <summary>
        /// Holds the ID returned by the server after a message with an attachment is sent.
        /// </summary>
        private int? _currentMessageId = null;
        /// <summary>
        /// Looked up on every read: first the window that contains this control, otherwise the
        /// first MainWindow among the application's windows. Yields null if neither is found.
        /// </summary>
        private MainWindow _mainWindow => Window.GetWindow(this) as MainWindow ?? Application.Current.Windows.OfType<MainWindow>().FirstOrDefault();
        /// <summary>
        /// Set by the Prop_Data setter. The scroll loader does not page until this is true.
        /// </summary>
        private bool flag_MessagesLoaded = false;
        /// <summary>
        /// Set in the Loaded handler. It is the second readiness gate for the scroll loader.
        /// </summary>
        private bool flag_PageLoaded = false;
        /// <summary>
        /// Reset to false after a send and by Act_CleanMessages. While it is true, the scroll
        /// loader skips paging.
        /// </summary>
        private bool flag_newMessagesisEmpty = false;
        /// <summary>
        /// True while a page of older messages is being fetched. Rapid ScrollChanged events
        /// therefore cannot start overlapping requests.
        /// </summary>
        private bool flag_LoadMessagesNow = false;
        /// <summary>
        /// Marks that the history has been fully loaded. Prop_AddMessages sets it when it receives
        /// an empty list, the same list instance again, or fewer than 20 items. While it is true,
        /// scrolling no longer pages.
        /// </summary>
        public bool flag_FullMessages = false;
        /// <summary>
        /// Cleared by Add_Talks_To_End. It is not read anywhere else in this code.
        /// </summary>
        public bool flag_NowSended { get; set; }
        /// <summary>
        /// Keeps the list instance last passed to Prop_AddMessages. It is compared by reference to
        /// detect the same list being passed again.
        /// </summary>
        public List<CTalk_AI> List_LastMessages = new List<CTalk_AI>();

        /// <summary>
        /// Counts the entries in the bound ListView collection, not the StackPanel controls.
        /// </summary>
        public int Prop_DataCount
        {
            get
            {
                return list_Observable_Data.Count;
            }
        }

        /// <summary>
        /// Scratch list rebuilt on every Prop_AddMessages assignment: the incoming items first,
        /// then the messages taken from the existing controls.
        /// </summary>
        private List<CTalk_AI> list_newMessages = new List<CTalk_AI>();

        /// <summary>
        /// Buffer reused by Prop_GetMessages and cleared on every read. A list returned earlier
        /// changes when the property is read again.
        /// </summary>
        private List<CTalk_AI> list_allMessages = new List<CTalk_AI>();
        /// <summary>
        /// Holds the image picked in the file dialog as base64 text. Each pick replaces the list
        /// instead of adding to it, and a send with an attachment resets it.
        /// </summary>
        private List<Model_Ai_Attachment> list_Attachments = new List<Model_Ai_Attachment>();
        /// <summary>
        /// ItemsSource of the chat ListView. It holds both server messages and local placeholder
        /// entries flagged Flag_IsTempered.
        /// </summary>
        private ObservableCollection<CTalk_AI> list_Observable_Data = new ObservableCollection<CTalk_AI>();

        /// <summary>
        /// Merges a list into the bound collection. Entries with blank text or text equal to "fail"
        /// are skipped, as are entries the collection already Contains (reference equality unless
        /// CTalk_AI overrides Equals). A null or empty list clears the collection and shows the
        /// replacement banner. Both cases then scroll to the bottom, mark messages as loaded, drop
        /// placeholder entries and clear the wait flag.
        /// </summary>
        public List<CTalk_AI> Prop_Data
        {
            set
            {
                ReplacementBanner_Loading.Visibility = Visibility.Hidden;
                if (value is not null && value.Count > 0)
                {
                    ReplacementBanner.Visibility = Visibility.Hidden;
                    foreach (var elem in value)
                    {
                        if (string.IsNullOrWhiteSpace(elem.Message))
                        {
                            continue;
                        }

                        if (elem.Message == "fail")
                        {
                            continue;
                        }

                        if (!list_Observable_Data.Contains(elem))
                            list_Observable_Data.Add(elem);
                    }

                    // The ItemsSource is set only when it differs, so repeated merges do not
                    // rebind the ListView.
                    if (ListView_ChatArea.ItemsSource != list_Observable_Data)
                    {
                        ListView_ChatArea.ItemsSource = list_Observable_Data;
                    }
                }
                else
                {
                    // A null or empty assignment also removes the local placeholder entries along
                    // with everything else.
                    list_Observable_Data.Clear();
                    ReplacementBanner.Visibility = Visibility.Visible;
                }

                ListItem_Scroll_ToBottom();

                flag_MessagesLoaded = true;

                // Placeholder entries added by a streaming send are removed after every
                // assignment, including ones that just merged new data. ToList materialises the
                // matches first, because removing items while enumerating the collection would
                // throw.
                var list_Remove = list_Observable_Data.Where(elem => elem.Flag_IsTempered).ToList();
                foreach (var elem in list_Remove)
                {
                    list_Observable_Data.Remove(elem);
                }

                ShowHide_WaitAnimation(false);
            }
        }

        /// <summary>
        /// Builds a snapshot from the message controls in StackPanel_ChatArea, not from the bound
        /// collection. It copies ID, text, date and an assistant flag derived from the message
        /// type, and leaves out blank texts and "fail".
        /// </summary>
        public List<CTalk_AI> Prop_GetMessages
        {
            get
            {
                list_allMessages.Clear();

                foreach (var child in StackPanel_ChatArea.Children)
                {
                    if (child is Component_AiChat_Message message)
                    {
                        var newElem = new CTalk_AI()
                        {
                            ID = message.Prop_ID,
                            Message = message.Prop_Text,
                            Date_Send = message.Prop_Date,
                            Flag_Assistant = message.Prop_Type == Models.Models_Enums.EMessageType.RecipientMessage
                        };

                        // The model is created before this check, and a model that fails the check
                        // is simply dropped.
                        if (string.IsNullOrWhiteSpace(message.Prop_Text))
                        {
                            continue;
                        }

                        if (message.Prop_Text == "fail")
                        {
                            continue;
                        }

                        list_allMessages.Add(newElem);
                    }
                }

                return list_allMessages;
            }
        }

        /// <summary>
        /// Rebuilds the StackPanel from the assigned batch plus the messages already shown. Image
        /// data is resolved for each entry and a control is created for each entry that has text. A
        /// short, empty or repeated batch ends paging and hides the load button.
        /// </summary>
        public List<CTalk_AI> Prop_AddMessages
        {
            set
            {
                if (value is not null && value.Count > 0)
                {
                    // This is a reference comparison. Passing the same list instance twice marks
                    // the end of history, while a new list with the same contents does not.
                    if (value == List_LastMessages)
                    {
                        flag_FullMessages = true;
                        Button_LoadNew.Visibility = Visibility.Hidden;
                        return;
                    }
                    List_LastMessages = value;

                    ReplacementBanner_Loading.Visibility = Visibility.Hidden;
                    ReplacementBanner.Visibility = Visibility.Hidden;

                    list_newMessages.Clear();

                    // The new batch goes in first and the existing controls are appended after it.
                    // After the panel is rebuilt, the new batch therefore sits above the messages
                    // that were already shown.
                    list_newMessages.AddRange(value);

                    // Сохраняем существующие элементы
                    foreach (var child in StackPanel_ChatArea.Children)
                    {
                        if (child is Component_AiChat_Message message)
                        {
                            // FileID and the image source are copied back from the existing
                            // control. Re-creating the control then reuses File_Data and skips the
                            // GetFile call.
                            var temp = new CTalk_AI()
                            {
                                ID = message.Prop_ID,
                                Message = message.Prop_Text,
                                Date_Send = message.Prop_Date,
                                Flag_Assistant = message.Prop_Type == Models.Models_Enums.EMessageType.RecipientMessage,
                                FileID = message.Prop_FileID,
                                File_Data = message.Prop_ImageSource
                            };

                            // Пропускаем пустые сообщения
                            if (string.IsNullOrWhiteSpace(message.Prop_Text))
                            {
                                continue;
                            }

                            if (message.Prop_Text == "fail")
                            {
                                continue;
                            }

                            list_newMessages.Add(temp);
                        }
                    }

                    // Очищаем контейнер
                    StackPanel_ChatArea.Children.Clear();

                    // Создаем новые элементы СИНХРОННО в UI потоке
                    foreach (var item in list_newMessages)
                    {
                        if (item is not null)
                        {
                            string FileName = string.Empty;

                            // Image source resolution: an existing File_Data is used as is.
                            // Otherwise, when FileID has a value, GetFile is called synchronously
                            // on the UI thread, and its FileDataBase is used only when the file
                            // name contains an image extension. Any other case leaves an empty
                            // source.
                            if (item.File_Data != null)
                            {
                                FileName = item.File_Data;
                            }
                            else
                            {
                                var fileData = new Model_Talks_AI_GetFile_v5();
                                if (item.FileID.HasValue)
                                {
                                    fileData = _bl_Talks_AI.GetFile(item.FileID);
                                }

                                if (fileData is not null)
                                {
                                    if (fileData.FileName is not null)
                                    {
                                        string File = fileData.FileName;

                                        // The match uses Contains, not EndsWith. "photo.png"
                                        // matches, and so does any name with ".png" anywhere in
                                        // it.
                                        if (File.Contains(".jpg") || File.Contains(".jpeg") || File.Contains(".png") || File.Contains(".gif") || File.Contains(".bmp"))
                                        {
                                            FileName = fileData.FileDataBase;
                                        }
                                    }
                                }
                            }

                            Component_AiChat_Message msg = new Component_AiChat_Message
                            {
                                Prop_ID = item.ID,
                                Prop_Text = item.Message,
                                Prop_Date = item.Date_Send,
                                Prop_Type = item.Flag_Assistant ? Models.Models_Enums.EMessageType.RecipientMessage : Models.Models_Enums.EMessageType.SenderMessage,
                                Prop_ReloadVisibility = Models.Models_Enums.EVisibility.Hide,
                                Prop_ImageSource = FileName,
                            };

                            // Handlers are attached before the blank and "fail" checks, so skipped
                            // controls are subscribed but never added to the panel.
                            msg.PreviewMouseDown += Message_PreviewMouseDown;
                            msg.Ev_Copied += Message_Ev_Copied;
                            msg.Ev_ShowedPopup += Message_Ev_ShowedPopup;

                            // Пропускаем пустые сообщения
                            if (string.IsNullOrWhiteSpace(msg.Prop_Text))
                            {
                                continue;
                            }

                            // Пропускаем сообщения с текстом "fail"
                            if (msg.Prop_Text == "fail")
                            {
                                continue;
                            }

                            StackPanel_ChatArea.Children.Add(msg);
                        }
                    }

                    // A batch of fewer than 20 items ends paging. For example, 12 items hides the
                    // load button, while exactly 20 leaves it visible.
                    if (value.Count < 20)
                    {
                        flag_FullMessages = true;
                        Button_LoadNew.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    // A null or empty batch also counts as the end of history.
                    flag_FullMessages = true;
                    Button_LoadNew.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// InitializeComponent runs first so the named controls exist. The business object is
        /// created before the manager because the manager receives it. Both current IDs start as
        /// null.
        /// </summary>
        public Page_AiChat()
        {
            InitializeComponent();
            _bl_Talks_AI = new Talks_AI();

            // Инициализируем менеджер стриминга
            _streamingManager = new H_AiStreamingManager(this, _bl_Talks_AI);

            // Подписываемся на события менеджера
            _streamingManager.OnStreamStarted += StreamingManager_OnStreamStarted;
            _streamingManager.OnStreamCompleted += StreamingManager_OnStreamCompleted;
            _streamingManager.OnStreamValueChanged += _streamingManager_OnStreamValueChanged;
            _streamingManager.OnStreamError += StreamingManager_OnStreamError;

            _currentMessageId = null;
            _currentTopicId = null;
        }

        /// <summary>
        /// Appends each streamed chunk to the last entry in the bound collection. This relies on
        /// the empty assistant entry added by the send handler being last, and Last() throws on an
        /// empty collection.
        /// </summary>
        private void _streamingManager_OnStreamValueChanged(object? sender, string e)
        {
            ShowHide_WaitAnimation(false);
            list_Observable_Data.Last().Message += e;
        }

        // Обработчики событий стриминга
        private void StreamingManager_OnStreamStarted(object? sender, EventArgs e)
        {
            ShowHide_WaitAnimation(true);
            _isStreamingInProgress = true;
            _flag_AiWriting = true;

            // Блокируем кнопки
            Dispatcher.Invoke(() =>
            {
                Button_LoadNew.IsEnabled = false;
                InputBlock_MessageText.Prop_InProcess = true;
                ShowHide_WaitAnimation(true);
            });
        }

        /// <summary>
        /// Clears both streaming flags before switching to the UI thread. Setting _flag_AiWriting
        /// to false has the same effect as ShowHide_WaitAnimation(false). The button and input are
        /// then re-enabled, and the response length is logged when it is not empty.
        /// </summary>
        private async void StreamingManager_OnStreamCompleted(object? sender, string fullResponse)
        {
            _isStreamingInProgress = false;
            _flag_AiWriting = false;

            await Dispatcher.InvokeAsync(() =>
            {
                Button_LoadNew.IsEnabled = true;
                InputBlock_MessageText.Prop_InProcess = false;

                if (!string.IsNullOrEmpty(fullResponse))
                {
                    _log?.LogInformation($"Стриминг завершен. Получено {fullResponse.Length} символов");
                }
            });
        }

        /// <summary>
        /// Resets the same state as completion and logs the exception message on the UI thread.
        /// </summary>
        private void StreamingManager_OnStreamError(object? sender, Exception ex)
        {
            _isStreamingInProgress = false;
            _flag_AiWriting = false;

            Dispatcher.Invoke(() =>
            {
                Button_LoadNew.IsEnabled = true;
                InputBlock_MessageText.Prop_InProcess = false;
                ShowHide_WaitAnimation(false);

                _log?.LogError($"Ошибка стриминга: {ex.Message}");
            });
        }

        /// <summary>
        /// Merges the list through Prop_Data first. That also clears the collection and shows the
        /// banner when the list is null or empty. For a non-empty list, one empty-text control per
        /// element is then appended to the StackPanel, with a scroll after each one.
        /// </summary>
        public async void Add_Talks_To_End(List<CTalk_AI> List_NewMessages)
        {
            if (flag_NowSended)
            {
                flag_NowSended = false;
            }
            ShowHide_WaitAnimation(false);
            Prop_Data = List_NewMessages;
            if (List_NewMessages == null || List_NewMessages.Count == 0)
            {
                _isAiStreaming = false;
                return;
            }

            foreach (var elem in List_NewMessages)
            {
                Component_AiChat_Message messageWriting = new Component_AiChat_Message
                {
                    Prop_ID = elem.ID,
                    Prop_Type = elem.Flag_Assistant ? Models.Models_Enums.EMessageType.RecipientMessage : Models.Models_Enums.EMessageType.SenderMessage,
                    Prop_Text = ""
                };
                StackPanel_ChatArea.Children.Add(messageWriting);

                ListItem_Scroll_ToBottom();
            }

            _isAiStreaming = false;
        }

        /// <summary>
        /// The direction comes from the header button's state. The panel's Width is animated from
        /// its current ActualWidth to 0 or to 424 over 0.7 s. Visibility changes only when the
        /// animation completes, so a hidden panel grows while still hidden.
        /// </summary>
        private void Button_ShowHideInfo_Click(object sender, RoutedEventArgs e)
        {
            if (BlockHeader_Header.Prop_HideShowButton_State == Models.Models_Enums.EVisibility.Hide)
            {
                // Скрываем Grid с анимацией уменьшения ширины
                var hideAnimation = new DoubleAnimation
                {
                    From = Grid_InformationBlock.ActualWidth,
                    To = 0,
                    Duration = TimeSpan.FromSeconds(0.7),
                    EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut }
                };

                // An animation started with BeginAnimation holds its end value by default, so
                // later local Width assignments are overridden until the animation is removed.
                Grid_InformationBlock.BeginAnimation(FrameworkElement.WidthProperty, hideAnimation);

                hideAnimation.Completed += (s, args) =>
                {
                    Grid_InformationBlock.Visibility = Visibility.Hidden;
                };
            }
            else
            {
                // Показываем Grid с анимацией увеличения ширины
                var showAnimation = new DoubleAnimation
                {
                    From = Grid_InformationBlock.ActualWidth,
                    To = 424,
                    Duration = TimeSpan.FromSeconds(0.7),
                    EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut }
                };

                Grid_InformationBlock.BeginAnimation(FrameworkElement.WidthProperty, showAnimation);

                showAnimation.Completed += (s, args) =>
                {
                    Grid_InformationBlock.Visibility = Visibility.Visible;
                };
            }
        }
    /// <summary>
    /// Runs only when there is text or an attachment and no stream is in progress; otherwise one of
    /// two explanatory modals is shown. When offline it shows a modal and stops. An attachment goes
    /// through a blocking upload call run on the pool; plain text goes to the streaming manager as
    /// a fire-and-forget task. The finally block then resets the input and the loader flags.
    /// </summary>
    private async void Button_SendMessage_Click(object sender, RoutedEventArgs e)
    {
        var hasMessage = !string.IsNullOrWhiteSpace(InputBlock_MessageText.Prop_Text);
        var hasAttachments = InputBlock_MessageText.Prop_AddAttachments.Count > 0;

        if ((hasMessage || hasAttachments) && !_isStreamingInProgress)
        {
            if (!AppConfigWPF.InetAviable)
            {
                var Val_Modal = new Pages_Modal_StandartModal()
                {
                    Prop_Title = "Интернет недоступен в настоящий момент.",
                    Prop_Content = "Отправка сообщения невозможна.",
                    Prop_ButtonText = "Закрыть",
                };
                Val_Modal.Ev_Click += (sender, ev) => _mainWindow.Dialog_Close();
                _mainWindow.ModalDialog_Open(Val_Modal);
                return;
            }

            // The text and time are captured before any await, so clearing the input box later
            // does not affect what is sent.
            string messageText = InputBlock_MessageText.Prop_Text;
            DateTime date = DateTime.Now;

            InputBlock_MessageText.Prop_InProcess = true;

            try
            {
                // The check uses the input control's list while the loop reads list_Attachments.
                // The attach handler assigns the same list to both.
                if (InputBlock_MessageText.Prop_AddAttachments.Count > 0)
                {
                    // ⭐ Логика для вложений (изображений/файлов) — без стриминга

                    var fileAttachment = new Model_Talks_AI_Attachment_v5();
                    string? FileName = string.Empty;

                    // Предполагаем, что вложения уже загружены и содержат пути/имена
                    foreach (var elem in list_Attachments)
                    {
                        var data = new Model_Talks_AI_Attachment_v5()
                        {
                            FileContent = elem.FileContent,
                            FileName = elem.FileName
                        };

                        FileName = elem.FileContent;
                        fileAttachment = data;
                    }

                    // Отправляем сообщение с файлом (синхронный вызов в фоне)
                    var messageID = await Task.Run(() => _bl_Talks_AI.AddMessage_WithFile(messageText, fileAttachment, FileName));

                    // The input and attachments are cleared whether or not the server returned an
                    // ID.
                    InputBlock_MessageText.Prop_Text = "";
                    InputBlock_MessageText.Prop_InProcess = false;
                    InputBlock_MessageText.Prop_AddAttachments = new List<Model_Ai_Attachment>();
                    list_Attachments = new List<Model_Ai_Attachment>();

                    if (messageID != null)
                    {
                        _currentMessageId = messageID.Value;

                        var message = new Component_AiChat_Message
                        {
                            Prop_ID = messageID.Value,
                            Prop_Text = messageText,
                            Prop_Date = date,
                            Prop_Type = Models.Models_Enums.EMessageType.SenderMessage,
                            Prop_ReloadVisibility = Models.Models_Enums.EVisibility.Hide,
                            Prop_ImageSource = FileName,
                            Prop_IsAnimatedText = false,
                        };

                        message.Ev_Copied += Message_Ev_Copied;
                        message.PreviewMouseDown += Message_PreviewMouseDown;
                        message.Ev_ShowedPopup += Message_Ev_ShowedPopup;

                        ReplacementBanner.Visibility = Visibility.Hidden;
                        StackPanel_ChatArea.Children.Add(message);
                        ListItem_Scroll_ToBottom();

                        // The returned ID is stored as the latest known message ID. The wait flag
                        // is set and the shared Talks_AI timer is started once.
                        AppDatas_Api.TalksAI_MaxID = messageID.Value;

                        ShowHide_WaitAnimation(true);
                        MainWindow.Data_Timer_Talks_AI.Start_Once();
                    }
                    else
                    {
                        // A null ID shows an error modal and clears the wait flag. No message
                        // control is added.
                        var warnModal = new Pages_Modal_StandartModal()
                        {
                            Prop_Title = "Ошибка отправки сообщения AI-ассистенту с вложением",
                            Prop_Content = "Попробуйте позже или обратитесь в поддержку.",
                            Prop_ButtonText = "Закрыть"
                        };
                        warnModal.Ev_Click += (sender, ev) => _mainWindow.Dialog_Close();
                        _mainWindow.ModalDialog_Open(warnModal);

                        ShowHide_WaitAnimation(false);
                    }
                }
                else
                {
                    // ⭐ СТРИМИНГ - основная логика!

                    // Добавляем пользовательское сообщение в UI
                    CTalk_AI message_Model = new CTalk_AI()
                    {
                        Date_Send = date,
                        Message = messageText,
                        Flag_Assistant = false,
                        Flag_IsTempered = true,
                        Flag_IsNoApi = true,
                    };

                    // Добавляем пустое сообщение AI в UI - ТОЛЬКО если сообщение не пустое
                    CTalk_AI message_ModelAI = new CTalk_AI()
                    {
                        Date_Send = date,
                        Message = string.Empty,
                        Flag_Assistant = true,
                        Flag_IsTempered = true,
                        Flag_IsNoApi = true,
                    };

                    // This branch has no attachments, so the send guard already ensures the text
                    // is not blank. In practice the check only excludes the text "fail".
                    if (!string.IsNullOrWhiteSpace(messageText) && messageText != "fail")
                    {
                        list_Observable_Data.Add(message_Model);
                        list_Observable_Data.Add(message_ModelAI);
                        ListItem_Scroll_ToBottom();
                    }

                    ReplacementBanner.Visibility = Visibility.Hidden;
                    ShowHide_WaitAnimation(true);

                    // Запускаем стриминг
                    _ = Task.Run(async () =>
                    {
                        try
                        {
                            await _streamingManager.StartStreamingAsync(messageText, null);
                        }
                        catch (Exception ex)
                        {
                            _log?.LogError($"Ошибка в стриминге: {ex.Message}");

                            // Показываем ошибку в UI
                            await Dispatcher.InvokeAsync(() =>
                            {
                                ShowHide_WaitAnimation(false);

                                var errorModal = new Pages_Modal_StandartModal()
                                {
                                    Prop_Title = "Ошибка стриминга",
                                    Prop_Content = $"Произошла ошибка: {ex.Message}",
                                    Prop_ButtonText = "Закрыть"
                                };
                                errorModal.Ev_Click += (sender, ev) => _mainWindow.Dialog_Close();
                                _mainWindow.ModalDialog_Open(errorModal);
                            });
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                // Catches failures from the attachment branch and from the setup before streaming.
                // It shows a modal and unlocks the input.
                _log?.LogError($"Ошибка при отправке сообщения: {ex.Message}");

                var errorModal = new Pages_Modal_StandartModal()
                {
                    Prop_Title = "Критическая ошибка",
                    Prop_Content = $"Произошла ошибка при отправке: {ex.Message}",
                    Prop_ButtonText = "Закрыть"
                };
                errorModal.Ev_Click += (sender, ev) => _mainWindow.Dialog_Close();
                _mainWindow.ModalDialog_Open(errorModal);

                ShowHide_WaitAnimation(false);
                InputBlock_MessageText.Prop_InProcess = false;
            }
            finally
            {
                // The finally block runs as soon as the streaming task is queued, often before the
                // started event. At that point the wait flag and input lock are reset, and the
                // started handler sets them again.
                if (!_isStreamingInProgress)
                {
                    ShowHide_WaitAnimation(false);
                }

                InputBlock_MessageText.Prop_Text = string.Empty;
                InputBlock_MessageText.Prop_InProcess = false;
                // Resetting the loader flags lets scroll paging resume once the streaming flag
                // clears.
                flag_LoadMessagesNow = false;
                flag_newMessagesisEmpty = false;
            }
        }
        else if (_isStreamingInProgress)
        {
            var Val_Modal = new Pages_Modal_StandartModal()
            {
                Prop_Title = "Подождите",
                Prop_Content = "AI ассистент еще печатает ответ. Дождитесь завершения.",
                Prop_ButtonText = "Закрыть",
            };
            Val_Modal.Ev_Click += (sender, ev) => _mainWindow.Dialog_Close();
            _mainWindow.ModalDialog_Open(Val_Modal);
        }
        else
        {
            var Val_Modal = new Pages_Modal_StandartModal()
            {
                Prop_Title = "Ошибка отправки",
                Prop_Content = "Перед отправкой введите сообщение или добавьте вложение",
                Prop_ButtonText = "Закрыть",
            };
            Val_Modal.Ev_Click += (sender, ev) => _mainWindow.Dialog_Close();
            _mainWindow.ModalDialog_Open(Val_Modal);
        }
    }

        /// <summary>
        /// Scrolls to the bottom, opens the page-loaded gate for paging, and fills the header's
        /// model name through two synchronous business calls.
        /// </summary>
        private async void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            ListItem_Scroll_ToBottom();
            flag_PageLoaded = true;
            SetNameGPTModel();
        }

        /// <summary>
        /// Uses the first ScrollViewer found depth-first inside the ListView. If none exists yet,
        /// for example before the template is applied, the index access throws and the empty catch
        /// ignores it.
        /// </summary>
        public void ListItem_Scroll_ToBottom()
        {
            var scrollViewers = FindVisualChildren<ScrollViewer>(this.ListView_ChatArea);
            try
            {
                scrollViewers[0].ScrollToBottom();
                scrollViewers[0].UpdateLayout();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Enter is routed to the send handler with the key event as its RoutedEventArgs. Marking
        /// the event handled stops further processing of the key.
        /// </summary>
        private void Input_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                Button_SendMessage_Click(sender, e);
                e.Handled = true;
            }
        }

        /// <summary>
        /// True while an AI reply is pending. LoadNew_Button_Click refuses to page while it is set.
        /// </summary>
        private bool _flag_AiWriting = false;

        /// <summary>
        /// Only sets or clears _flag_AiWriting; no visual element changes here. As a result, any
        /// Prop_Data assignment or stream end unblocks paging.
        /// </summary>
        public void ShowHide_WaitAnimation(bool Show)
        {
            if (Show)
            {
                _flag_AiWriting = true;
                return;
            }
            _flag_AiWriting = false;
        }

        // Универсальный метод для поиска дочерних элементов
        private List<T> FindVisualChildren<T>(DependencyObject parent) where T : DependencyObject
        {
            var children = new List<T>();
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child != null)
                {
                    if (child is T typedChild)
                    {
                        children.Add(typedChild);
                    }
                    children.AddRange(FindVisualChildren<T>(child));
                }
            }

            return children;
        }

        /// <summary>
        /// Near the top of the list, with the banner hidden and history not yet full, this triggers
        /// the next page load. With 39 or more entries the threshold is an offset under 500,
        /// otherwise under 200; for example, 45 entries at offset 450 loads a page, while 30
        /// entries at offset 450 hides the button. Every scroll then hides all popups and updates
        /// their positions.
        /// </summary>
        private void ScrollViewer_ChatScroll_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var scrollViewers = FindVisualChildren<ScrollViewer>(this.ListView_ChatArea);
            try
            {
                scrollViewers[0].UpdateLayout();

                if (ReplacementBanner.Visibility == Visibility.Hidden && !flag_FullMessages)
                {
                    scrollViewers[0].UpdateLayout();

                    // && binds tighter than ||, so each count test pairs with its own offset test.
                    if ((list_Observable_Data.Count >= 39 && scrollViewers[0].VerticalOffset < 500) ||
                        list_Observable_Data.Count < 39 && scrollViewers[0].VerticalOffset < 200)
                    {
                        // Returns while a page is loading, while the empty-result flag is set, or
                        // before both the page and the messages are ready.
                        if (flag_LoadMessagesNow || list_Observable_Data is null || ListView_ChatArea.ItemsSource is null || flag_newMessagesisEmpty || !flag_PageLoaded || !flag_MessagesLoaded)
                        {
                            return; // УЖЕ ЗАГРУЖАЕТСЯ - выходим
                        }

                        LoadNew_Button_Click(this, e);
                    }
                    else
                    {
                        Button_LoadNew.Visibility = Visibility.Hidden;
                    }
                }
            }
            catch
            {
                // Ignore
            }

            Act_ShowAllPopups();
            Act_UpdateAllPopups();
        }

        /// <summary>
        /// Fetches the messages older than the smallest ID shown and prepends them while keeping
        /// the visible content in place. It refuses while the AI is writing. Every exit path resets
        /// flag_LoadMessagesNow.
        /// </summary>
        private async void LoadNew_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                // ⭐ КРИТИЧНО: Блокируем новые вызовы, если уже идёт стриминг
                if (_flag_AiWriting)
                {
                    flag_LoadMessagesNow = false;
                    return; // Не загружаем во время стриминга
                }

                Button_LoadNew.IsEnabled = false;

                // The smallest ID in the collection, or 0 when the collection is empty, is passed
                // to the fetch as the lower bound.
                var minId = list_Observable_Data?.Select(p => p.ID).DefaultIfEmpty(0).Min();

                flag_LoadMessagesNow = true;

                // Загружаем новые сообщения В ФОНЕ
                var newMessages = await _bl_Talks_AI.GetPrevousAsync(minId).ConfigureAwait(false);

                if (newMessages.Count == 0)
                {
                    flag_LoadMessagesNow = false;
                    return;
                }

                // Обновляем UI в Dispatcher
                await Dispatcher.InvokeAsync(async () =>
                {
                    var scrollViewers = FindVisualChildren<ScrollViewer>(this.ListView_ChatArea);

                    try
                    {
                        scrollViewers[0].UpdateLayout();

                        // The extent height is recorded before inserting so the growth can be
                        // measured. Items are sorted by descending ID and each is inserted at
                        // index 0, so IDs 5, 7, 6 become 7, 6, 5 and end up shown as 5, 6, 7 from
                        // the top.
                        var extentHeight = scrollViewers[0].ExtentHeight;

                        newMessages = newMessages.OrderByDescending(p => p.ID).ToList();

                        // ⭐ ОДНОЙ ОПЕРАЦИЕЙ: добавляем все новые сообщения в ОБЩИЙ список_Данных
                        await Task.Run(() =>
                        {
                            // The pool task only copies the list and then runs the insertion
                            // synchronously on the UI thread through
                            // Application.Current.Dispatcher.
                            var itemsToAdd = newMessages.ToList();

                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                foreach (var item in itemsToAdd)
                                {
                                    if (string.IsNullOrWhiteSpace(item.Message))
                                    {
                                        continue;
                                    }

                                    if (item.Message == "fail")
                                    {
                                        continue;
                                    }

                                    list_Observable_Data?.Insert(0, item);
                                }
                            });
                        });

                        scrollViewers[0].UpdateLayout();

                        var extentHeightNew = scrollViewers[0].ExtentHeight;

                        // Keeps the view anchored after content is added above it. When the extent
                        // grows by more than 500, the offset is set to the growth (old 3000, new
                        // 4200 gives 1200). Otherwise it is set to 501, which is above the 500
                        // threshold the scroll handler uses for 39 or more entries.
                        if (extentHeightNew - extentHeight > 500)
                        {
                            scrollViewers[0].ScrollToVerticalOffset(extentHeightNew - extentHeight);

                            flag_LoadMessagesNow = false;
                        }
                        else
                        {
                            scrollViewers[0].ScrollToVerticalOffset(501);

                            flag_LoadMessagesNow = false;
                        }

                    }
                    catch
                    {
                        flag_LoadMessagesNow = false;
                        return;
                    }

                    flag_LoadMessagesNow = false;
                });
            }
            catch (Exception)
            {
                flag_LoadMessagesNow = false;
            }
        }

        /// <summary>
        /// Lets the user pick one image, reads the whole file into memory and stores it as base64
        /// with its file name. Cancelling keeps the previous list_Attachments, which is still
        /// reassigned to the input block.
        /// </summary>
        private void InputBlock_MessageText_Ev_Button_Attach(object sender, RoutedEventArgs e)
        {
            var openFileDialog = new Microsoft.Win32.OpenFileDialog
            {
                Multiselect = false,
                Filter = "Images (*.jpg;*.jpeg;*.png;*.gif;*.bmp)|*.jpg;*.jpeg;*.png;*.gif;*.bmp"
            };

            if (openFileDialog.ShowDialog() == true)
            {
                string[] SelectedFiles = openFileDialog.FileNames;
                list_Attachments = new List<Model_Ai_Attachment>();

                foreach (string File in SelectedFiles)
                {
                    string fileName = System.IO.Path.GetFileName(File);

                    // Читаем файл и конвертируем в Base64
                    byte[] fileBytes = System.IO.File.ReadAllBytes(File);
                    string base64Content = Convert.ToBase64String(fileBytes);

                    // Сохраняем Base64 в коллекцию
                    list_Attachments.Add(new Model_Ai_Attachment
                    {
                        FileName = fileName,
                        FileContent = base64Content
                    });
                }
            }

            InputBlock_MessageText.Prop_AddAttachments = list_Attachments;
        }

        /// <summary>
        /// Both references are replaced with new empty lists, so the input block and the send loop
        /// agree on having no attachments.
        /// </summary>
        private void InputBlock_MessageText_Ev_Button_Attach_Clear(object sender, RoutedEventArgs e)
        {
            InputBlock_MessageText.Prop_AddAttachments = new List<Model_Ai_Attachment>();
            list_Attachments = new List<Model_Ai_Attachment>();
        }

        /// <summary>
        /// Calls Act_HidePopup on every message control found inside the ListView's visual tree.
        /// </summary>
        public void Act_ShowAllPopups()
        {
            var scrollViewers = FindVisualChildren<Component_AiChat_Message>(this.ListView_ChatArea);
            foreach (var scrollViewer in scrollViewers)
            {
                scrollViewer.Act_HidePopup();
            }
        }

        /// <summary>
        /// Calls UpdatePopup on every message control inside the ListView, after scrolling has
        /// moved them.
        /// </summary>
        public void Act_UpdateAllPopups()
        {
            var scrollViewers = FindVisualChildren<Component_AiChat_Message>(this.ListView_ChatArea);
            foreach (var scrollViewer in scrollViewers)
            {
                scrollViewer.UpdatePopup();
            }
        }

        /// <summary>
        /// The preview event tunnels, so this runs before the clicked message handles the press. It
        /// hides the popups of all other messages in the StackPanel.
        /// </summary>
        public void Message_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var temp = sender as Component_AiChat_Message;
            if (temp is not null)
            {
                foreach (var child in StackPanel_ChatArea.Children)
                {
                    if (child is Component_AiChat_Message message)
                    {
                        if (temp != message)
                        {
                            message.Act_HidePopup();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hooks the events of a message made by the ListView template. Loaded comes again when an
        /// item is re-attached, so each handler is removed before it is added.
        /// </summary>
        private void Message_Loaded(object sender, RoutedEventArgs e)
        {
            // The template's Grid must hold the message control as its first child; any other
            // layout makes this cast throw.
            var message = (Component_AiChat_Message)((Grid)sender).Children[0];
            message.Ev_Delete -= Component_AiChat_Message_Ev_Delete;
            message.Ev_Delete += Component_AiChat_Message_Ev_Delete;
            message.Ev_Copied -= Message_Ev_Copied;
            message.Ev_Copied += Message_Ev_Copied;
        }

        /// <summary>
        /// Hides the "copied" notice when its close button raises the event.
        /// </summary>
        private void Component_AiChat_Copied_Ev_Close(object sender, RoutedEventArgs e)
        {
            Block_Copied.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Shows the notice and hides it after AppConsts.Block_Copied_Timeout. When copies overlap,
        /// the earlier delay can hide a notice shown by a later copy.
        /// </summary>
        public async void Message_Ev_Copied(object sender, RoutedEventArgs e)
        {
            Block_Copied.Visibility = Visibility.Visible;

            await Task.Delay(AppConsts.Block_Copied_Timeout);

            Block_Copied.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Resets the loader flags, waits AppConsts.AiChat_ReloadDelay, and then removes entries
        /// from index 0, where paging puts the oldest ones. It stops when the count is at or below
        /// AppConsts.AiChat_MaxReloadMessages; for example, 55 entries with a limit of 40 drops the
        /// 15 oldest.
        /// </summary>
        public async void Act_CleanMessages()
        {
            flag_newMessagesisEmpty = false;
            flag_LoadMessagesNow = false;
            await Task.Delay(AppConsts.AiChat_ReloadDelay);

            while (list_Observable_Data.Count() > AppConsts.AiChat_MaxReloadMessages)
            {
                list_Observable_Data.RemoveAt(0);
            }
        }

        /// <summary>
        /// Hides the popups of every StackPanel message except the sender, so only one popup stays
        /// open.
        /// </summary>
        public void Message_Ev_ShowedPopup(object sender, RoutedEventArgs e)
        {
            foreach (var child in StackPanel_ChatArea.Children)
            {
                if (child is Component_AiChat_Message message)
                {
                    if (child != sender)
                    {
                        message.Act_HidePopup();
                    }
                }
            }
        }

        /// <summary>
        /// Text that is null or empty is ignored. A matching ID has its text, assistant flag and
        /// date updated; otherwise a new assistant entry with the current topic is appended.
        /// Reassigning Prop_Data afterwards removes placeholder entries, scrolls to the bottom and
        /// clears the wait flag.
        /// </summary>
        public void UpdateMessageInCollection(int messageId, string newText)
        {
            try
            {
                if (string.IsNullOrEmpty(newText))
                    return;

                // Пробуем найти сообщение в ObservableCollection
                var existingMessage = list_Observable_Data.FirstOrDefault(m => m.ID == messageId);

                if (existingMessage != null)
                {
                    // Обновляем существующее
                    existingMessage.Message = newText;
                    existingMessage.Flag_Assistant = true;
                    existingMessage.Date_Send = DateTime.Now;
                }
                else
                {
                    // Если нет - создаем новое
                    var newMessage = new CTalk_AI
                    {
                        ID = messageId,
                        Message = newText,
                        Date_Send = DateTime.Now,
                        Flag_Assistant = true,
                        Flag_IsStimulation = false,
                        Flag_Fail = false,
                        TopicID = _currentTopicId
                    };

                    list_Observable_Data.Add(newMessage);
                }

                Prop_Data = list_Observable_Data.ToList();
            }
            catch (Exception ex)
            {
                _log?.LogError($"Ошибка обновления сообщения в коллекции: {ex.Message}");
            }
        }

        /// <summary>
        /// Loads the model list synchronously and shows an error modal when it is null. Otherwise
        /// the list is mapped into the picker's model type. On Ok, an int sender is sent to
        /// Edit_AiModel with its result discarded, the header is refreshed and the dialog is
        /// closed.
        /// </summary>
        private void BlockHeader_Header_Ev_ButtonAI_Click(object sender, RoutedEventArgs e)
        {
            var Data = _bl_Talks_AI.GetListAiModel();

            if (Data is null)
            {
                var Val_Modal = new Pages_Modal_StandartModal()
                {
                    Prop_Title = "Произошла ошибка при загрузке данных.",
                    Prop_Content = "Пожалуйста, попробуйте позже.",
                    Prop_ButtonText = "Закрыть",
                };
                Val_Modal.Ev_Click += (sender, ev) => _mainWindow.Dialog_Close();
                _mainWindow.ModalDialog_Open(Val_Modal);
                return;
            }

            var list_AiModelsTemp = new List<Model_AiModels>();

            foreach (var elem in Data)
            {
                var data = new Model_AiModels()
                {
                    ID = elem.AiModelID,
                    Company = elem.Company,
                    AiModelName = elem.AiModelName,
                    Description_RU = elem.Description_RU,
                    Description_EN = elem.Description_EN,
                    Flag_Image_Read = elem.Flag_Image_Read,
                    Flag_File_Read = elem.Flag_File_Read,
                    Flag_Image_Create = elem.Flag_Image_Create
                };

                list_AiModelsTemp.Add(data);
            }
            var Val_ModalAiModel = new Modals.Page_Modal_AiModel
            {
                Prop_Data = list_AiModelsTemp
            };

            Val_ModalAiModel.Ev_Cancel += (sender, ev) => _mainWindow.Dialog_Close();
            Val_ModalAiModel.Ev_Ok += (sender, ev) =>
            {
                if (sender is int data)
                {
                    _ = _bl_Talks_AI.Edit_AiModel(data);
                }

                SetNameGPTModel();
                _mainWindow.Dialog_Close();
            };

            _mainWindow.ModalDialog_Open(Val_ModalAiModel);
        }

        /// <summary>
        /// Leaves the header unchanged when the current model is null. When it is 0, the header
        /// shows the "not selected" text. For any other ID, the matching entry's company becomes
        /// the main text and its model name the subtext, with fallbacks when no entry matches.
        /// </summary>
        public void SetNameGPTModel()
        {
            var temp = _bl_Talks_AI.GetListAiModel();
            var current_Data = _bl_Talks_AI.GetCurrentAiModel();

            if (current_Data is null)
            {
                return;
            }
            else if (current_Data == 0)
            {
                BlockHeader_Header.Prop_AiModel_Text = "Не выбрано";
                BlockHeader_Header.Prop_AiModel_SubText = "";
            }
            else
            {
                BlockHeader_Header.Prop_AiModel_Text = (temp?.Where(p => p.AiModelID == current_Data.Value).ToList().FirstOrDefault()?.Company) ?? "Не выбрано";
                BlockHeader_Header.Prop_AiModel_SubText = (temp?.Where(p => p.AiModelID == current_Data.Value).ToList().FirstOrDefault()?.AiModelName) ?? "";
            }
        }

        /// <summary>
        /// After confirmation, deletes topic 0 through the business layer with the result
        /// discarded. It then clears the bound collection; the StackPanel controls are not touched.
        /// </summary>
        private void BlockHeader_Header_Ev_ButtonAIClean_Click(object sender, RoutedEventArgs e)
        {
            var Val_Modal = new Pages_Modal_ExtendedModal()
            {
                Prop_TitleText = "Очистить чат?",
                Prop_ContentText = "Вы уверены, что хотите очистить весь чат?",
                Prop_CancelText = "Нет, отмена",
                Prop_OkText = "Да, Очистить",
            };

            Val_Modal.Ev_Cancel += (sender, ev) => _mainWindow.Dialog_Close();
            Val_Modal.Ev_Ok += (sender, ev) =>
            {
                _ = _bl_Talks_AI.DeleteMessagesByTopicID(0);
                list_Observable_Data.Clear();
                _mainWindow.Dialog_Close();
            };

            _mainWindow.ModalDialog_Open(Val_Modal);
        }

        /// <summary>
        /// The message that raised the event is captured from the outer sender. Local placeholder
        /// messages return early without a server call and without Dialog_Close, so the dialog
        /// stays open. Otherwise the message is deleted on the server and removed from the bound
        /// collection.
        /// </summary>
        private void Component_AiChat_Message_Ev_Delete(object sender, RoutedEventArgs e)
        {
            var Val_Modal = new Pages_Modal_ExtendedModal()
            {
                Prop_TitleText = "Удалить сообщение?",
                Prop_ContentText = "Вы уверены, что хотите удалить это сообщение?",
                Prop_CancelText = "Нет, отмена",
                Prop_OkText = "Да, удалить",
            };

            Val_Modal.Ev_Cancel += (sender1, ev) => _mainWindow.Dialog_Close();
            Val_Modal.Ev_Ok += (sender1, ev) =>
            {
                if (sender is Component_AiChat_Message message)
                {
                    if (message.Prop_FlagNoApi)
                    {
                        return;
                    }

                    _ = _bl_Talks_AI.DeleteMessage(message.Prop_ID);
                    // When no ID matches, FirstOrDefault yields null and IndexOf returns -1, so
                    // nothing is removed.
                    var rest = list_Observable_Data.IndexOf(list_Observable_Data.FirstOrDefault(p => p.ID == message.Prop_ID));

                    if (rest != -1)
                    {
                        list_Observable_Data.RemoveAt(rest);
                    }
                }
                _mainWindow.Dialog_Close();
            };

            _mainWindow.ModalDialog_Open(Val_Modal);
        }

        /// <summary>
        /// Removes the first entry with the given ID from the bound collection, using the same
        /// lookup as the delete handler. A missing ID does nothing, and any failure from RemoveAt
        /// is ignored.
        /// </summary>
        public void DelByID(int ID)
        {
            var rest = list_Observable_Data.IndexOf(list_Observable_Data.FirstOrDefault(p => p.ID == ID));

            if (rest != -1)
            {
                try
                {
                    list_Observable_Data.RemoveAt(rest);
                }
                catch
                {

                }
            }
        }
    }
}
