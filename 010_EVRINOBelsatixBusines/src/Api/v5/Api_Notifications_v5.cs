/*
 * Reads the client's notification list and marks a single notification as read, both through the
 * shared helpers inside the same retry loop used by the other wrappers. Results come back in
 * CResult objects whose flag reflects the last attempt.
 */
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using EVRINO.Belsatix.Busines.Api.v5.Models.Notifications;
using EVRINO.Belsatix.Busines.Api.v5.Models._Common;
using EVRINO.Belsatix.Busines.Definitions._Results;
using EVRINO.Belsatix.Busines.Helpers;
using EVRINO.Belsatix.Common;

namespace EVRINO.Belsatix.Busines.Api.v5
{
    class Api_Notifications_v5
    {
        private readonly ILogger _log;

        //Конструктор
        public Api_Notifications_v5()
        {
            _log = AppLog.CreateLogger(GetType());
        }

        public CResult<List<Model_Notifications_GetList_v5>> GetList()
        {
            string strURL = "/ClientNotifications/GetList";

            List<Model_Notifications_GetList_v5> resultInfo;

            bool flag;

            do
            {
                resultInfo = Apis_DatasGet<List<Model_Notifications_GetList_v5>>.GetData(null, strURL, true, out flag, out int? resultID);
            } while (!flag && H_Apis.LogsFail_AndChangeApi(_log, strURL));

            return new CResult<List<Model_Notifications_GetList_v5>>(flag) { Value = resultInfo };
        }

        /// <summary>
        /// The notification identifier travels inside the shared single-integer model rather than a
        /// dedicated request type, and the server's integer reply is returned as Value.
        /// </summary>
        public CResult<int?> MarkAs_Read(int NotificationID)
        {
            bool flag;
            Model_Common_Int_v5 tmpModel = new()
            {
                Data_Int = NotificationID
            };
            string strURL = "/ClientNotifications/MarkAs_Read";

            int result;
            do
            {
                // Passes true as the third argument, as the list call does.
                result = Apis_DatasPost<Model_Common_Int_v5, int>.PostData(tmpModel, strURL, true, out flag, out int? resultID);
            } while (!flag && H_Apis.LogsFail_AndChangeApi(_log, strURL));

            return new CResult<int?>(flag) { Value = result };
        }
    }
}
