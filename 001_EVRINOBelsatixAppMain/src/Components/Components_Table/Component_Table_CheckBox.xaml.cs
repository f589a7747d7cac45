/*
 * Shows either Grid_Check or Grid_Default depending on the bool Prop_State. On a click, Prop_State
 * is flipped only if Prop_CanUserChecked has been set to true; Ev_Click is raised on every click
 * either way, after any flip, so handlers see the new state. Prop_IdName and Prop_Name are plain
 * values stored for handlers, which receive this control as the sender.
 */
using System.Windows;
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Components.Components_Table
{
    public partial class Component_Table_CheckBox : UserControl
    {
        // Переменные
        private bool _prop_CanUserChecked; // Можно ставить галки?

        // Событие
        public event RoutedEventHandler Ev_Click = null;

        #region Свойство Prop_CanUserChecked
        /// <summary>
        /// Write-only. Its backing field starts as false, so clicks raise Ev_Click without toggling
        /// until this is set to true.
        /// </summary>
        public bool Prop_CanUserChecked { set => _prop_CanUserChecked = value; }
        #endregion Свойство Prop_CanUserChecked

        #region Свойство <Prop_State> - ע способ
        public static readonly DependencyProperty Prop_StateProperty =
        DependencyProperty.Register(
            nameof(Prop_State),
            typeof(bool),
            typeof(Component_Table_CheckBox),
            new PropertyMetadata(false, OnStatePropertyChanged));

        public bool Prop_State
        {
            get => (bool)GetValue(Prop_StateProperty);
            set => SetValue(Prop_StateProperty, value);
        }

        /// <summary>
        /// WPF calls this only when Prop_State changes, so the default false does not set the
        /// grids' visibility until the value has been changed.
        /// </summary>
        public static void OnStatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var Check_01 = d as Component_Table_CheckBox;
            if (Check_01 != null) { Check_01.UpdateState((bool)(e.NewValue)); }
        }
        private void UpdateState(bool State)
        {
            // True shows the checked grid and collapses the default one, and false does the
            // reverse, so exactly one grid is visible after any change.
            if (State)
            {
                Grid_Check.Visibility = Visibility.Visible;
                Grid_Default.Visibility = Visibility.Collapsed;
            }
            else
            {
                Grid_Check.Visibility = Visibility.Collapsed;
                Grid_Default.Visibility = Visibility.Visible;
            }
        }
        #endregion Свойство <Prop_State> - ע способ

        #region Свойство Prop_IdName
        /// <summary>
        /// A stored integer with a default of 0 and no callback.
        /// </summary>
        public static readonly DependencyProperty Prop_IdNameProperty =
        DependencyProperty.Register("Prop_IdName", typeof(int),
            typeof(Component_Table_CheckBox), new PropertyMetadata(0));
        public int Prop_IdName { get => (int)GetValue(Prop_IdNameProperty); set => SetValue(Prop_IdNameProperty, value); }
        #endregion Свойство Prop_IdName

        #region Свойство Name
        /// <summary>
        /// A stored string with a default of null and no callback.
        /// </summary>
        public static readonly DependencyProperty Prop_NameProperty =
        DependencyProperty.Register("Prop_Name", typeof(string),
            typeof(Component_Table_CheckBox), new PropertyMetadata(null));
        public string Prop_Name { get => (string)GetValue(Prop_NameProperty); set => SetValue(Prop_NameProperty, value); }
        #endregion Свойство Name


        // Конструктор
        public Component_Table_CheckBox() => InitializeComponent();

        // Обработчики событий / действие пользователя
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // Если можно менять статус чекбокса
            if (_prop_CanUserChecked) { Prop_State = !Prop_State; }

            //  Происходит событие во внешнем интрефейсе
            Ev_Click?.Invoke(this, e);
        }
    }
}
