/*
 * Wraps the device endpoints: a status ping that reports the client's current flags and
 * last-change dates, the date the device list last changed, the list of authorized devices, and
 * the removal of one device. Each method runs the shared GET or POST helper in the same retry loop
 * and returns a CResult carrying the final success flag. CheckStatus also converts the server
 * model into a CDeviceCheckStatus, moving the nested date block up into top-level fields.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using EVRINO.Belsatix.Busines.Api.v5.Models;
using EVRINO.Belsatix.Busines.Api.v5.Models.Devices;
using EVRINO.Belsatix.Busines.Definitions;
using EVRINO.Belsatix.Busines.Definitions._Results;
using EVRINO.Belsatix.Busines.Helpers;
using EVRINO.Belsatix.Common;

namespace EVRINO.Belsatix.Busines.Api.v5
{
    /// <summary>
    ///  Класс для работы с устройствами
    /// </summary>
    public class Api_Devices_v5
    {
        //Поля класса
        private readonly ILogger _log;

        //Конструктор
        public Api_Devices_v5()
        {
            _log = AppLog.CreateLogger(GetType());
        }


        /// <summary>
        ///  Ping-запрос на получение текущего периода использования клиента
        /// </summary>
        public CResult<CDeviceCheckStatus> CheckStatus(string DeviceID, string DeviceName, string Version)
        {
            bool flagResult;

            // The device type is fixed at 3 for every ping sent from this class; the other three
            // fields come straight from the caller.
            Model_Devices_Ping_v5 tmpModel = new()
            {
                DeviceID = DeviceID,
                DeviceName = DeviceName,
                Version = Version,
                Client_DeviceTypeID = 3
            };
            string strURL = "/Devices/GetStatus";

            //Выполнение
            Model_Devices_CheckStatus_v5 result;
            do
            {
                // This call passes a sixth argument of true, which no other call in these wrappers
                // passes.
                result = Apis_DatasPost<Model_Devices_Ping_v5, Model_Devices_CheckStatus_v5>.PostData(tmpModel, strURL, true, out flagResult, out int? result_ID, true);
            } while (!flagResult && H_Apis.LogsFail_AndChangeApi(_log, strURL));

            // Stays null when the helper returns no model, so a caller can get a null Value
            // together with a true flag.
            CDeviceCheckStatus? resultReturn = null;
            if (result != null)
            {
                // The null-conditional access means a missing CheckDateLasts block yields null for
                // all five dates, while DeviceID_ID and the two flags are still copied.
                resultReturn = new CDeviceCheckStatus
                {
                    DeviceID_ID = result.DeviceID,
                    Flag_Vpn = result.Flag_Vpn,
                    Flag_Ai = result.Flag_Ai,
                    DateLast_Subscriptions = result.CheckDateLasts?.DateLast_Subscriptions,
                    DateLast_Notifications = result.CheckDateLasts?.DateLast_Notifications,
                    DateLast_Chat = result.CheckDateLasts?.DateLast_Chat,
                    DateLast_Servers_Update = result.CheckDateLasts?.DateLast_ServersUpdate,
                    DateLast_DelMessage = result?.CheckDateLasts?.DateLast_DelMessage
                };
            }


            return new CResult<CDeviceCheckStatus>(flagResult) { Value = resultReturn };
        }

        /// <summary>
        ///  Получение даты последнего обновления списка устройств
        /// </summary>
        public CResult<DateTime?> GetLastUpdateDate()
        {
            bool flag;

            string strURL = "/Devices/GetLastUpdateDate";

            DateTime? result;
            do
            {
                // The helper is typed with DateTime?, so a missing date comes back as null rather
                // than as DateTime's default value.
                result = Apis_DatasGet<DateTime?>.GetData(null, strURL, true, out flag, out int? resultID);
            } while (!flag && H_Apis.LogsFail_AndChangeApi(_log, strURL));

            return new CResult<DateTime?>(flag) { Value = result };
        }

        /// <summary>
        ///  Получение списка авторизованных устройств
        /// </summary>
        public CResult<List<Model_Devices_ClientDevice>> GetActiveDevicesList()
        {
            bool flag;

            string strURL = "/Devices/GetActiveDevicesList";

            List<Model_Devices_ClientDevice> result;
            do
            {
                result = Apis_DatasGet<List<Model_Devices_ClientDevice>>.GetData(null, strURL, true, out flag, out int? resultID);
            } while (!flag && H_Apis.LogsFail_AndChangeApi(_log, strURL));

            return new CResult<List<Model_Devices_ClientDevice>>(flag) { Value = result };
        }

        /// <summary>
        ///  Отключить устройство
        /// </summary>
        public CResult<int?> RemoveDevice(int ID, string DeviceID)
        {
            bool flag;

            // Sends both the numeric ID and the DeviceID string, and reads the server's answer as
            // an int.
            Model_Devices_Remove_v5 tmpModel = new()
            {
                ID = ID,
                DeviceID = DeviceID
            };

            string strURL = "/Devices/RemoveDevice";

            int? result;

            do
            {
                result = Apis_DatasPost<Model_Devices_Remove_v5, int>.PostData(tmpModel, strURL, true, out flag, out int? resultID);
            } while (!flag && H_Apis.LogsFail_AndChangeApi(_log, strURL));

            return new CResult<int?>(flag) { Value = result };
        }
    }
}
