/*
 * Gets the client's subscription list from one GET endpoint, repeating the call while it fails and
 * H_Apis.LogsFail_AndChangeApi returns true. It returns the last list with the success flag.
 */
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using EVRINO.Belsatix.Busines.Api.v5.Models.SubscribeClients;
using EVRINO.Belsatix.Busines.Definitions._Results;
using EVRINO.Belsatix.Busines.Helpers;
using EVRINO.Belsatix.Common;

namespace EVRINO.Belsatix.Busines.Api.v5
{
    class Api_SubscribeClients_v5
    {
        //Переменные
        private readonly ILogger _log;

        //Конструктор
        public Api_SubscribeClients_v5()
        {
            _log = AppLog.CreateLogger(GetType());
        }
        public CResult<List<Model_SubscribeClients_GetList_v5>?> GetList()
        {
            bool flag;
            string strURL = "/SubscribeClients/GetList";

            List<Model_SubscribeClients_GetList_v5> resultInfo;

            do
            {
                // The helper's out identifier is thrown away with a discard, and the list type is
                // declared nullable, so Value may be null.
                resultInfo = Apis_DatasGet<List<Model_SubscribeClients_GetList_v5>?>.GetData(null, strURL, true, out flag, out _);
            } while (!flag && H_Apis.LogsFail_AndChangeApi(_log, strURL));

            return new CResult<List<Model_SubscribeClients_GetList_v5>?>(flag) { Value = resultInfo };
        }
    }

}
