/*
 * Wraps the AI chat endpoints: paging through messages forwards and backwards, posting a message
 * with or without an attachment, and downloading an attachment. The paging and download methods
 * build a list of query pairs from whichever optional arguments are set, while the posting methods
 * send a request model. Every call runs in the same retry loop and returns its last result with
 * the success flag.
 */
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using EVRINO.Belsatix.Busines.Api.v5.Models.Talks_AI;
using EVRINO.Belsatix.Busines.Definitions._Results;
using EVRINO.Belsatix.Busines.Helpers;
using EVRINO.Belsatix.Common;
using static EVRINO.Belsatix.Busines.Api.v5.Models.Talks_AI.Model_Talks_AI_Attachment_v5;

namespace EVRINO.Belsatix.Busines.Api.v5
{
    class Api_Talks_AI_v5
    {
        //Переменные
        private readonly ILogger _log;

        //Конструктор
        public Api_Talks_AI_v5()
        {
            _log = AppLog.CreateLogger(GetType());
        }

        /// <summary>
        ///  Получение списка последних чатов
        /// </summary>
        public CResult<List<Model_Talks_AI_ChatMessage_v5>?> GetLast(int? MaxMessageID, int? TopicID = null)
        {
            int? result_ID;

            // A pair is added only when its argument has a value, so with TopicID 5 and
            // MaxMessageID null the request carries the single pair topicId=5.
            var requestParams = new List<KeyValuePair<string, string>>();

            // The null-forgiving operator only quiets the compiler, because a non-null int? never
            // yields a null string.
            if (TopicID != null)
                requestParams.Add(new("topicId", TopicID.ToString()!));

            if (MaxMessageID != null)
                requestParams.Add(new("maxId", MaxMessageID.ToString()!));

            string strURL = "/AiController/GetLast";

            List<Model_Talks_AI_ChatMessage_v5>? result;
            bool flag;

            do
            {
                // The same requestParams list is reused on every retry, so each attempt sends the
                // same query values.
                result = Apis_DatasGet<List<Model_Talks_AI_ChatMessage_v5>>.GetData(requestParams, strURL, true, out flag, out result_ID);
            } while (!flag && H_Apis.LogsFail_AndChangeApi(_log, strURL));

            return new CResult<List<Model_Talks_AI_ChatMessage_v5>?>(flag) { Value = result };
        }

        /// <summary>
        ///  Получение списка предыдущих чатов
        /// </summary>
        public CResult<List<Model_Talks_AI_ChatMessage_v5>?> GetPrevious(int? MinMessageID, int? TopicID = null)
        {
            int? result_ID;

            var requestParams = new List<KeyValuePair<string, string>>();

            if (TopicID != null)
                requestParams.Add(new("topicId", TopicID.ToString()!));

            // Uses the key minId where GetLast uses maxId; with both arguments null the request
            // carries no query pairs at all.
            if (MinMessageID != null)
                requestParams.Add(new("minId", MinMessageID.ToString()!));

            string strURL = "/AiController/GetPrevious";

            List<Model_Talks_AI_ChatMessage_v5>? result;
            bool flag;

            do
            {
                result = Apis_DatasGet<List<Model_Talks_AI_ChatMessage_v5>>.GetData(requestParams, strURL, true, out flag, out result_ID);
            } while (!flag && H_Apis.LogsFail_AndChangeApi(_log, strURL));

            return new CResult<List<Model_Talks_AI_ChatMessage_v5>?>(flag) { Value = result };
        }

        /// <summary>
        ///  Добавляет к списку чатов чат от User
        /// </summary>
        public CResult<int?> AddMessage(string Message, int? TopicID = null)
        {
            // TopicId stays null when no topic is given; the text and the topic are the whole
            // payload.
            Model_Talks_AI_AddMessage_v5 tmpModel = new()
            {
                TopicId = TopicID,
                Message = Message
            };

            string strURL = "/AiController/AddMessage";

            int result;
            bool flag;

            do
            {
                result = Apis_DatasPost<Model_Talks_AI_AddMessage_v5, int>.PostData(tmpModel, strURL, true, out flag, out int? result_ID);
            } while (!flag && H_Apis.LogsFail_AndChangeApi(_log, strURL));

            // The int reply is returned as Value even when flag is false.
            return new CResult<int?>(flag) { Value = result };
        }

        /// <summary>
        ///  Добавляет к списку чатов чат от User
        /// </summary>
        public CResult<int?> AddMessage_WithFile(string Message, Model_Talks_AI_Attachment_v5 Attachments, int? TopicID = null)
        {
            // Same as AddMessage, but the attachment model is put into the request, so the
            // attachment travels in the same POST body as the text.
            Model_Talks_AI_AddMessageWithFile_v5 tmpModel = new()
            {
                TopicId = TopicID,
                Message = Message,
                Attachment = Attachments
            };

            string strURL = "/AiController/AddMessage_WithFile";

            int result;
            bool flag;

            do
            {
                result = Apis_DatasPost<Model_Talks_AI_AddMessageWithFile_v5, int>.PostData(tmpModel, strURL, true, out flag, out int? result_ID);
            } while (!flag && H_Apis.LogsFail_AndChangeApi(_log, strURL));

            return new CResult<int?>(flag) { Value = result };
        }

        /// <summary>
        ///  Получение файла по его ID
        /// </summary>
        public CResult<Model_Talks_AI_GetFile_v5?> GetFile(int? Chat_ID)
        {
            string strURL = "/AiController/GetFile";

            var requestParams = new List<KeyValuePair<string, string>>();

            // The argument named Chat_ID is sent under the query key FileID; when it is null, no
            // key is sent at all.
            if (Chat_ID != null)
                requestParams.Add(new("FileID", Chat_ID.ToString()!));

            Model_Talks_AI_GetFile_v5? result;
            bool flag;

            do
            {
                result = Apis_DatasGet<Model_Talks_AI_GetFile_v5>.GetData(requestParams, strURL, true, out flag, out int? result_ID);
            } while (!flag && H_Apis.LogsFail_AndChangeApi(_log, strURL));

            return new CResult<Model_Talks_AI_GetFile_v5?>(flag) { Value = result };
        }
    }
}
