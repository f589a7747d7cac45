/*
 * Shows, edits and saves the list of VPN exception addresses. Each address is one
 * Component_AppParams_IpExceptionsFild row in StackPanel_Ips. Assigning Prop_Data rebuilds every
 * row, toggles the empty-list banner and writes the list as JSON under "VPN_Exceptions". Row save
 * and remove events go through Update_Data, which reads the rows back into a list, assigns it to
 * Prop_Data and splits the addresses into the shared IP and URL lists in AppVars. SetDatabaseValue
 * loads the stored JSON and runs the same path.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.App.Main.Models;
using EVRINO.Belsatix.Busines;

namespace EVRINO.Belsatix.App.Main.Components.Components_AppParams
{
    public partial class Component_AppParams_ExceptionsIpParams : UserControl
    {
        public List<Model_ExceptionVPN> Prop_Data
        {
            // The stored value is rewritten on every assignment, so a null list is serialized as
            // "null" and an empty list as "[]". Rows are recreated from scratch, so handlers on
            // earlier rows are dropped with them.
            set
            {
                _prop_Data = value;

                StackPanel_Ips.Children.Clear();

                // A null or empty list shows ReplacementBanner in place of the rows.
                if (value is not null && value.Count > 0)
                {
                    this.ReplacementBanner.Visibility = Visibility.Collapsed;
                    foreach (Model_ExceptionVPN val in value)
                    {
                        Component_AppParams_IpExceptionsFild item = new Component_AppParams_IpExceptionsFild();
                        item.Prop_ID = val.Id;
                        item.Prop_Date = val.Date;
                        item.Prop_Text = val.Adress;

                        // The handlers are attached here and in Add_VPNException_Click, so rows
                        // from both paths report back to Update_Data.
                        item.Ev_Remove += Elem_Ev_Remove;
                        item.Ev_Save += Update_Data;
                        StackPanel_Ips.Children.Add(item);
                    }
                }
                else
                {
                    this.ReplacementBanner.Visibility = Visibility.Visible;
                }

                string jsonstr = JsonSerializer.Serialize(value);

                Setups setups = new();
                setups.SetStrVal("VPN_Exceptions", jsonstr);
            }
        }
        /// <summary>
        /// Holds the last list assigned to Prop_Data; Update_Data clears and refills this same
        /// instance.
        /// </summary>
        public List<Model_ExceptionVPN> _prop_Data = new List<Model_ExceptionVPN>();

        #region Конструктор
        public Component_AppParams_ExceptionsIpParams()
        {
            InitializeComponent();
        }
        #endregion

        #region Обработчики событий
        /// <summary>
        /// The new row has default ID and date and is not stored until its own save raises Ev_Save.
        /// </summary>
        private void Add_VPNException_Click(object sender, RoutedEventArgs e)
        {
            Component_AppParams_IpExceptionsFild item = new Component_AppParams_IpExceptionsFild();

            item.Ev_Remove += Elem_Ev_Remove;
            item.Ev_Save += Update_Data;

            StackPanel_Ips.Children.Add(item);
            this.ReplacementBanner.Visibility = Visibility.Collapsed;
        }
        private void Elem_Ev_Remove(object sender, RoutedEventArgs e)
        {
            // The row raises Ev_Remove with itself as sender, which is how it is found and removed
            // here.
            if (sender as Component_AppParams_IpExceptionsFild is Component_AppParams_IpExceptionsFild control)
            {
                StackPanel_Ips.Children.Remove(control);
            }
            Update_Data(sender, e);
        }
        private void Update_Data(object sender, RoutedEventArgs e)
        {
            // Rebuilds the list only from rows still in the panel, in their on-screen order.
            _prop_Data.Clear();
            if (StackPanel_Ips.Children is not null)
            {
                foreach (UIElement? child in StackPanel_Ips.Children)
                {
                    if (child as Component_AppParams_IpExceptionsFild is Component_AppParams_IpExceptionsFild control)
                    {
                        Model_ExceptionVPN val = new Model_ExceptionVPN();
                        val.Id = control.Prop_ID;
                        val.Date = control.Prop_Date;
                        val.Adress = control.Prop_Text;

                        _prop_Data.Add(val);
                    }
                }
            }
            // Reassigning the refilled list persists it and recreates the rows from it.
            Prop_Data = _prop_Data;

            if (AppVars.List_LocalIPVpnExceprions.Count > 0)
            {
                AppVars.List_LocalIPVpnExceprions.Clear();
            }
            if (AppVars.List_LocalUrlExceprions.Count > 0)
            {
                AppVars.List_LocalUrlExceprions.Clear();
            }
            // Each address goes into exactly one list: CheckIfCorrectIP sends it to the IP list,
            // and anything else, such as a host name, goes to the URL list.
            foreach (string val in this._prop_Data.Select(a => a.Adress))
            {
                if (EVRINO.Belsatix.Others.Sing_Box.Helpers.H_Url.CheckIfCorrectIP(val))
                {
                    AppVars.List_LocalIPVpnExceprions.Add(val);
                }
                else
                {
                    AppVars.List_LocalUrlExceprions.Add(val);
                }
            }
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        } 
        #endregion

        #region Взятие данных
        public void SetDatabaseValue()
        {
            Setups setups = new Setups();
            string? json = setups.GetStrVal("VPN_Exceptions");

            // A missing or blank value leaves the rows and AppVars untouched. Malformed JSON makes
            // Deserialize throw, and a stored "null" deserializes to null and is skipped.
            if (!string.IsNullOrWhiteSpace(json))
            {
                List<Model_ExceptionVPN>? exceptions = JsonSerializer.Deserialize<List<Model_ExceptionVPN>>(json);
                if (exceptions is not null)
                {
                    Prop_Data = exceptions;
                    // Prop_Data alone does not refill the AppVars lists, so Update_Data runs after
                    // it.
                    Update_Data(this, new RoutedEventArgs());
                }
            }
        } 
        #endregion




        
    }
}
