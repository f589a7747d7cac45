/*
 * A selectable row for a model option. Its setters write the title, subtitle and background
 * straight into XAML elements, and Prop_Radiobutton stores the checked state and mirrors it into
 * the inner radio control. Clicks on that control are raised again as Ev_RadioClick with this row
 * as the sender, so a handler can read ID to tell which row was picked. A click does not change
 * the row's own checked state.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace EVRINO.Belsatix.App.Main.Components.Components_AiChat
{
    /// <summary>
    /// Логика взаимодействия для Component_AiChat_SegmentAiModel.xaml
    /// </summary>
    public partial class Component_AiChat_SegmentAiModel : UserControl
    {
        // Событие клика по радиокнопке:
        public event RoutedEventHandler? Ev_RadioClick;

        #region Ui

        /// <summary>
        /// ID сегмента
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// Цвет элемента
        /// </summary>
        public bool Prop_SubColor { set
            {
                // true selects the lighter background resource and false selects the regular one;
                // FindResource throws if either key is missing from the resource scope.
                if(value == true)
                {
                    Grid_Main.Background = (Brush)FindResource("BackgroundMain_Light_Brush");
                }

                else
                {
                    Grid_Main.Background = (Brush)FindResource("BackgroundMain_Brush");
                }
            } }

        /// <summary>
        /// Заголовок данного элемента
        /// </summary>
        public string Prop_Title { set { this.TextBlock_Main.Text = value; } }

        /// <summary>
        /// Текст данного элемента
        /// </summary>
        public string Prop_Text { set { this.TextBlock_Sub.Text = value; } }

        /// <summary>
        /// Backing field for Prop_Radiobutton; because it is public, writing it directly skips the
        /// update of Radiobutton_Main, and the two can then disagree.
        /// </summary>
        public bool _prop_Radiobutton;

        /// <summary>
        /// Состояние кнопки
        /// </summary>
        public bool Prop_Radiobutton { get {  return _prop_Radiobutton; } set
            {
                _prop_Radiobutton = value;
                // The field is set first, so the getter already reports the new value by the time
                // the inner control updates.
                this.Radiobutton_Main.Prop_IsEnabled = value;
            } }

        #endregion

        #region First Load:

        /// <summary>
        /// Перегрузка компоновщика
        /// </summary>
        public Component_AiChat_SegmentAiModel()
        {
            InitializeComponent();
        }

        #endregion

        #region Radio/Events

        private void Radiobutton_Main_Ev_RadioClick(object sender, RoutedEventArgs e)
        {
            // The sender becomes this row, and the original RoutedEventArgs are passed through.
            Ev_RadioClick?.Invoke(this, e);
        }

        #endregion
    }
}
