/*
 * Loads chat messages from the v5 API, sends new messages with or without attachments, and fetches
 * a single attachment. GetList tries the API first: a successful fetch is sorted by Date_Msg and
 * saved as JSON under the setting key Talks_Json. A failed fetch falls back to that saved list,
 * sorted the same way. The send and attachment methods call the API directly and keep no local
 * copy.
 */
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.Busines.Api.v5;
using EVRINO.Belsatix.Busines.Api.v5.Models.Talks;
using EVRINO.Belsatix.Busines.Definitions;
using EVRINO.Belsatix.Busines.Helpers;
using EVRINO.Belsatix.Common;

namespace EVRINO.Belsatix.Busines
{
    public class Talks
    {
        private readonly ILogger _log;
        private readonly Api_Talks_v5 _api_Talks_v5;
        private readonly Setups_Typed<CTalk_List> _bl_setupsTyped;
        public Talks()
        {
            _log = AppLog.CreateLogger(GetType());
            _api_Talks_v5 = new Api_Talks_v5();
            _bl_setupsTyped = new Setups_Typed<CTalk_List>();
        }

        private List<CTalk>? GetList_Api()
        {
            // A failed call and a successful call with a null Value both return null, and GetList
            // uses that null to switch to the cached list.
            Definitions._Results.CResult<List<Model_Talks_GetList_v5>?> res = _api_Talks_v5.GetList();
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

            List<CTalk> res_Data;
            if (res.Value.Count > 0)
            {
                res_Data = [];
                foreach (Model_Talks_GetList_v5 item in res.Value)
                {
                    CTalk sharedItems = Mapping.Mapper.Map<CTalk>(item);
                    res_Data.Add(sharedItems);
                }
            }
            else
            {
                res_Data = [];
            }
            // Sorted ascending by Date_Msg, so the copy that GetList saves is already in message
            // order.
            return res_Data.OrderBy(p => p.Date_Msg).ToList();
        }
        private List<CTalk>? GetList_Local()
        {
            CTalk_List? data = _bl_setupsTyped.GetVal("Talks_Json");
            if (data == null)
            {
                return null;
            }
            List<CTalk>? lst = data.List_Data;
            if (lst == null)
            {
                return null;
            }

            // Sorted again because the stored list is only as ordered as whatever was last saved
            // under the key.
            return lst.OrderBy(p => p.Date_Msg).ToList();
        }

        public List<CTalk>? GetList()
        {
            List<CTalk>? res = GetList_Api();
            if (res != null)
            {
                CTalk_List res_SetupVal = new CTalk_List() { List_Data = res };

                // An empty API list is saved too and replaces any earlier messages in the cache; a
                // failed save is only logged, and the fresh list is still returned.
                bool res_SetupVal_IsSuccess = _bl_setupsTyped.SetVal("Talks_Json", res_SetupVal);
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

        public bool AddMessage(string Message)
        {
            Definitions._Results.CResult<int?> api_res = _api_Talks_v5.AddMessage(Message);
            // When IsSuccess is false, this returns false without logging anything here.
            if (!api_res.IsSuccess)
            {
                return false;
            }
            // Any non-negative value counts as success, including 0; a null or negative value is
            // logged and reported as false.
            if (api_res.Value != null && api_res.Value >= 0)
            {
                return true;
            }

            _log.LogError("Ошибка, запрос AddMessage завершился неуспешно");
            return false;

        }
        public bool AddMessage_WithAttach(string Message, List<Model_Talks_Attachment_v5> List_Attachments)
        {
            Definitions._Results.CResult<int?> api_res = _api_Talks_v5.AddMessage_WithAttach(Message, List_Attachments);
            if (!api_res.IsSuccess)
            {
                return false;
            }
            // The same rule as AddMessage applies: 0 or more succeeds, while null or a negative
            // value is logged as a failure.
            if (api_res.Value != null && api_res.Value >= 0)
            {
                return true;
            }

            _log.LogError("Ошибка, запрос AddMessage_WithAttach завершился неуспешно");
            return false;
        }

        public Model_Talks_GetAttachment_v5? GetAttachment(int? Chat_AttachmentID)
        {
            // Chat_AttachmentID is passed through unchanged, null included.
            Definitions._Results.CResult<Model_Talks_GetAttachment_v5?> GetAttachment_res = _api_Talks_v5.GetAttachment(Chat_AttachmentID);
            if (!GetAttachment_res.IsSuccess)
            {
                return null;
            }
            // Both failure paths return null, but only a successful call with a null Value is
            // logged.
            if (GetAttachment_res.Value != null)
            {
                return GetAttachment_res.Value;
            }

            _log.LogError("Ошибка, запрос GetAttachment завершился неуспешно");
            return null;
        }
    }
}
