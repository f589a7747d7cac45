/*
 * Renders one chat message as a WPF user control, laid out as a sender or a recipient bubble
 * according to Prop_Type, with dependency properties whose change callbacks push values into named
 * XAML elements. Message text can be shown at once or typed out in chunks of 1 to 3 characters
 * every 25 ms, and generation counters let a newer run stop an older loop. Pressing the mouse on
 * the text shows a small popup with copy and select-all actions. While the button is held, a
 * per-frame Rendering handler animates that popup toward the cursor, and a 2-second polling loop
 * hides it once the mouse has left Grid_Main. Most handlers branch on Prop_Type to choose between
 * the recipient and the main set of canvas, text and popup elements, so changing that property
 * mid-interaction switches which set they act on. Attachments are fetched one at a time off the UI
 * thread and passed to a file-saving helper, and the host learns of copy, delete, reload and popup
 * display through events.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Mime;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using EVRINO.Belsatix.App.Main.Helpers;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;
using EVRINO.Belsatix.App.Main.Res.Animations;
using EVRINO.Belsatix.Busines;
using EVRINO.Belsatix.Busines.Definitions;
using MessageBox = System.Windows.MessageBox;

namespace EVRINO.Belsatix.App.Main.Components.Components_AiChat
{
    /// <summary>
    /// Логика взаимодействия для Component_AiChat_Message.xaml
    /// </summary>
    public partial class Component_AiChat_Message : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Subscribes to the per-frame render event while loaded so the popup can follow the mouse. Then one
        /// hide check runs through StartControlTimer.
        /// </summary>
        public Component_AiChat_Message()
        {
            this.InitializeComponent();

            // Removing the handler before adding it leaves exactly one Rendering subscription if
            // Loaded fires again, for example after the control is put back into the tree.
            // Unloaded removes it so that a detached message no longer runs per-frame code.
            Loaded += (s, e) =>
            {
                CompositionTarget.Rendering -= CompositionTarget_Rendering;
                CompositionTarget.Rendering += CompositionTarget_Rendering;
            };
            Unloaded += (s, e) => CompositionTarget.Rendering -= CompositionTarget_Rendering;

            // isTimerWorking is still false at this point, so the loop makes a single pass:
            // HideEye unless the mouse is inside Grid_Main, then a 2000 ms wait, and the loop
            // ends.
            StartControlTimer();
        }

        #region // --- AI Streaming ---

        /// <summary>
        /// Generation number used only by StartStreaming. Each call increments it, and a loop keeps
        /// running only while the value still equals the one it captured, so a second call stops
        /// the first at its next step. UpdateText uses its own counter, _textAnimationGeneration.
        /// </summary>
        private int _animationGen = 0;
        /// <summary>
        /// Types fullText into TextBlock_Main by appending 1 to 3 characters every 25 ms and
        /// scrolling the block into view after each piece. Being async void, it hands control back
        /// to the caller at the first await. fullText must not be null, because its Length is read
        /// in the loop condition. Example: for "Hello", random counts 2, 2 and 3 give "He", then
        /// "Hell", then the 3 is cut to 1 and the text ends as "Hello".
        /// </summary>
        public async void StartStreaming(string fullText)
        {
            _animationGen++;
            int currentGen = _animationGen;

            // Clearing first makes a restarted stream begin from an empty block rather than
            // appending to the text a previous run left behind.
            TextBlock_Main.Text = "";
            Random rnd = new Random();
            int index = 0;

            while (index < fullText.Length && _animationGen == currentGen)
            {
                // Выбираем от 1 до 3 символов за раз
                int count = rnd.Next(1, 4);

                // Проверяем, чтобы не вышли за пределы строки
                if (index + count > fullText.Length)
                    count = fullText.Length - index;

                // Добавляем кусочек
                TextBlock_Main.Text += fullText.Substring(index, count);

                index += count;

                // Прокрутка
                TextBlock_Main.BringIntoView();

                // Задержка
                await Task.Delay(25);
            }
        }

        #endregion

        #region // --- Свойства элемента ---
        /// <summary>
        /// Holds the value last passed to SetAiResponseStatus and is false until then.
        /// </summary>
        private bool _isAiResponseActive = false;

        /// <summary>
        /// Backing data for the message. Button_Download_Click reads its List_Attachments, and a
        /// null value or an empty list makes that handler do nothing.
        /// </summary>
        public CTalk Message_Data { get; set; }

        /// <summary>
        /// Write-only switch for both trash icons. Hidden, not Collapsed, keeps their layout space.
        /// UpdateProp_FlagNoApi writes the same two images with the opposite meaning, so whichever
        /// of the two properties is set last decides what shows.
        /// </summary>
        public bool Prop_IsEnabledButtonDelete
        {
            set
            {
                switch (value)
                {
                    case true:
                        Image_Trash.Visibility = Visibility.Visible;
                        Image_TrashRecipient.Visibility = Visibility.Visible;
                        break;

                    case false:
                        Image_Trash.Visibility = Visibility.Hidden;
                        Image_TrashRecipient.Visibility = Visibility.Hidden;
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Read by UpdateText only after its Task.Yield, so the value in effect one dispatcher turn
        /// after Prop_Text changes is the one that counts. There is no change callback, so changing
        /// this later does not re-render text that is already shown.
        /// </summary>
        public bool Prop_IsAnimatedText
        {
            get { return (bool)GetValue(Prop_IsAnimatedTextProperty); }
            set { SetValue(Prop_IsAnimatedTextProperty, value); }
        }

        public static readonly DependencyProperty Prop_IsAnimatedTextProperty = DependencyProperty.Register(
            "Prop_IsAnimatedText",
            typeof(bool),
            typeof(Component_AiChat_Message),
            new PropertyMetadata(false)
        );

        /// <summary>
        /// Prop_FileID, Prop_ID and Prop_ImageSource below are plain dependency properties with no
        /// change callbacks. Setting them stores the value for bindings and readers but runs no
        /// code in this class.
        /// </summary>
        public int Prop_FileID
        {
            get => (int)GetValue(Prop_FileIDProperty);
            set => SetValue(Prop_FileIDProperty, value);
        }

        public static readonly DependencyProperty Prop_FileIDProperty =
            DependencyProperty.Register("Prop_FileID", typeof(int), typeof(Component_AiChat_Message), new PropertyMetadata(0));

        public int Prop_ID
        {
            get => (int)GetValue(Prop_IDProperty);
            set => SetValue(Prop_IDProperty, value);
        }

        public static readonly DependencyProperty Prop_IDProperty =
            DependencyProperty.Register("Prop_ID", typeof(int), typeof(Component_AiChat_Message), new PropertyMetadata(0));

        public string Prop_ImageSource
        {
            get => (string)GetValue(Prop_ImageSourceProperty);
            set => SetValue(Prop_ImageSourceProperty, value);
        }

        public static readonly DependencyProperty Prop_ImageSourceProperty =
            DependencyProperty.Register("Prop_ImageSource", typeof(string), typeof(Component_AiChat_Message), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Raised by Button_Reload_Click, with this control as sender and the click's own event
        /// args.
        /// </summary>
        public event RoutedEventHandler Ev_Reload;
        
        /// Скрывает или показывает кнопку перезапуска запроса
        public Models_Enums.EVisibility Prop_ReloadVisibility
        {
            get { return (Models_Enums.EVisibility)GetValue(Prop_ReloadVisibilityProperty); }
            set { SetValue(Prop_ReloadVisibilityProperty, value); }
        }

        /// <summary>
        /// The _NotSet default never reaches UpdateReloadVisibility, because a change callback runs
        /// only when the value actually changes. The button therefore keeps its XAML visibility
        /// until Hide or Show is assigned.
        /// </summary>
        public static readonly DependencyProperty Prop_ReloadVisibilityProperty = DependencyProperty.Register(
            "Prop_ReloadVisibility", typeof(Models_Enums.EVisibility), typeof(Component_AiChat_Message), new PropertyMetadata(Models_Enums.EVisibility._NotSet, OnReloadVisibilityPropertyChanged));

        /// Реагирует на изменение свойства "Видимость и скрытие кнопки перезапуска запроса"
        public static void OnReloadVisibilityPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static and shared by every instance. The pattern match picks out the
            // instance whose property changed and ignores any other DependencyObject. The other
            // callbacks in this region follow the same shape.
            if (d is not Component_AiChat_Message message) return;
            message.UpdateReloadVisibility((Models_Enums.EVisibility)e.NewValue);
        }

        private void UpdateReloadVisibility(Models_Enums.EVisibility State)
        {
            // Hide uses Hidden, so the reload button still reserves its space. Any other value,
            // including a later switch back to _NotSet, shows a generic error message box and
            // leaves the button as it is.
            switch (State)
            {
                case Models_Enums.EVisibility.Hide:
                    Button_Reload.Visibility = Visibility.Hidden;
                    break;

                case Models_Enums.EVisibility.Show:
                    Button_Reload.Visibility = Visibility.Visible;
                    break;


                default:
                    MessageBox.Show("Ошибка");
                    break;
            }
        }

        /// Скрывает или показывает кнопку прикрепленного документа
        public Models_Enums.EVisibility Prop_AttachVisibility
        {
            get { return (Models_Enums.EVisibility)GetValue(Prop_AttachVisibilityProperty); }
            set { SetValue(Prop_AttachVisibilityProperty, value); }
        }

        /// <summary>
        /// As with the reload property, the _NotSet default does not trigger the callback, so
        /// Image_Attach and the text margin start out as laid out in XAML.
        /// </summary>
        public static readonly DependencyProperty Prop_AttachVisibilityProperty = DependencyProperty.Register(
            "Prop_AttachVisibility", typeof(Models_Enums.EVisibility), typeof(Component_AiChat_Message), new PropertyMetadata(Models_Enums.EVisibility._NotSet, OnAttachVisibilityPropertyChanged));

        /// Реагирует на изменение свойства "Видимость и скрытие кнопки прикрепленного документа"
        public static void OnAttachVisibilityPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not Component_AiChat_Message message) return;
            message.UpdateAttachVisibility((Models_Enums.EVisibility)e.NewValue);
        }

        private void UpdateAttachVisibility(Models_Enums.EVisibility State)
        {
            // The text's left margin is 20 when the attachment image is hidden and 8 when it is
            // shown. The top, right and bottom margins stay 20 in both cases. Any other value only
            // shows the error message box.
            switch (State)
            {
                case Models_Enums.EVisibility.Hide:
                    Image_Attach.Visibility = Visibility.Hidden;
                    TextBlock_Main.Margin = new Thickness(20, 20, 20, 20);
                    break;

                case Models_Enums.EVisibility.Show:
                    Image_Attach.Visibility = Visibility.Visible;
                    TextBlock_Main.Margin = new Thickness(8, 20, 20, 20);
                    break;


                default:
                    MessageBox.Show("Ошибка");
                    break;
            }
        }

        /// Устанавливает статус чтения сообщения
        public Models_Enums.EReadingStatus Prop_ReadingStatus
        {
            get { return (Models_Enums.EReadingStatus)GetValue(Prop_ReadingStatusProperty); }
            set { SetValue(Prop_ReadingStatusProperty, value); }
        }

        /// <summary>
        /// Starts at _NotSet, so neither status image is touched until Received or Readed is
        /// assigned.
        /// </summary>
        public static readonly DependencyProperty Prop_ReadingStatusProperty = DependencyProperty.Register(
            "Prop_ReadingStatus", typeof(Models_Enums.EReadingStatus), typeof(Component_AiChat_Message), new PropertyMetadata(Models_Enums.EReadingStatus._NotSet, OnReadingStatusPropertyChanged));

        /// Реагирует на изменение свойства "Статус чтения сообщения"
        public static void OnReadingStatusPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not Component_AiChat_Message message) return;
            message.UpdateReadingStatus((Models_Enums.EReadingStatus)e.NewValue);
        }

        private void UpdateReadingStatus(Models_Enums.EReadingStatus State)
        {
            // Exactly one of the two status images ends up visible, and Collapsed removes the
            // other from layout entirely. Any unknown value falls through to the error message
            // box.
            switch (State)
            {
                case Models_Enums.EReadingStatus.Received:
                    Image_MessageReaded.Visibility = Visibility.Collapsed;
                    Image_MessageReceived.Visibility = Visibility.Visible;
                    break;

                case Models_Enums.EReadingStatus.Readed:
                    Image_MessageReaded.Visibility = Visibility.Visible;
                    Image_MessageReceived.Visibility = Visibility.Collapsed;
                    break;

                default:
                    MessageBox.Show("Ошибка");
                    break;
            }
        }

        /// Указывает тип сообщения
        public Models_Enums.EMessageType Prop_Type
        {
            get { return (Models_Enums.EMessageType)GetValue(Prop_TypeProperty); }
            set { SetValue(Prop_TypeProperty, value); }
        }

        /// <summary>
        /// The default SenderMessage does not fire OnTypePropertyChanged, so the two grids keep
        /// their XAML visibility until the type is changed. UpdateFlagAssistant and
        /// UpdateFlagIsRFMessage write this property, which chains into UpdateType.
        /// </summary>
        public static readonly DependencyProperty Prop_TypeProperty = DependencyProperty.Register(
            "Prop_Type", typeof(Models_Enums.EMessageType), typeof(Component_AiChat_Message), new PropertyMetadata(Models_Enums.EMessageType.SenderMessage, OnTypePropertyChanged));

        /// Реагирует на изменение свойства "Тип сообщения"
        public static void OnTypePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not Component_AiChat_Message message) return;
            message.UpdateType((Models_Enums.EMessageType)e.NewValue);
        }

        private void UpdateType(Models_Enums.EMessageType State)
        {
            // The recipient and sender grids are mutually exclusive: the chosen one becomes
            // Visible and the other Collapsed. An undefined enum value only shows the error box.
            switch (State)
            {
                case Models_Enums.EMessageType.SenderMessage:
                    Grid_Sender.Visibility = Visibility.Visible;
                    Grid_Recipient.Visibility = Visibility.Collapsed;
                    break;

                case Models_Enums.EMessageType.RecipientMessage:
                    Grid_Sender.Visibility = Visibility.Collapsed;
                    Grid_Recipient.Visibility = Visibility.Visible;
                    break;

                default:
                    MessageBox.Show("Ошибка");
                    break;
            }
        }

        /// Сообщение 
        public string Prop_Text
        {
            get { return (string)GetValue(Prop_TextProperty); }
            set { SetValue(Prop_TextProperty, value); }
        }

        /// <summary>
        /// Every change, including one to an empty string, goes through UpdateText. Assigning the
        /// same string again does not, since the callback only runs when the value differs.
        /// </summary>
        public static readonly DependencyProperty Prop_TextProperty = DependencyProperty.Register(
            "Prop_Text", typeof(string), typeof(Component_AiChat_Message), new PropertyMetadata(string.Empty, OnTextPropertyChanged));

        /// Реагирует на изменение свойства "Сообщение"
        public static void OnTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not Component_AiChat_Message message) return;
            message.UpdateText((string)e.NewValue);
        }

        /// <summary>
        /// Generation number for UpdateText's typing loop, kept separate from _animationGen.
        /// </summary>
        private int _textAnimationGeneration = 0;

        /// <summary>
        /// Shows State in TextBlock_Main, either directly or typed out. After a 100 ms pause, the
        /// typing loop appends 1 to 3 characters per 25 ms step to a StringBuilder and assigns the
        /// whole accumulated string, so each step replaces Text rather than adding to it. A later
        /// animating call bumps the generation, and the older loop breaks at its next check.
        /// Example: with chunk sizes 3 and then 3 for "abcd", Text becomes "abc", then the second
        /// chunk is cut to 1 and Text becomes "abcd".
        /// </summary>
        private async void UpdateText(string State)
        {
            // Защита от падений UI
            await Task.Yield();

            // Если строка пустая или анимация отключена - выводим сразу
            if (string.IsNullOrEmpty(State))
            {
                // The Task.Yield above moves the rest of this method to a later dispatcher turn,
                // so none of it runs inside the property-change callback. State may be null here,
                // and null or empty is written straight to Text.
                TextBlock_Main.Text = State;
                return;
            }

            if (!Prop_IsAnimatedText)
            {
                TextBlock_Main.Text = State;
                return;
            }

            // --- Логика анимации текста (Lexical) ---
            _textAnimationGeneration++;
            // Captured right after the increment. Each pass of the loop compares the shared
            // counter against this snapshot.
            int currentGen = _textAnimationGeneration;

            // Очищаем строку перед началом анимации
            TextBlock_Main.Text = "";

            // A new Random is made for each call. Next(1, 4) has an exclusive upper bound, so each
            // chunk size is 1, 2 or 3.
            Random rnd = new Random();
            int currentIndex = 0;
            // Работаем через StringBuilder для эффективности, но обновляем Text фразой
            StringBuilder sb = new StringBuilder();

            // Небольшая пауза перед стартом
            await Task.Delay(100);

            // The generation check comes first in every pass, so a superseded loop stops before
            // writing anything more, even partway through the string.
            while (currentIndex < State.Length)
            {
                // Если сообщение обновили (или новый контекст), прерываем старый цикл
                if (_textAnimationGeneration != currentGen) break;

                // Выбираем кусочек от 1 до 3 букв
                int chunkSize = rnd.Next(1, 4); // 1-3 буквы

                // Не вылезаем за пределы строки
                if (currentIndex + chunkSize > State.Length)
                {
                    // Cuts the last chunk to what remains. Example: length 10, index 9, chunkSize
                    // 3 gives 10 − 9 = 1.
                    chunkSize = State.Length - currentIndex;
                }

                // Добавляем кусочек
                sb.Append(State.Substring(currentIndex, chunkSize));
                currentIndex += chunkSize;

                // Обновляем TextBlock
                TextBlock_Main.Text = sb.ToString();

                // Автоскролл к концу
                TextBlock_Main.BringIntoView();

                // Задержка 25 мс
                await Task.Delay(25);
            }
        }

        /// Дата сообщения
        public DateTime Prop_Date
        {
            get { return (DateTime)GetValue(Prop_DateProperty); }
            set { SetValue(Prop_DateProperty, value); }
        }

        public static readonly DependencyProperty Prop_DateProperty = DependencyProperty.Register(
            "Prop_Date", typeof(DateTime), typeof(Component_AiChat_Message), new PropertyMetadata(default(DateTime), OnDatePropertyChanged));

        /// Реагирует на изменение свойства "Дата сообщения"
        public static void OnDatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not Component_AiChat_Message message) return;
            message.UpdateDate((DateTime)e.NewValue);
        }

        private void UpdateDate(DateTime State)
        {
            // DateTime.ToString() with no format uses the current culture's general date and time
            // pattern.
            TextBlock_MessageDate.Text = State.ToString();
        }

        /// Устанавливает флаг нейро-ассистента
        public bool Prop_FlagAssistant
        {
            get { return (bool)GetValue(Prop_FlagAssistantProperty); }
            set { SetValue(Prop_FlagAssistantProperty, value); }
        }

        public static readonly DependencyProperty Prop_FlagAssistantProperty = DependencyProperty.Register(
            "Prop_FlagAssistant", typeof(bool), typeof(Component_AiChat_Message), new PropertyMetadata(false, OnFlagAssistantPropertyChanged));

        /// Реагирует на изменение свойства "Флаг нейро-ассистента"
        public static void OnFlagAssistantPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not Component_AiChat_Message message) return;
            message.UpdateFlagAssistant((bool)e.NewValue);
        }

        private void UpdateFlagAssistant(bool State)
        {
            // Maps the assistant flag onto the message type: true gives RecipientMessage and false
            // gives SenderMessage. Writing Prop_Type fires its own callback, so UpdateType then
            // swaps the grids. If the type already holds that value, nothing further runs.
            if (State == true)
            {
                Prop_Type = Models_Enums.EMessageType.RecipientMessage;
            }
            else
            {
                Prop_Type = Models_Enums.EMessageType.SenderMessage;
            }
        }

        /// Устанавливает флаг отсутствия API
        public bool Prop_FlagNoApi
        {
            get { return (bool)GetValue(Prop_FlagNoApiProperty); }
            set { SetValue(Prop_FlagNoApiProperty, value); }
        }

        public static readonly DependencyProperty Prop_FlagNoApiProperty = DependencyProperty.Register(
            "Prop_FlagNoApi", typeof(bool), typeof(Component_AiChat_Message), new PropertyMetadata(false, OnProp_FlagNoApiPropertyChanged));

        /// Реагирует на изменение свойства "Флаг отсутствия API"
        public static void OnProp_FlagNoApiPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not Component_AiChat_Message message) return;
            message.UpdateProp_FlagNoApi((bool)e.NewValue);
        }

        private void UpdateProp_FlagNoApi(bool State)
        {
            // True hides both delete icons and false shows them again. The false case overrides an
            // earlier Prop_IsEnabledButtonDelete = false on the same images.
            if (State == true)
            {
                Image_Trash.Visibility = Visibility.Hidden;
                Image_TrashRecipient.Visibility = Visibility.Hidden;
            }
            else
            {
                Image_Trash.Visibility = Visibility.Visible;
                Image_TrashRecipient.Visibility = Visibility.Visible;
            }
        }

        /// Устанавливает заголовок сообщения
        public string Prop_RFTitle
        {
            get { return (string)GetValue(Prop_RFTitleProperty); }
            set { SetValue(Prop_RFTitleProperty, value); }
        }

        public static readonly DependencyProperty Prop_RFTitleProperty = DependencyProperty.Register(
            "Prop_RFTitle", typeof(string), typeof(Component_AiChat_Message), new PropertyMetadata(string.Empty, OnRFTitlePropertyChanged));

        /// Реагирует на изменение свойства "Заголовок сообщения"
        public static void OnRFTitlePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not Component_AiChat_Message message) return;
            message.UpdateRFTitle((string)e.NewValue);
        }

        private void UpdateRFTitle(string State)
        {
            // Copies the title into TextBlock_RFTitle unchanged, with no formatting.
            TextBlock_RFTitle.Text = State;
        }

        /// Устанавливает содержимое сообщения
        public string Prop_RFContent
        {
            get { return (string)GetValue(Prop_RFContentProperty); }
            set { SetValue(Prop_RFContentProperty, value); }
        }

        public static readonly DependencyProperty Prop_RFContentProperty = DependencyProperty.Register(
            "Prop_RFContent", typeof(string), typeof(Component_AiChat_Message), new PropertyMetadata(string.Empty, OnRFContentPropertyChanged));

        /// Реагирует на изменение свойства "Содержимое сообщения"
        public static void OnRFContentPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not Component_AiChat_Message message) return;
            message.UpdateRFContent((string)e.NewValue);
        }

        private void UpdateRFContent(string State)
        {
            // Copies the content into TextBlock_RFContent unchanged.
            TextBlock_RFContent.Text = State;
        }

        /// Устанавливает, флаг, что это сообщение об ошибке выполнения токена
        public bool Prop_FlagIsRFMessage
        {
            get { return (bool)GetValue(Prop_FlagIsRFMessageProperty); }
            set { SetValue(Prop_FlagIsRFMessageProperty, value); }
        }

        /// <summary>
        /// With a default of false, UpdateFlagIsRFMessage does not run at start-up. Prop_Type is
        /// forced to SenderMessage only when the flag actually changes from true back to false.
        /// </summary>
        public static readonly DependencyProperty Prop_FlagIsRFMessageProperty = DependencyProperty.Register(
            "Prop_FlagIsRFMessage", typeof(bool), typeof(Component_AiChat_Message), new PropertyMetadata(false, OnFlagIsRFMessagePropertyChanged));

        /// Реагирует на изменение свойства "Флаг, что это сообщение об ошибке токена"
        public static void OnFlagIsRFMessagePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not Component_AiChat_Message message) return;
            message.UpdateFlagIsRFMessage((bool)e.NewValue);
        }

        /// <summary>
        /// True shows the notice grid (Grid_RF) and hides the normal text grid; false does the
        /// reverse. The false branch also switches Prop_Type to the sender layout.
        /// </summary>
        private void UpdateFlagIsRFMessage(bool State)
        {
            if (State == true)
            {
                Grid_RF.Visibility = Visibility.Visible;
                // Hidden keeps Grid_SenderMessage's space in layout, whereas the false branch
                // collapses Grid_RF entirely.
                Grid_SenderMessage.Visibility = Visibility.Hidden;
            }
            else
            {
                // Runs before the grid swap. If the type was RecipientMessage, this triggers
                // UpdateType at once through the Prop_Type callback.
                Prop_Type = Models_Enums.EMessageType.SenderMessage;
                Grid_RF.Visibility = Visibility.Collapsed;
                Grid_SenderMessage.Visibility = Visibility.Visible;
            }
        }

        #endregion

        #region // --- Отлов событий ---

        /// <summary>
        /// True only between the preview left-button down and up on a text canvas.
        /// CompositionTarget_Rendering does nothing while it is false, and TextBox_SelectionChanged
        /// keeps the popup while it is true.
        /// </summary>
        private bool _isMouseDown = false;
        /// <summary>
        /// Receives the text control's selection start on each mouse press.
        /// </summary>
        private int _lastSelectionStart = 0;
        /// <summary>
        /// Set when a follow animation starts. It is cleared when that animation's X part
        /// completes, when the move is below 0.1 on both axes, or when an exception is caught.
        /// While it is set, Rendering frames are skipped, so an animation is not restarted every
        /// frame.
        /// </summary>
        private bool _isAnimating = false;

        /// Ответ на событие "Копировать" и "Выделить все"
        // Отлов
        public event RoutedEventHandler Ev_Copied;
        /// <summary>
        /// Raised by ShowEye each time it gets past its early returns, with a new RoutedEventArgs.
        /// </summary>
        public event RoutedEventHandler Ev_ShowedPopup;
        /// <summary>
        /// Raised on a mouse press on the trash image, passing the mouse event args.
        /// </summary>
        public event RoutedEventHandler Ev_Delete;

        #endregion

        #region // --- Действия пользователя ---

        /// <summary>
        /// Works with isButtonClick so that the popup buttons survive the focus loss that clicking
        /// them causes. A button click sets isButtonClick and clears this flag. Each
        /// Grid_Main_LostFocus flips this flag, and only a LostFocus that finds it true clears
        /// isButtonClick. Trace: after a click, the next LostFocus keeps the selection and flips
        /// this flag to true; the one after still keeps the selection, clears isButtonClick and
        /// flips back; only a third clears the selection.
        /// </summary>
        private bool isFirstLostFocuse = false;
        /// <summary>
        /// Set by the popup buttons. While it is true, Grid_Main_LostFocus leaves the selection
        /// alone.
        /// </summary>
        private bool isButtonClick = false;
        /// <summary>
        /// Copies the whole recipient text, not just a selection. The feedback element is made
        /// visible while Animation_OpacityOut_700ms runs on its opacity, then hidden again after
        /// the same 700 ms, so it shows once per click.
        /// </summary>
        private async void Button_Copy_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Clipboard.SetText(TextBlock_RecipientMessage.Text);

            TextBlock_RecipientMessage_Animation.BeginAnimation(UIElement.OpacityProperty, Animations_Common.Animation_OpacityOut_700ms);
            TextBlock_RecipientMessage_Animation.Visibility = Visibility.Visible;

            await Task.Delay(700);
            TextBlock_RecipientMessage_Animation.Visibility = Visibility.Hidden;
        }

        private void Button_Reload_Click(object sender, RoutedEventArgs e)
        {
            // Forwards the click to the host, and the host decides what reloading means.
            Ev_Reload?.Invoke(this, e);
        }

        // Конвертация Base64 в ImageSource без System.Drawing
        private ImageSource ConvertBase64ToImageSource(string base64String)
        {
            // Returns null for null or empty input. Through the catch it also returns null for
            // text that is not valid Base64 and for bytes that cannot be decoded as an image, so
            // callers must handle null.
            if (string.IsNullOrEmpty(base64String)) return null;

            try
            {
                byte[] binaryData = Convert.FromBase64String(base64String);

                using (MemoryStream ms = new MemoryStream(binaryData))
                {
                    BitmapImage bitmap = new BitmapImage();
                    // BeginInit and EndInit bracket the settings, so CacheOption and StreamSource
                    // take effect together when EndInit reads the stream. That full read is what
                    // lets the using block dispose the MemoryStream straight after.
                    bitmap.BeginInit();
                    bitmap.CacheOption = BitmapCacheOption.OnLoad; // Загружаем данные сразу
                    bitmap.StreamSource = ms;
                    bitmap.EndInit();
                    bitmap.Freeze(); // Замораживаем для безопасного использования после закрытия потока
                    return bitmap;
                }
            }
            catch
            {
                return null;
            }
        }

        #endregion

        #region // --- Действия поппапа ---

        /// Делегат скопировать выделенный текст
        private void Button_CopySelected_Click(object sender, RoutedEventArgs e)
        {
            // The flags are set first, so a Grid_Main_LostFocus that is still waiting out its 200
            // ms delay sees the button click and keeps the selection.
            isButtonClick = true;
            isFirstLostFocuse = false;

            // Copies a selection only if it is non-empty, taken from the text control that matches
            // Prop_Type. With nothing selected, the clipboard is left unchanged.
            if (Prop_Type == Models_Enums.EMessageType.RecipientMessage)
            {
                if (TextBlock_RecipientMessage_Canvas.SelectionLength > 0)
                {
                    Clipboard.SetText(TextBlock_RecipientMessage_Canvas.SelectedText);
                }
            }
            else
            {
                if (TextBlock_Main_Canvas.SelectionLength > 0)
                {
                    Clipboard.SetText(TextBlock_Main_Canvas.SelectedText);
                }
            }

            // Сбрасываем выделение
            if (Prop_Type == Models_Enums.EMessageType.RecipientMessage)
            {
                // The selection is cleared in both cases, and Ev_Copied is raised even when
                // nothing was copied. Clearing a selection also raises SelectionChanged, which
                // hides the popup while the mouse is up.
                TextBlock_RecipientMessage_Canvas.SelectionLength = 0;
            }
            else
            {
                TextBlock_Main_Canvas.SelectionLength = 0;
            }

            // Сообщаем о копировании
            Ev_Copied?.Invoke(this, e);
        }

        /// Делегат выделить весь текст
        private void Button_SelectAll_Click(object sender, RoutedEventArgs e)
        {
            // Focus comes before SelectAll, so the chosen control holds keyboard focus when the
            // selection is made. UpdateLayout then forces a layout pass, so the character
            // rectangle read below reflects the new selection.
            isButtonClick = true;
            isFirstLostFocuse = false;

            if (Prop_Type == Models_Enums.EMessageType.RecipientMessage)
            {
                TextBlock_RecipientMessage_Canvas.Focus();
                TextBlock_RecipientMessage_Canvas.SelectAll();
                TextBlock_RecipientMessage_Canvas.InvalidateVisual();
                this.UpdateLayout();
            }
            else
            {
                TextBlock_Main_Canvas.Focus();
                TextBlock_Main_Canvas.SelectAll();
                TextBlock_Main_Canvas.InvalidateVisual();
                this.UpdateLayout();
            }

            // Repeats UpdatePopup's logic: when a selection is present, it reads the rectangle of
            // the first selected character and invalidates that control's visual.
            if (Prop_Type == Models_Enums.EMessageType.RecipientMessage)
            {
                if (TextBlock_RecipientMessage_Canvas.SelectionLength > 0)
                {
                    var selectionStart = TextBlock_RecipientMessage_Canvas.GetRectFromCharacterIndex(TextBlock_RecipientMessage_Canvas.SelectionStart);
                    TextBlock_RecipientMessage_Canvas.InvalidateVisual();
                }
            }
            else
            {
                if (TextBlock_Main_Canvas.SelectionLength > 0)
                {
                    var selectionStart = TextBlock_Main_Canvas.GetRectFromCharacterIndex(TextBlock_Main_Canvas.SelectionStart);
                    TextBlock_Main_Canvas.InvalidateVisual();
                }
            }
        }

        public void Act_HidePopup()
        {
            // Public way for the host to close this message's popup. Through HideEye it also
            // clears isTimerWorking, which ends the control timer loop.
            HideEye();
        }

        public void UpdatePopup()
        {
            // Refresh the host can call. When the text control matching Prop_Type has a selection,
            // it reads the first selected character's rectangle and invalidates that control's
            // visual so that it redraws. With no selection, it does nothing.
            if (Prop_Type == Models_Enums.EMessageType.RecipientMessage)
            {
                if (TextBlock_RecipientMessage_Canvas.SelectionLength > 0)
                {
                    var selectionStart = TextBlock_RecipientMessage_Canvas.GetRectFromCharacterIndex(TextBlock_RecipientMessage_Canvas.SelectionStart);
                    TextBlock_RecipientMessage_Canvas.InvalidateVisual();
                }
            }
            else
            {
                if (TextBlock_Main_Canvas.SelectionLength > 0)
                {
                    var selectionStart = TextBlock_Main_Canvas.GetRectFromCharacterIndex(TextBlock_Main_Canvas.SelectionStart);
                    TextBlock_Main_Canvas.InvalidateVisual();
                }
            }
        }

        #endregion

        #region // --- Отрисовка поппапом ---

        /// Мы входим в зону отображения
        private bool isMouseEntering = false;
        private void Grid_Main_MouseEnter(object sender, MouseEventArgs e)
        {
            // Read by StartControlTimer: while this is true, its 2-second checks leave the popup
            // open.
            isMouseEntering = true;
        }

        /// Мы выходим из зоны отображения
        private void Grid_Main_MouseLeave(object sender, MouseEventArgs e)
        {
            isMouseEntering = false;
        }

        /// Таймер слежения за кнопкой скрытия
        private bool isTimerWorking = false;
        /// <summary>
        /// Polls every 2000 ms and calls HideEye whenever the mouse is outside Grid_Main. The check
        /// runs before the delay, so the first pass happens at once, and the loop goes on only if
        /// isTimerWorking is true after each wait. Every ShowEye call starts another loop, and each
        /// running loop stops the first time it finds the flag false. A loop that has just hidden
        /// the popup ends after its wait, unless ShowEye set the flag again in the meantime.
        /// </summary>
        private async void StartControlTimer()
        {
            do
            {
                if (isMouseEntering == false)
                {
                    HideEye();
                }

                await Task.Delay(2000);
            } while (isTimerWorking == true);
        }

        /// Если потерян фокус выделения
        private async void Grid_Main_LostFocus(object sender, RoutedEventArgs e)
        {
            // Задержка нужна для взаимодействия с нажатием кнопки
            await Task.Delay(200);

            // The selection survives while isButtonClick is set. Otherwise the text control
            // matching Prop_Type loses its selection, and through SelectionChanged that also hides
            // the popup when the mouse is up.
            if (isButtonClick == false)
            {
                if (Prop_Type == Models_Enums.EMessageType.RecipientMessage)
                {
                    TextBlock_RecipientMessage_Canvas.SelectionLength = 0;
                }
                else
                {
                    TextBlock_Main_Canvas.SelectionLength = 0;
                }
            }

            if (isFirstLostFocuse == true)
            {
                isButtonClick = false;
            }

            // The toggle runs on every focus loss, so this flag alternates regardless of whether a
            // click happened.
            isFirstLostFocuse = !isFirstLostFocuse;
        }


        /// Анимация слежения за элементом
        private System.Windows.Point _lastMousePos;
        private int _lastSelectionLength;

        /// <summary>
        /// Per-frame handler that acts only while the left button is held on a text control and no
        /// follow animation is running. It moves the popup toward a point offset from the cursor,
        /// choosing the offset by horizontal direction. It clamps that point inside the canvas with
        /// a 5 px margin and animates a TranslateTransform over 100 ms. Canvas.Left and Top are
        /// written back with their own values, so the translation is always measured from that
        /// fixed anchor and the animation's To is the full offset rather than a step.
        /// </summary>
        private void CompositionTarget_Rendering(object sender, EventArgs e)
        {
            if (Prop_Type == Models_Enums.EMessageType.RecipientMessage)
            {
                if (!_isMouseDown || _isAnimating || StackPanel_RecipientMessage == null || StackPanel_RecipientMessage_Translate == null)
                    return;

                // A popup wider than its canvas is never moved, because the upper bound of the
                // clamp below would fall under its lower bound of 5.
                if (Canvas_RecipientMessage.ActualWidth < StackPanel_RecipientMessage.ActualWidth)
                {
                    return;
                }

                System.Windows.Point currentMousePos = Mouse.GetPosition(TextBlock_RecipientMessage_Canvas);
                // An unchanged position means no movement since the last frame, so the frame is
                // skipped and _lastMousePos stays as it is.
                if (currentMousePos == _lastMousePos) return;

                try
                {
                    _isAnimating = true;

                    // Определяем направление движения мыши
                    bool isMoveRight = currentMousePos.X > _lastMousePos.X;

                    // Updated only after the direction has been taken, so the comparison always
                    // uses the previous frame's position, or the press position recorded on mouse
                    // down.
                    _lastMousePos = currentMousePos;

                    // Получаем текущие координаты с проверкой на NaN
                    double currentLeft = Canvas.GetLeft(StackPanel_RecipientMessage);
                    double currentTop = Canvas.GetTop(StackPanel_RecipientMessage);

                    // Если координаты NaN, устанавливаем их в 0
                    if (double.IsNaN(currentLeft)) currentLeft = 0;
                    if (double.IsNaN(currentTop)) currentTop = 0;

                    // Вычисляем целевую позицию
                    double targetLeft = currentMousePos.X + (isMoveRight
                        ? 30
                        : -StackPanel_RecipientMessage.ActualHeight - 180);
                    // Moving right places the popup 30 px to the right of and 75 px below the
                    // cursor. Any other movement counts as not right, including equal X: X is then
                    // offset by minus the popup's ActualHeight minus 180, and Y by minus
                    // ActualHeight plus 25. Example: cursor (400, 100), popup 40 high, moving left
                    // gives target (180, 85).
                    double targetTop = currentMousePos.Y + (isMoveRight
                        ? 75
                        : -StackPanel_RecipientMessage.ActualHeight + 25);

                    // Ограничиваем координаты по размерам canvas
                    targetLeft = Math.Max(5, Math.Min(targetLeft, Canvas_RecipientMessage.ActualWidth - StackPanel_RecipientMessage.ActualWidth - 5));
                    // Each coordinate is clamped to the range 5 to canvas size − popup size − 5.
                    // Math.Max is applied last, so 5 wins if that range is empty. Example: canvas
                    // 600 wide, popup 200 wide, target 430 gives min(430, 395) = 395.
                    targetTop = Math.Max(5, Math.Min(targetTop, Canvas_RecipientMessage.ActualHeight - StackPanel_RecipientMessage.ActualHeight - 5));

                    // Offsets from the fixed Canvas anchor, not from the popup's current animated
                    // position. These become the animation targets.
                    double deltaX = targetLeft - currentLeft;
                    double deltaY = targetTop - currentTop;

                    // Если движение незначительное, пропускаем анимацию
                    if (Math.Abs(deltaX) < 0.1 && Math.Abs(deltaY) < 0.1)
                    {
                        // Below 0.1 px on both axes nothing is animated. The flag has to be
                        // cleared here, because no Completed handler will do it.
                        _isAnimating = false;
                        return;
                    }

                    // Neither animation sets From, so each starts at the transform's current
                    // animated value and ends at the new offset. Starting one replaces whatever
                    // animation is running on that property.
                    DoubleAnimation moveAnimationX = new DoubleAnimation
                    {
                        To = deltaX,
                        Duration = TimeSpan.FromMilliseconds(100),
                        EasingFunction = new QuinticEase { EasingMode = EasingMode.EaseOut }
                    };

                    DoubleAnimation moveAnimationY = new DoubleAnimation
                    {
                        To = deltaY,
                        Duration = TimeSpan.FromMilliseconds(100),
                        EasingFunction = new QuinticEase { EasingMode = EasingMode.EaseOut }
                    };

                    // Only the X animation clears _isAnimating. Both animations share the same 100
                    // ms duration, so Y has finished by then too.
                    moveAnimationX.Completed += (s, _) => _isAnimating = false;

                    // Turns a NaN Canvas.Left or Top into 0 and otherwise writes back the same
                    // value, so the anchor never moves and only the translation changes.
                    Canvas.SetLeft(StackPanel_RecipientMessage, currentLeft);
                    Canvas.SetTop(StackPanel_RecipientMessage, currentTop);
                    StackPanel_RecipientMessage_Translate.BeginAnimation(TranslateTransform.XProperty, moveAnimationX);
                    StackPanel_RecipientMessage_Translate.BeginAnimation(TranslateTransform.YProperty, moveAnimationY);
                }
                catch (Exception ex)
                {
                    // Clearing the flag lets the next frame try again. The exception itself is
                    // otherwise swallowed.
                    _isAnimating = false;
                }
            }
            else
            {
                // This branch mirrors the recipient branch using StackPanel_Main and Canvas_Main.
                // Only the X offsets differ: 60 instead of 30 when moving right, and 150 instead
                // of 180 when moving left.
                if (!_isMouseDown || _isAnimating || StackPanel_Main == null || StackPanel_Main_Translate == null)
                    return;

                if (Canvas_Main.ActualWidth < StackPanel_Main.ActualWidth)
                {
                    return;
                }

                System.Windows.Point currentMousePos = Mouse.GetPosition(TextBlock_Main_Canvas);
                if (currentMousePos == _lastMousePos) return;

                try
                {
                    _isAnimating = true;

                    // Определяем направление движения мыши
                    bool isMoveRight = currentMousePos.X > _lastMousePos.X;

                    _lastMousePos = currentMousePos;

                    // Получаем текущие координаты с проверкой на NaN
                    double currentLeft = Canvas.GetLeft(StackPanel_Main);
                    double currentTop = Canvas.GetTop(StackPanel_Main);

                    // Если координаты NaN, устанавливаем их в 0
                    if (double.IsNaN(currentLeft)) currentLeft = 0;
                    if (double.IsNaN(currentTop)) currentTop = 0;

                    // Вычисляем целевую позицию
                    double targetLeft = currentMousePos.X + (isMoveRight
                        ? 60
                        : -StackPanel_Main.ActualHeight - 150);
                    // Example for this branch: cursor (400, 100) moving right gives target (460,
                    // 175) before clamping.
                    double targetTop = currentMousePos.Y + (isMoveRight
                        ? 75
                        : -StackPanel_Main.ActualHeight + 25);

                    // Ограничиваем координаты по размерам canvas
                    targetLeft = Math.Max(5, Math.Min(targetLeft, Canvas_Main.ActualWidth - StackPanel_Main.ActualWidth - 5));
                    targetTop = Math.Max(5, Math.Min(targetTop, Canvas_Main.ActualHeight - StackPanel_Main.ActualHeight - 5));

                    double deltaX = targetLeft - currentLeft;
                    double deltaY = targetTop - currentTop;

                    // Если движение незначительное, пропускаем анимацию
                    if (Math.Abs(deltaX) < 0.1 && Math.Abs(deltaY) < 0.1)
                    {
                        _isAnimating = false;
                        return;
                    }

                    DoubleAnimation moveAnimationX = new DoubleAnimation
                    {
                        To = deltaX,
                        Duration = TimeSpan.FromMilliseconds(100),
                        EasingFunction = new QuinticEase { EasingMode = EasingMode.EaseOut }
                    };

                    DoubleAnimation moveAnimationY = new DoubleAnimation
                    {
                        To = deltaY,
                        Duration = TimeSpan.FromMilliseconds(100),
                        EasingFunction = new QuinticEase { EasingMode = EasingMode.EaseOut }
                    };

                    moveAnimationX.Completed += (s, _) => _isAnimating = false;

                    Canvas.SetLeft(StackPanel_Main, currentLeft);
                    Canvas.SetTop(StackPanel_Main, currentTop);
                    StackPanel_Main_Translate.BeginAnimation(TranslateTransform.XProperty, moveAnimationX);
                    StackPanel_Main_Translate.BeginAnimation(TranslateTransform.YProperty, moveAnimationY);
                }
                catch (Exception ex)
                {
                    _isAnimating = false;
                }
            }
        }

        /// Нажатие левой кнопки мыши над текстом
        private void TextBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marks the button as held, records the press position as the direction baseline for
            // the first Rendering frame, and shows the popup. The two branches differ only in
            // which canvas text control they read.
            if (Prop_Type == Models_Enums.EMessageType.RecipientMessage)
            {
                _isMouseDown = true;
                _lastMousePos = e.GetPosition(TextBlock_RecipientMessage_Canvas);
                _lastSelectionStart = TextBlock_RecipientMessage_Canvas.SelectionStart;
                ShowEye();

            }
            else
            {
                _isMouseDown = true;
                _lastMousePos = e.GetPosition(TextBlock_Main_Canvas);
                _lastSelectionStart = TextBlock_Main_Canvas.SelectionStart;
                ShowEye();
            }
        }

        /// Отпускание левой кнопки мыши над текстом
        private void TextBox_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing the button stops the follow animation. The popup stays only if some text
            // is selected.
            if (Prop_Type == Models_Enums.EMessageType.RecipientMessage)
            {
                _isMouseDown = false;
                if (TextBlock_RecipientMessage_Canvas.SelectionLength == 0)
                {
                    HideEye();
                }
            }
            else
            {
                _isMouseDown = false;
                if (TextBlock_Main_Canvas.SelectionLength == 0)
                {
                    HideEye();
                }
            }
        }

        /// Изменение длины выделения
        private void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Hides the popup when the selection becomes empty while the button is up, for example
            // after Button_CopySelected_Click or a clear on focus loss. During a drag, an empty
            // selection is tolerated.
            if (Prop_Type == Models_Enums.EMessageType.RecipientMessage)
            {
                if (TextBlock_RecipientMessage_Canvas.SelectionLength == 0 && !_isMouseDown)
                {
                    HideEye();
                }
            }
            else
            {
                if (TextBlock_Main_Canvas.SelectionLength == 0 && !_isMouseDown)
                {
                    HideEye();
                }
            }
        }

        /// Показать поппап
        private void ShowEye()
        {
            // Shows the popup for the control matching Prop_Type, then arms and starts the hide
            // timer and raises Ev_ShowedPopup.
            if (Prop_Type == Models_Enums.EMessageType.RecipientMessage)
            {
                // Canvases narrower than 300 px never show the popup. This return, and the failed
                // lookup below, skip the timer and Ev_ShowedPopup entirely.
                if (Canvas_RecipientMessage.ActualWidth < 300) { return; }
                if (StackPanel_RecipientMessage == null || StackPanel_RecipientMessage_Scale == null)
                {
                    // Falls back to looking up the elements by XAML name when the generated fields
                    // are null. If either one still cannot be found, nothing is shown.
                    StackPanel_RecipientMessage = FindName("StackPanel_RecipientMessage") as StackPanel;
                    StackPanel_RecipientMessage_Scale = StackPanel_RecipientMessage?.FindName("StackPanel_RecipientMessage_Scale") as ScaleTransform;

                    if (StackPanel_RecipientMessage == null || StackPanel_RecipientMessage_Scale == null)
                        return;
                }

                try
                {
                    // Animates only a popup that is not already Visible, so repeated presses do
                    // not restart the pop-in. Neither animation sets From: opacity rises from its
                    // current value to 1 in 150 ms (for example from 0 after HideEye's fade, which
                    // holds its end value). Both scale axes go to 1 in 200 ms with a single
                    // elastic oscillation.
                    if (StackPanel_RecipientMessage.Visibility != Visibility.Visible)
                    {
                        StackPanel_RecipientMessage.Visibility = Visibility.Visible;

                        var opacityAnimation = new DoubleAnimation
                        {
                            To = 1,
                            Duration = TimeSpan.FromMilliseconds(150)
                        };

                        var scaleAnimation = new DoubleAnimation
                        {
                            To = 1,
                            Duration = TimeSpan.FromMilliseconds(200),
                            EasingFunction = new ElasticEase { Oscillations = 1, Springiness = 4 }
                        };

                        StackPanel_RecipientMessage.BeginAnimation(UIElement.OpacityProperty, opacityAnimation);
                        StackPanel_RecipientMessage_Scale.BeginAnimation(ScaleTransform.ScaleXProperty, scaleAnimation);
                        StackPanel_RecipientMessage_Scale.BeginAnimation(ScaleTransform.ScaleYProperty, scaleAnimation);
                    }
                }
                catch (Exception ex)
                {

                }
            }
            else
            {
                // The main-text popup gets the same width check, lookup fallback and pop-in
                // animations as the recipient popup above.
                if (Canvas_Main.ActualWidth < 300) { return; }
                if (StackPanel_Main == null || StackPanel_Main_Scale == null)
                {
                    StackPanel_Main = FindName("StackPanel_Main") as StackPanel;
                    StackPanel_Main_Scale = StackPanel_Main?.FindName("StackPanel_Main_Scale") as ScaleTransform;

                    if (StackPanel_Main == null || StackPanel_Main_Scale == null)
                        return;
                }

                try
                {
                    if (StackPanel_Main.Visibility != Visibility.Visible)
                    {
                        StackPanel_Main.Visibility = Visibility.Visible;

                        var opacityAnimation = new DoubleAnimation
                        {
                            To = 1,
                            Duration = TimeSpan.FromMilliseconds(150)
                        };

                        var scaleAnimation = new DoubleAnimation
                        {
                            To = 1,
                            Duration = TimeSpan.FromMilliseconds(200),
                            EasingFunction = new ElasticEase { Oscillations = 1, Springiness = 4 }
                        };

                        StackPanel_Main.BeginAnimation(UIElement.OpacityProperty, opacityAnimation);
                        StackPanel_Main_Scale.BeginAnimation(ScaleTransform.ScaleXProperty, scaleAnimation);
                        StackPanel_Main_Scale.BeginAnimation(ScaleTransform.ScaleYProperty, scaleAnimation);
                    }
                }
                catch (Exception ex)
                {

                }
            }

            //Включаем таймер
            isTimerWorking = true;
            //Запускаем таймер слежения
            StartControlTimer();

            // Сообщаем о демонстрации поппапа
            Ev_ShowedPopup?.Invoke(this, new RoutedEventArgs());
        }

        /// Скрыть поппап
        private void HideEye()
        {
            // Fades the popup matching Prop_Type to 0 over 200 ms and collapses it when the fade
            // completes; the opacity animation keeps holding 0 afterwards. When that popup is
            // null, it returns before clearing isTimerWorking. Calling it on a popup that is
            // already hidden just runs the fade again.
            if (Prop_Type == Models_Enums.EMessageType.RecipientMessage)
            {
                if (StackPanel_RecipientMessage == null)
                    return;

                try
                {
                    var opacityAnimation = new DoubleAnimation
                    {
                        To = 0,
                        Duration = TimeSpan.FromMilliseconds(200)
                    };

                    // The collapse waits for Completed so that the fade can be seen. The null
                    // check guards the field as it stands when the fade completes.
                    opacityAnimation.Completed += (s, e) =>
                    {
                        if (StackPanel_RecipientMessage != null)
                            StackPanel_RecipientMessage.Visibility = Visibility.Collapsed;
                    };

                    StackPanel_RecipientMessage.BeginAnimation(UIElement.OpacityProperty, opacityAnimation);
                }
                catch (Exception ex)
                { }
            }
            else
            {
                // Mirrors the recipient branch on StackPanel_Main.
                if (StackPanel_Main == null)
                    return;

                try
                {
                    var opacityAnimation = new DoubleAnimation
                    {
                        To = 0,
                        Duration = TimeSpan.FromMilliseconds(200)
                    };

                    opacityAnimation.Completed += (s, e) =>
                    {
                        if (StackPanel_Main != null)
                            StackPanel_Main.Visibility = Visibility.Collapsed;
                    };

                    StackPanel_Main.BeginAnimation(UIElement.OpacityProperty, opacityAnimation);
                }
                catch (Exception ex)
                { }
            }

            //Выключаем таймер
            isTimerWorking = false;
        }

        #endregion

        #region // --- Создание и удаление поппапа при прокрутке ---

        /// Элемент входит в зону отображения
        private void TextBlock_Main_Canvas_DragEnter(object sender, DragEventArgs e)
        {
            // Any drag that enters the text canvas hides the popup.
            HideEye();
        }

        #endregion

        #region // --- Вложения документов ---

        /// Нажатие левой кнопки мыши над картинкой вложения
        private void Image_Download_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Forwards a press on the attachment image to the download handler with empty
            // RoutedEventArgs, so the image and the button share one path.
            Button_Download_Click(sender, new RoutedEventArgs());
        }

        /// Загрузка вложения
        private async void Button_Download_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing unless Message_Data has at least one attachment. Attachments are
            // handled one at a time: each GetAttachment call runs on the thread pool through
            // Task.Run, and the loop awaits it before moving to the next. This keeps the UI thread
            // free while several files are fetched in sequence.
            if (Message_Data != null && Message_Data.List_Attachments != null && Message_Data.List_Attachments.Count > 0)
            {
                foreach (var elem in Message_Data.List_Attachments)
                {
                    Busines.Api.v5.Models.Talks.Model_Talks_GetAttachment_v5 attachment;

                    {
                        // A new Talks instance is created for each attachment and lives only
                        // inside this block.
                        EVRINO.Belsatix.Busines.Talks _bl_Talks = new EVRINO.Belsatix.Busines.Talks();
                        attachment = await Task.Run(() => _bl_Talks.GetAttachment(elem.ID));
                    }

                    // A null result skips that attachment silently, and the loop moves on.
                    // Otherwise the name and FileData go to H_FileSaver.SaveFileAutoDetect
                    // together with a label|pattern filter string whose *.* pattern matches every
                    // file.
                    if (attachment != null)
                    {
                        string fileData = attachment.FileData;
                        H_FileSaver.SaveFileAutoDetect(attachment.FileName, fileData, "Все файлы|*.*");
                    }
                }
            }

        }

        #endregion

        /// Установка статуса ответа нейросети
        public void SetAiResponseStatus(bool isActive)
        {
            // Only stores the flag in _isAiResponseActive.
            _isAiResponseActive = isActive;
        }

        private void Image_Trash_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Forwards the trash-image press to the host as Ev_Delete; this control does not
            // remove itself.
            Ev_Delete?.Invoke(this, e);
        }
    }
}
