/*
 * Modal list for picking an AI model. Prop_Data builds one segment per model. The page keeps the
 * segments mutually exclusive by clearing every radio except the clicked one. OK scans the
 * segments for the selected one and raises Ev_Ok with that model's ID as sender, or 0 when none is
 * selected. Cancel and radio clicks are forwarded with their original sender.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using EVRINO.Belsatix.App.Main.Components.Components_AiChat;
using EVRINO.Belsatix.App.Main.Models;

namespace EVRINO.Belsatix.App.Main.Pages.Modals
{
    /// <summary>
    /// Логика взаимодействия для Page_Modal_AiModel.xaml
    /// </summary>
    public partial class Page_Modal_AiModel : UserControl
    {
        #region Свойства компонента
        public List<Model_AiModels> Prop_Data
        {
            set
            {
                // Clearing first means each assignment replaces the list; null or an empty list
                // leaves it empty.
                this.StackPanel_Content.Children.Clear();
                if (value != null)
                {
                    if(value.Count > 0)
                    {
                        // i starts at 2 and is incremented before use, so the first item gets 3
                        // (Prop_SubColor false) and the second gets 4 (true). The shading
                        // alternates from the top.
                        int i = 2;
                        foreach (Model_AiModels item in value)
                        {
                            i++;
                            Component_AiChat_SegmentAiModel component = new()
                            {
                                ID = item.ID,
                                Prop_Title = item.AiModelName,
                                Prop_Text = item.Description_RU,
                                Prop_SubColor = (i % 2 == 0)
                            };
                            // Every segment's radio click goes through this page, which keeps the
                            // selection to one segment.
                            component.Ev_RadioClick += Component_AiChat_SegmentAiModel_Ev_RadioClick;
                            this.StackPanel_Content.Children.Add(component);
                        }
                    }
                }
            }
        }
        #endregion

        #region Подключение собственных кнопок компонента
        //Установка ИИ-модели
        public event RoutedEventHandler? Ev_RadioClick;

        //Ок
        public event RoutedEventHandler? Ev_Ok;

        //отмена
        public event RoutedEventHandler? Ev_Cancel;
        #endregion

        #region Конструктор
        public Page_Modal_AiModel()
        {
            InitializeComponent();
        }
        #endregion

        #region Внутрии события нажатия кнопок
        private void Button_Cancel_Ev_Button_Click(object sender, RoutedEventArgs e)
        {
            Ev_Cancel?.Invoke(sender, e);
        }

        private void Button_Ok_Ev_Button_Click(object sender, RoutedEventArgs e)
        {
            // Stays 0 when no segment is checked; otherwise the first checked segment in panel
            // order gives the ID.
            int id = 0;
            foreach (object item in this.StackPanel_Content.Children)
            {
                if(item is Component_AiChat_SegmentAiModel segment)
                {
                    if (segment.Prop_Radiobutton == true)
                    {
                        id = segment.ID;
                        break;
                    }
                }
            }
            // The ID is passed boxed as the sender, so Ev_Ok handlers read an int from sender
            // rather than a control.
            Ev_Ok?.Invoke(id, e);
        }

        private void Component_AiChat_SegmentAiModel_Ev_RadioClick(object sender, RoutedEventArgs e)
        {
            if(sender is not Component_AiChat_SegmentAiModel selectComponent)
            {
                return;
            }

            foreach (object item in this.StackPanel_Content.Children)
            {
                if (item is Component_AiChat_SegmentAiModel segment)
                {
                    // The comparison is by reference, so exactly the clicked segment ends up
                    // checked and all others are cleared.
                    segment.Prop_Radiobutton = (segment == selectComponent);
                    // OK becomes usable once a model has been picked.
                    Button_Ok.Prop_Disabled = false; // Разблокировка кнопки
                }
            }
            Ev_RadioClick?.Invoke(sender, e);

        }
        #endregion
    }
}
