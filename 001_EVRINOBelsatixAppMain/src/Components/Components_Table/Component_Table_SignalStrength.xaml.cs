/*
 * Displays one of four signal-strength images chosen by an ESignalStrength dependency property.
 * Each change first hides every image and then reveals the single matching one, so at most one
 * image is visible at a time.
 */
using System.Windows;
using System.Windows.Controls;
using EVRINO.Belsatix.App.Main.Models;

namespace EVRINO.Belsatix.App.Main.Components.Components_Table
{
    /// <summary>
    /// Логика взаимодействия для Component_Table_SignalStrength.xaml
    /// </summary>
    public partial class Component_Table_SignalStrength : UserControl
    {
        /// <summary>
        /// The _NotSet default does not trigger the callback on construction. Until the first
        /// assignment, the four images keep whatever visibility the XAML gives them.
        /// </summary>
        public static readonly DependencyProperty Prop_SignalStrengthProperty = DependencyProperty.Register(
            nameof(Prop_SignalStrength),
            typeof(Models_Enums.ESignalStrength),
            typeof(Component_Table_SignalStrength),
            new PropertyMetadata(Models_Enums.ESignalStrength._NotSet, OnSignalStrengthChanged));

        public Models_Enums.ESignalStrength Prop_SignalStrength
        {
            get => (Models_Enums.ESignalStrength)GetValue(Prop_SignalStrengthProperty);
            set => SetValue(Prop_SignalStrengthProperty, value);
        }

        // Обработчик изменения свойства Prop_SignalStrength
        private static void OnSignalStrengthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The type test makes the callback do nothing for any other DependencyObject instead
            // of throwing on a cast.
            if (d is Component_Table_SignalStrength control)
            {
                var newValue = (Models_Enums.ESignalStrength)e.NewValue;
                control.UpdateSignalVisibility(newValue);
            }
        }

        private void UpdateSignalVisibility(Models_Enums.ESignalStrength signalStrength)
        {
            // Сначала скрываем все сигналы
            Image_Signal_Low.Visibility = Visibility.Hidden;
            // Without this reset, the previous level's image would stay visible next to the new
            // one, because the switch only ever turns a single image on.
            Image_Signal_Medium.Visibility = Visibility.Hidden;
            Image_Signal_High.Visibility = Visibility.Hidden;
            Image_Signal_Max.Visibility = Visibility.Hidden;

            // Активируем соответствующий сигналы в зависимости от уровня
            switch (signalStrength)
            {
                case Models_Enums.ESignalStrength.Low:
                    Image_Signal_Low.Visibility = Visibility.Visible;
                    break;
                case Models_Enums.ESignalStrength.Medium:
                    Image_Signal_Medium.Visibility = Visibility.Visible;
                    break;
                case Models_Enums.ESignalStrength.High:
                    Image_Signal_High.Visibility = Visibility.Visible;
                    break;
                case Models_Enums.ESignalStrength.Max:
                    Image_Signal_Max.Visibility = Visibility.Visible;
                    break;
                // This branch is reached for _NotSet or any unlisted value: all images stay hidden
                // and a message box is shown. For example, changing from High back to _NotSet
                // clears the display.
                default:
                    MessageBox.Show("Ошибка");
                    break;
            }
        }

        public Component_Table_SignalStrength()
        {
            InitializeComponent();
        }
    }
}
