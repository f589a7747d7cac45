/*
 * Wraps the chat endpoints as blocking calls. GetList and GetAttachment read through
 * Apis_DatasGet, and AddMessage and AddMessage_WithAttach send request bodies through
 * Apis_DatasPost. Each method repeats its request while the success flag is false and
 * H_Apis.LogsFail_AndChangeApi returns true. It then wraps the last flag and value in a CResult.
 * These loops keep no attempt counter, so the helper alone decides when retrying stops. The only
 * state the methods share is the logger.
 */
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using EVRINO.Belsatix.Busines.Api.v5.Models._Common;
using EVRINO.Belsatix.Busines.Api.v5.Models.Talks;
using EVRINO.Belsatix.Busines.Definitions._Results;
using EVRINO.Belsatix.Busines.Helpers;

namespace EVRINO.Belsatix.Busines.Api.v5
{
    internal class Api_Talks_v5
    {
        #region VARIABLES
        /// <summary>
        /// Created once per instance from the runtime type, and handed to the failure helper on
        /// every retry.
        /// </summary>
        private readonly ILogger _log;
        #endregion

        #region CONSTRUCTOR
        public Api_Talks_v5() { _log = EVRINO.Belsatix.Common.AppLog.CreateLogger(GetType()); }
        #endregion

        public CResult<List<Models.Talks.Model_Talks_GetList_v5>> GetList()
        {
            var ApiPath = "/Chats/GetList";
            bool flag;
            List<Models.Talks.Model_Talks_GetList_v5> Res;

            // Repeats until a call succeeds or the helper declines another try. No attempt count
            // is kept, so a helper that keeps returning true keeps this loop running.
            do
            {
                Res = Apis_DatasGet<List<Models.Talks.Model_Talks_GetList_v5>>.GetData(null, ApiPath, true, out flag, out _, false);
            } while (!flag && H_Apis.LogsFail_AndChangeApi(_log, ApiPath));

            return new CResult<List<Models.Talks.Model_Talks_GetList_v5>>(flag)
            {
                Value = Res
            };
        }

        public CResult<int?> AddMessage(string Message)
        {
            var ApiPath = "/Chats/AddMessage";
            bool flag;
            int Res;

            // The text goes out inside a one-field wrapper object rather than as a bare string.
            var Model = new Model_Common_String_v5()
            {
                Data_Str = Message
            };
            do
            {
                Res = Apis_DatasPost<Model_Common_String_v5, int>.PostData(Model, ApiPath, true, out flag, out _, false);
            } while (!flag && H_Apis.LogsFail_AndChangeApi(_log, ApiPath));

            // Res is a plain int, so the int? Value is never null, even when flag is false.
            // Callers must check the flag, not Value.
            return new CResult<int?>(flag)
            {
                Value = Res
            };
        }

        public CResult<int?> AddMessage_WithAttach(string Message,
                                                List<Models.Talks.Model_Talks_Attachment_v5> List_Attachments)
        {
            var ApiPath = "/Chats/AddMessage_WithAttach";
            bool flag;
            int Res;

            var Model = new Model_Talks_AddMessage_Attachment_v5()
            {
                Message = Message,
                List_Attachments = List_Attachments,
            };
            do
            {
                Res = Apis_DatasPost<Model_Talks_AddMessage_Attachment_v5, int>.PostData(Model, ApiPath, true, out flag, out _, false);
            } while (!flag && H_Apis.LogsFail_AndChangeApi(_log, ApiPath));

            return new CResult<int?>(flag)
            {
                Value = Res
            };
        }

        public CResult<Models.Talks.Model_Talks_GetAttachment_v5> GetAttachment(int? Chat_AttachmentID)
        {
            var ApiPath = "/Chats/GetAttachment";
            bool flag;
            Models.Talks.Model_Talks_GetAttachment_v5 Res;

            var ParamList = new List<KeyValuePair<string, string>>();
            // Without an ID the list stays empty and the request carries no query parameters. An
            // ID of 42 becomes the pair Chat_AttachmentID and "42".
            if (Chat_AttachmentID != null)
                ParamList.Add(new KeyValuePair<string, string>("Chat_AttachmentID", $"{Chat_AttachmentID.Value}"));


            do
            {
                Res = Apis_DatasGet<Models.Talks.Model_Talks_GetAttachment_v5>.GetData(ParamList, ApiPath, true, out flag, out _, false);
            } while (!flag && H_Apis.LogsFail_AndChangeApi(_log, ApiPath));

            return new CResult<Models.Talks.Model_Talks_GetAttachment_v5>(flag)
            {
                Value = Res
            };
        }
    }
}
