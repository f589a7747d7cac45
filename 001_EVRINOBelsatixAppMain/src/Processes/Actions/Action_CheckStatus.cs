/*
 * Asks the server for this device's status, compares the returned flags and timestamps with those
 * stored in AppConfigWPF, and reloads only the local data sets that changed. CheckStatus runs the
 * whole sequence. A successful call with no value raises Ev_Logout and stops. Otherwise it deletes
 * messages locally, updates the stored flags and device id, then reloads subscriptions,
 * notifications, talks and VPN servers into AppDatas_Api, each followed by its event. Devices are
 * checked last through a separate last-update call. Each stored timestamp is written after its
 * reload, so the next call compares against the new value.
 */
using System;
using System.Linq;
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.Busines.Api.v5;
using EVRINO.Belsatix.Busines.Api.v5.Models.Devices;
using EVRINO.Belsatix.Busines.Definitions;
using EVRINO.Belsatix.Busines.Definitions._Results;

namespace EVRINO.Belsatix.App.Main.Processes.Actions
{
    public class Action_CheckStatus
    {
        /// <summary>
        /// These events carry no data; subscribers read the refreshed lists from AppDatas_Api once
        /// they fire.
        /// </summary>
        public event EventHandler? Ev_DevicesUpdate;
        public event EventHandler? Ev_SubscribesUpdate;
        public event EventHandler? Ev_NotificationsUpdate;
        public event EventHandler? Ev_TalksUpdate;
        public event EventHandler? Ev_VpnServersUpdate;
        public event EventHandler? Ev_Logout;

        /// <summary>
        /// Raised with the list of deleted messages as sender and null arguments, not with this
        /// instance.
        /// </summary>
        public event System.Windows.RoutedEventHandler? Ev_DelMessages; 

        /// <summary>
        /// Runs synchronously; Log is used only for the logout message.
        /// </summary>
        public void CheckStatus(ILogger Log)
        {
            var devices = new Busines.Api.v5.Api_Devices_v5();
            var talks = new Busines.Talks_AI();

            var res = devices.CheckStatus(AppConfigWPF.DeviceID, Environment.MachineName, AppConfigWPF.Version);
            if (!res.IsSuccess)
            {
            }
            else
            {
                // A successful call that returns no value means the device no longer exists on the
                // server, so syncing stops after logout.
                if(res.Value is null)
                {
                    Log.LogInformation("Устройство удалено из другого подключения, будет осуществлен выход");
                    Ev_Logout?.Invoke(this, EventArgs.Empty);
                    return;
                }

                #region Flag удаления сообщений

                // The stored AI flag is read here, before the new Flag_Ai is saved below. If it
                // was false and the server now says true, deletions are skipped on this call and
                // picked up on the next call if the date still differs.
                if( AppConfigWPF.Status_DateLast_DelMessage != res.Value.DateLast_DelMessage && AppConfigWPF.Status_FlagAi)
                {
                    var listDel = talks.GetListDelMessagesByDateTime(AppConfigWPF.Status_DateLast_DelMessage);
                    if (listDel != null && listDel.Count() > 0)
                    {
                        foreach(var item in listDel)
                        {   // удалить локально
                            talks.DeleteDB(item);
                        }
                    }
                    // The date advances even when the list is null or empty, so the same range is
                    // not requested again.
                    AppConfigWPF.Status_DateLast_DelMessage = res.Value.DateLast_DelMessage;
                    Ev_DelMessages?.Invoke(listDel, null);
                }

                #endregion

                // The device id is filled only once and never overwritten afterwards.
                if (AppConfigWPF.DeviceID_ID is null)
                {
                    int iid = res.Value.DeviceID_ID;
                    AppConfigWPF.DeviceID_ID = iid;
                }

                CDeviceCheckStatus r= res.Value;

                if (r.Flag_Vpn != AppConfigWPF.Status_FlagVpn)
                {
                    AppConfigWPF.Status_FlagVpn = r.Flag_Vpn;
                }

                if (r.Flag_Ai != AppConfigWPF.Status_FlagAi)
                {
                    AppConfigWPF.Status_FlagAi = r.Flag_Ai;
                }

                // Subscribe  client
                if (r.DateLast_Subscriptions != AppConfigWPF.Status_DateLast_Subscriptions)
                {
                    var subscr = new EVRINO.Belsatix.Busines.SubscribeClients();
                    AppDatas_Api.List_SubscribeClient = subscr.GetList();
                    AppConfigWPF.Status_DateLast_Subscriptions = r.DateLast_Subscriptions;
                    Ev_SubscribesUpdate?.Invoke(this, new EventArgs());
                }

                if (r.DateLast_Notifications != AppConfigWPF.Status_DateLast_Notifications)
                {
                    var notifications = new Busines.Notifications();
                    AppDatas_Api.List_Notifications = notifications.GetList();
                    // The null-conditional leaves the unread list null when GetList returns null.
                    AppDatas_Api.List_Notifications_Unreaded =
                        AppDatas_Api.List_Notifications?
                            .Where(x => !x.Flag_Read)
                            .ToList();
                    AppConfigWPF.Status_DateLast_Notifications = r.DateLast_Notifications;
                    Ev_NotificationsUpdate?.Invoke(this, new EventArgs());
                }

                if (r.DateLast_Chat != AppConfigWPF.Status_DateLast_Chat)
                {
                    var talksAction = new Busines.Talks();
                    AppDatas_Api.List_Talks = talksAction.GetList();
                    AppConfigWPF.Status_DateLast_Chat = r.DateLast_Chat;
                    Ev_TalksUpdate?.Invoke(this, new EventArgs());
                }

                if (r.DateLast_Servers_Update != AppConfigWPF.Status_DateLast_Servers_Update)
                {
                    var vpnServers = new Busines.VpnServers();
                    AppDatas_Api.List_VpnServers = vpnServers.GetList();
                    AppConfigWPF.Status_DateLast_Servers_Update = r.DateLast_Servers_Update;
                    Ev_VpnServersUpdate?.Invoke(this, new EventArgs());
                }

                // On failure the method returns without changing the stored device date, so the
                // comparison is retried on the next call.
                var resLastDevice = devices.GetLastUpdateDate()  ;
                if (!resLastDevice.IsSuccess)
                {
                    return;
                }

                if (resLastDevice.Value != AppConfigWPF.Status_DateLast_Devices_Update)
                {
                    var devicesAction = new Busines.Devices();
                    var resA_Devices = devices.GetActiveDevicesList();
                    if (!resA_Devices.IsSuccess)
                    {
                        return;
                    }

                    devicesAction.RefreshData(resA_Devices.Value);
                    // The date is stored only after RefreshData succeeds with the fetched list,
                    // before rebuilding List_Devices.
                    AppConfigWPF.Status_DateLast_Devices_Update = resLastDevice.Value;
                    AppDatas_Api.List_Devices = devicesAction.GetList(false);

                    Ev_DevicesUpdate?.Invoke(this, new EventArgs());
                }
            }
        }
    }
}
