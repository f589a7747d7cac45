/*
 * Provides one editable row of the VPN exception list. Prop_ID and Prop_Date are only carried so
 * the parent can write them back, and Prop_Text is the displayed address. Edit hides the display
 * so the input can be typed in. Save copies the input to the display and raises Ev_Save, and
 * remove collapses the row and raises Ev_Remove. Typed characters are filtered so the input stays
 * a prefix of a dotted IPv4 address.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VlessCore.Common;

namespace EVRINO.Belsatix.App.Main.Components.Components_AppParams
{
    public partial class Component_AppParams_IpExceptionsFild : UserControl
    {
        public int Prop_ID { get; set; }
        /// <summary>
        /// Reads and writes the display text, not the input box, so the parent sees only saved
        /// text.
        /// </summary>
        public string Prop_Text { get { return TextBlock_Info.Text; } set { TextBlock_Info.Text = value; } }
        public DateTime Prop_Date { get; set; }


        public event RoutedEventHandler ?Ev_Remove;
        public event RoutedEventHandler ?Ev_Save;

        #region Конструкторы
        /// <summary>
        /// Дефолтный конструктор
        /// </summary>
        public Component_AppParams_IpExceptionsFild()
        {
            InitializeComponent();
        } 
        #endregion

        #region Обработчики событий
        private void Button_Remove_Click(object sender, RoutedEventArgs e)
        {
            // The row hides itself before the parent removes it, so it vanishes even if no handler
            // is attached.
            this.Visibility = Visibility.Collapsed;

            // The row itself is the sender, which the parent relies on to find it.
            Ev_Remove?.Invoke(this, e);
        }
        private void Button_Edit_Click(object sender, RoutedEventArgs e)
        {
            this.Grid_Info.Visibility = Visibility.Collapsed;
            this.Button_Main.Visibility = Visibility.Collapsed;
            this.TextBlock_Input.Focus();
        }
        private void Button_Save_Click(object sender, RoutedEventArgs e)
        {
            TextBlock_Info.Text = TextBlock_Input.Text;
            // A blank entry becomes the placeholder text, and the parent then reads that text back
            // as the address.
            if (TextBlock_Info.Text.IsNullOrWhiteSpace())
            {
                TextBlock_Info.Text = "Введите IP";
            }

            this.Button_Main.Visibility = Visibility.Visible;
            this.Grid_Info.Visibility = Visibility.Visible;

            Ev_Save?.Invoke(this, e);
        }
        private void TextBox_Scale_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (sender is TextBox textBox)
            {
                string currentText = textBox.Text;
                int caretIndex = textBox.CaretIndex;
                // The check runs on the text as it would be after this keystroke. For example,
                // "192.16" with caret at the end and "8" typed gives "192.168".
                string newText = currentText.Insert(caretIndex, e.Text);

                // Разрешаем только цифры и точки
                if (!char.IsDigit(e.Text, 0) && e.Text != ".")
                {
                    e.Handled = true;
                    return;
                }

                // Проверяем максимальную длину (255.255.255.255)
                if (newText.Length > 15)
                {
                    e.Handled = true;
                    return;
                }

                // Проверяем, что новые символы не создают невалидный IP
                if (!IsValidPartialIp(newText))
                {
                    e.Handled = true;
                    return;
                }
            }
        } 
        #endregion




        /// <summary>
        /// Accepts prefixes of an address, not only complete ones. "192.168." passes because only
        /// the last part may be empty. "1..2" fails on the empty middle part, "1.2.3.4.5" fails on
        /// its fifth part, "256" fails the range check and "01" fails the leading-zero check. A
        /// single "0" is allowed.
        /// </summary>
        private static bool IsValidPartialIp(string text)
        {
            string[] parts = text.Split('.');

            if (parts.Length > 4) return false;

            for (int i = 0; i < parts.Length; i++)
            {
                string part = parts[i];

                // Пустая часть допустима только последней (если текст заканчивается на точку)
                if (i < parts.Length - 1 && string.IsNullOrEmpty(part))
                    return false;

                // Если это последняя часть и пустая - это нормально (может быть после точки)
                if (i == parts.Length - 1 && string.IsNullOrEmpty(part))
                    continue;

                // Проверяем длину
                if (part.Length > 3)
                    return false;

                // Проверяем число
                if (!int.TryParse(part, out int value))
                    return false;

                // Проверяем диапазон
                if (value < 0 || value > 255)
                    return false;

                // Запрещаем ведущие нули (01, 001)
                if (part.Length > 1 && part.StartsWith('0'))
                    return false;
            }

            return true;
        }
    }
}
