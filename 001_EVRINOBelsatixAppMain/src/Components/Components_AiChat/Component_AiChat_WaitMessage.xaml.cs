using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Components.Components_AiChat
{
    /// <summary>
    /// Логика взаимодействия для Component_AiChat_WaitMessage.xaml
    /// </summary>
    public partial class Component_AiChat_WaitMessage : UserControl
    {
        #region Methods/Ev  

        /// <summary>
        /// Событие после завершения стриминга текста
        /// </summary>
        public event EventHandler? Ev_StreamingFinished;

        #endregion

        #region Ui

        /// <summary>
        /// Текст сообщения
        /// </summary>
        public string Prop_Text { set
            {
                // Null, empty or whitespace-only text falls back to the animated default line; any
                // other text hides it and shows the custom block instead.
                if (string.IsNullOrWhiteSpace(value))
                {
                    TextBlock_RecipientMessage.Visibility = Visibility.Visible;
                    TextBlock_RecipientMessageCustom.Visibility = Visibility.Collapsed;
                    TextBlock_RecipientMessageCustom.Text = "";
                }

                else
                {
                    TextBlock_RecipientMessage.Visibility = Visibility.Collapsed;
                    TextBlock_RecipientMessageCustom.Visibility = Visibility.Visible;
                    TextBlock_RecipientMessageCustom.Text = value;
                }
            } }

        #endregion

        #region First Load:

        /// <summary>
        /// Перегрузка компоновщика
        /// </summary>
        public Component_AiChat_WaitMessage()
        {
            InitializeComponent();
            // Not awaited: the loop runs on the UI thread while the control is loaded; it starts
            // on Loaded and stops on Unloaded.
            Loaded += (s, e) => { _ = RunAnimationLoop(); };
            Unloaded += (s, e) => _animationRun++;
        }

        #endregion

        #region Stream

        private bool _isStreaming = false;

        private int _animationRun = 0;

        /// <summary>
        /// Метод для ПОСИМВОЛЬНОГО вывода текста
        /// </summary>
        /// <param name="text">Текст сообщения</param>
        public async Task StartStreamingAsync(string text)
        {
            // Setting this flag pauses the dots loop; the remaining frames of its current pass are
            // skipped, so they do not overwrite the streamed text.
            _isStreaming = true;
            // Tabs become four spaces before the length is taken, so the character count and delay
            // use the expanded text.
            string formattedText = text.Replace("\t", "    "); // Заменяем табуляции на 4 пробела

            // Runs to Length inclusive so the last pass shows the whole string; Substring(0, 0)
            // gives an empty first frame. A 100-character text takes about 3 s at 30 ms per step.
            for (int i = 0; i <= formattedText.Length; i++)
            {
                TextBlock_RecipientMessage.Text = formattedText.Substring(0, i);
                await Task.Delay(30); // Скорость печатания
            }

            // The finished text stays for 3 s before the flag clears and the dots animation takes
            // the block back over.
            await Task.Delay(3000);
            _isStreaming = false;

            // Raised only after the 3 s hold, not as soon as the last character appears.
            Ev_StreamingFinished?.Invoke(this, EventArgs.Empty);

        }


        /// <summary>
        /// Анимация ожидания.
        /// </summary>
        private async Task RunAnimationLoop()
        {
            int run = ++_animationRun;
            while (run == _animationRun) // Цикл анимации, пока контрол загружен
            {
                // Each pass shows four frames 300 ms apart, so one dot cycle is 1.2 s.
                while (_isStreaming == false && run == _animationRun)
                {
                    if (_isStreaming == false) TextBlock_RecipientMessage.Text = "Ai чат печатает ...";
                    await Task.Delay(300);
                    if (_isStreaming == false) TextBlock_RecipientMessage.Text = "Ai чат печатает ";
                    await Task.Delay(300);
                    if (_isStreaming == false) TextBlock_RecipientMessage.Text = "Ai чат печатает .";
                    await Task.Delay(300);
                    if (_isStreaming == false) TextBlock_RecipientMessage.Text = "Ai чат печатает ..";
                    await Task.Delay(300);
                }

                // While streaming, the outer loop only polls the flag every 100 ms.
                await Task.Delay(100);
            }
        }

        #endregion
    }
}
