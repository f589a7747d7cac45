/*
 * Shows the client's subscriptions in a table filled through the Prop_DataSource_SubscribeClients
 * setter. Each business record becomes a row model with a type, an end date, a price and an active
 * or inactive status, and the table is then rebound to the new list. A null source shows a
 * replacement banner and leaves the table empty. The back button only raises
 * Ev_GoBack_Button_Click for the host.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using EVRINO.Belsatix.App.Main.Components._Components_Common;
using EVRINO.Belsatix.App.Main.Helpers;
using EVRINO.Belsatix.App.Main.Models;
using EVRINO.Belsatix.Busines.Definitions.Enums;

namespace EVRINO.Belsatix.App.Main.Pages
{
    /// <summary>
    /// Логика взаимодействия для Page_Profile_Subscriptions.xaml
    /// </summary>
    public partial class Page_Profile_Subscriptions : UserControl
    {
        /* Поля */
        List<Model_Subscriptions> list_datas = new List<Model_Subscriptions>();


        /* События */
        public event RoutedEventHandler? Ev_GoBack_Button_Click;

        /* Цепочка инициализации */
        public Page_Profile_Subscriptions()
        {
            InitializeComponent();

            SubscriptionsTable.ItemsSource = list_datas;
        }
        private void Component_Common_GoBack_Ev_Button_Click(object sender, RoutedEventArgs e)
        {
            Ev_GoBack_Button_Click?.Invoke(this, e);
        }

        /* Параметры */
        public List<Busines.Definitions.CSubscribeClient> Prop_DataSource_SubscribeClients
        {
            set
            {
                // A new list on each set discards the earlier rows.
                list_datas = new List<Model_Subscriptions>();

                if (value != null)
                {
                    this.ReplacementBanner.Visibility = Visibility.Collapsed;

                    foreach (var item in value)
                    {
                        // Only Active counts as active; Ended, Cancel and any other status count
                        // as inactive.
                        Models_Enums.EStatus statusLocal = item.Subscribe_Client_StatusID switch
                        {
                            ESubscribeClient_Status.Active => Models_Enums.EStatus.Active,
                            ESubscribeClient_Status.Ended => Models_Enums.EStatus.NoActive,
                            ESubscribeClient_Status.Cancel => Models_Enums.EStatus.NoActive,
                            _ => Models_Enums.EStatus.NoActive,
                        };

                        // Missing values show as a dash: a null Date_End gives "-", and otherwise
                        // the short date form; a null Tariff_Summ also gives "-".
                        Model_Subscriptions model = new Model_Subscriptions() 
                        { 
                            ID = item.ID,

                            SubscribeType = item.Subscribe_Type_RU,
                            SubscribeDate = item.Date_End?.ToShortDateString() ?? "-",
                            SubscribePrice = item.Tariff_Summ?.ToString() ?? "-",
                            SubscribeStatus = statusLocal
                        };


                        this.list_datas.Add(model);
                    }
                }
                else
                {
                    this.ReplacementBanner.Visibility = Visibility.Visible;
                }

                // Resetting the source to null first makes the table rebuild from the new list.
                SubscriptionsTable.ItemsSource = null;
                SubscriptionsTable.ItemsSource = list_datas;
            }
        }
    }
}
