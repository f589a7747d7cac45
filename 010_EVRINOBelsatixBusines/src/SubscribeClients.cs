/*
 * Fetches the subscribed-client list from the v5 API and keeps the latest good result as JSON
 * under the setting key Subscribes_Json. GetList tries the API first and, on success, overwrites
 * the saved copy. When the API call fails or returns no value, it returns the saved copy instead,
 * so callers still get the last known list while the API is unreachable.
 */
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.Busines.Api.v5;
using EVRINO.Belsatix.Busines.Api.v5.Models.SubscribeClients;
using EVRINO.Belsatix.Busines.Definitions;
using EVRINO.Belsatix.Busines.Helpers;
using EVRINO.Belsatix.Common;

namespace EVRINO.Belsatix.Busines
{
    public class SubscribeClients
    {
        private readonly ILogger _log;
        private readonly Setups_Typed<CSubscribeClient_List> _bl_setupsTyped;

        private readonly Api_SubscribeClients_v5 _bl_api_SubscribeClients = new Api_SubscribeClients_v5();

        public SubscribeClients()
        {
            _log = AppLog.CreateLogger(GetType());
            _bl_setupsTyped = new Setups_Typed<CSubscribeClient_List>();
        }

        private List<CSubscribeClient>? GetList_Api()
        {
            // A failed call and a successful call with a null Value both return null, and GetList
            // treats that null as the signal to use the local copy.
            Definitions._Results.CResult<List<Model_SubscribeClients_GetList_v5>?> res = _bl_api_SubscribeClients.GetList();
            if (!res.IsSuccess)
            {
                _log.LogError("Ошибка, запрос GetList_Api завершился неуспешно IsSuccess = false");
                return null;
            }
            if (res.Value == null)
            {
                _log.LogError("Ошибка, запрос GetList_Api завершился неуспешно Value = null");
                return null;
            }

            // A non-null but empty API result gives an empty list rather than null, so GetList
            // still saves it and it replaces any earlier cached list.
            List<CSubscribeClient> res_Data;
            if (res.Value.Count > 0)
            {
                res_Data = [];
                foreach (Model_SubscribeClients_GetList_v5 item in res.Value)
                {
                    CSubscribeClient sharedItems = Mapping.Mapper.Map<CSubscribeClient>(item);
                    res_Data.Add(sharedItems);
                }
                res_Data = Mapping.Mapper.Map<List<CSubscribeClient>>(res.Value);
            }
            else
            {
                res_Data = [];
            }
            return res_Data;
        }
        private List<CSubscribeClient>? GetList_Local()
        {
            // Null when the setting holds no usable JSON yet or when its List_Data is null.
            return _bl_setupsTyped.GetVal("Subscribes_Json")?.List_Data;
        }

        public List<CSubscribeClient>? GetList()
        {
            List<CSubscribeClient>? res = GetList_Api();
            if (res != null)
            {
                CSubscribeClient_List res_SetupVal = new CSubscribeClient_List() { List_Data = res };

                // A failed save is only logged, and the fresh API list is still returned.
                bool res_SetupVal_IsSuccess = _bl_setupsTyped.SetVal("Subscribes_Json", res_SetupVal);
                if (!res_SetupVal_IsSuccess)
                {
                    _log.LogError("Ошибка, запрос GetList завершился неуспешно res = false");
                }
            }
            else
            {
                res = GetList_Local();
            }
            return res;
        }
    }
}
