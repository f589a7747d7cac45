/*
 * Drives the secure-network toggle, its status label and the connect/disconnect loading animation.
 * Prop_IsChecked keeps a backing flag, the toggle and the label in step. While Act_Animation_Start
 * has set the wait flag, Checked and Unchecked from the toggle end the animation instead of
 * counting as user changes. During that time Button_Mask is disabled. One of the three end methods
 * clears the flag again; the error path does so only after a two-second pause. User clicks and
 * state changes go out through events with this control as sender.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using EVRINO.Belsatix.App.Main.Common;

namespace EVRINO.Belsatix.App.Main.Components.Components_Browsers
{
    public partial class Component_Browsers_SecureNetwork : UserControl
    {
        #region Выставление состояния
        /// <summary>
        /// выставить состояния Защищенной сети
        /// </summary>
        public bool Prop_IsChecked
        {
            get
            {
                return _prop_IsChecked;
            }
            // Setting this also sets the toggle and the label. It does not raise
            // Ev_ToggleButton_Checked or Ev_ToggleButton_Unchecked itself.
            set
            {
                _prop_IsChecked = value;
                ToggleButton_Network.Prop_IsChecked = value;
                Prop_TextConnection = value;
            }
        }
        /// <summary>
        /// Смена статуса соединения в метке
        /// </summary>
        public bool Prop_TextConnection
        {
            // Write-only; it changes the label text and colour but not the stored state.
            // FindResource throws if either brush key cannot be found.
            set
            {
                if (value)
                {
                    TextBlock_ConnectionState.Text = "включена";
                    TextBlock_ConnectionState.Foreground = (SolidColorBrush)FindResource("BrandGreen_Brush");
                }
                else
                {
                    TextBlock_ConnectionState.Text = "отключена";
                    TextBlock_ConnectionState.Foreground = (SolidColorBrush)FindResource("LabelDop_Brush");
                }
            }
        }
        #endregion

        #region События
        public event RoutedEventHandler ?Ev_ToggleButton_Click;
        public event RoutedEventHandler ?Ev_ToggleButton_Checked;
        public event RoutedEventHandler ?Ev_ToggleButton_Unchecked;
        public event RoutedEventHandler ?Ev_Button_SelectServer_Click;
        #endregion

        #region Конструктор
        /// <summary>
        /// Дефолтный конструктор
        /// </summary>
        public Component_Browsers_SecureNetwork()
        {
            InitializeComponent();
        }
        private bool _prop_IsChecked = false;
        /// <summary>
        /// True between Act_Animation_Start and the matching end method. While it is set, toggle
        /// state changes are taken as the result of a loading animation.
        /// </summary>
        private bool _prop_Wait = false; 
        #endregion


        #region Действия
        /// <summary>
        /// Обработка нажатия защищенной сети
        /// </summary>
        private void ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            // Click is raised separately from Checked/Unchecked and regardless of the wait flag.
            Ev_ToggleButton_Click?.Invoke(this, e);
        }
        private void ToggleButton_Checked(object sender, RoutedEventArgs e)
        {
            // While waiting, a check ends the connect animation and no event is raised. The stored
            // state and the label stay as they were.
            if (_prop_Wait) { 
                Act_AnimationConnection_End();
            }
            else
            {
                Prop_IsChecked = true;
                Ev_ToggleButton_Checked?.Invoke(this, e);
            }
        }
        private void ToggleButton_Unchecked(object sender, RoutedEventArgs e)
        {
            // While waiting, an uncheck stops all animations without raising
            // Ev_ToggleButton_Unchecked.
            if (_prop_Wait)
            {
                Act_AnimationDisconnection_End();
            }
            else
            {
                Prop_IsChecked = false;
                Ev_ToggleButton_Unchecked?.Invoke(this, e);
            }
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Ev_Button_SelectServer_Click?.Invoke(this, e);
        }


        /// <summary>
        /// Запуск анимации подключения
        /// </summary>
        public void Act_Animation_Start()
        {
            // The flag is set first so toggle events raised during loading take the waiting
            // branches above.
            _prop_Wait = true;
            ToggleButton_Network.StartLoading();
            Button_Mask.IsEnabled = false;
        }
        /// <summary>
        /// Остановка анимации подключения.
        /// </summary>
        public void Act_AnimationConnection_End()
        {
            // EndLoading(true) is called before the flag is cleared, so a Checked it raises still
            // counts as the end of waiting.
            ToggleButton_Network.EndLoading(true);
            _prop_Wait = false;
            Button_Mask.IsEnabled = true;
        }
        /// <summary>
        /// Остановка анимации Даже со старым состоянием
        /// </summary>
        public void Act_AnimationDisconnection_End()
        {
            ToggleButton_Network.StopAllAnimations();
            _prop_Wait = false;
            Button_Mask.IsEnabled = true;
        }

        /// <summary>
        /// Остановка анимации подключения c анимационной ошибкой
        /// </summary>
        public async void Act_AnimationConnection_Err()
        {
            ToggleButton_Network.EndLoading(false);
            // The stored state and the label drop back to off as soon as the error animation
            // starts.
            Prop_IsChecked = false;
            await Task.Delay(2000);
            _prop_Wait = false;
            Button_Mask.IsEnabled = true;
        }

        #endregion
    }
}
