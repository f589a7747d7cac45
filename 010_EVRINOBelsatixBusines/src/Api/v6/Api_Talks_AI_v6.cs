/*
 * Wraps the backend's AI chat endpoints. Each instance method builds either query pairs or a small
 * body model and calls the shared GET or POST helper. It repeats the call while the call fails and
 * the failure helper returns true, then wraps the success flag and the last returned value in a
 * CResult. Messages are paged with GetLast and GetPrevious, added with or without an attachment,
 * and deleted singly or per topic, and the AI model can be listed, read and changed. The static
 * SendMessageStream bypasses those helpers, opens its own HTTP connection and yields the reply
 * piece by piece as server-sent event lines arrive.
 */
using Newtonsoft.Json;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using EVRINO.Belsatix.Busines.Api.v5.Models.Talks_AI;
using EVRINO.Belsatix.Busines.Api.v6.Models;
using EVRINO.Belsatix.Busines.Common;
using EVRINO.Belsatix.Busines.Definitions._Results;
using EVRINO.Belsatix.Busines.Helpers;

namespace EVRINO.Belsatix.Busines.Api.v6
{
    class Api_Talks_AI_v6
    {
        #region _Defaults

        /// <summary>
        /// Logger created for the runtime type; the instance methods hand it to the failure helper
        /// each time an attempt fails, and the static streaming method never touches it.
        /// </summary>
        private readonly Microsoft.Extensions.Logging.ILogger _log;

        public Api_Talks_AI_v6()
        {
            _log = EVRINO.Belsatix.Common.AppLog.CreateLogger(GetType());
        }


        #endregion

        /// <summary>
        /// Sends topicId and maxId as query pairs, and only for arguments that are not null, so
        /// GetLast(null) makes the request with an empty parameter list.
        /// </summary>
        public CResult<List<Model_Talks_AI_ChatMessage_v5>> GetLast(int? MaxMessageID, int? TopicID = null)
        {
            string ApiMethod = "/AiMessage/GetLast";
            List<KeyValuePair<string, string>>? ListKeyValue = new List<KeyValuePair<string, string>>();
            if (TopicID != null)
            {
                ListKeyValue.Add(new KeyValuePair<string, string>("topicId", TopicID.Value.ToString()));
            }
            if (MaxMessageID != null)
            {
                ListKeyValue.Add(new KeyValuePair<string, string>("maxId", MaxMessageID.Value.ToString()));
            }
            List<Model_Talks_AI_ChatMessage_v5> value;

            bool _isSuccess;

            //Ak bola chyba apijky skúsime to opakovať  ináč nastav inú apijku
            do
            {
                // The loop ends on the first success or as soon as LogsFail_AndChangeApi returns
                // false, so that helper alone decides how many attempts are made; the true
                // argument and the discarded out value are the same in every call in this class.
                value = Apis_DatasGet<List<Model_Talks_AI_ChatMessage_v5>>.GetData(ListKeyValue, ApiMethod, true, out _isSuccess, out _);
            } while (!_isSuccess && H_Apis.LogsFail_AndChangeApi(_log, ApiMethod));

            // The flag reflects only the final attempt, and Value is set even when that flag is
            // false, holding whatever the failed attempt returned.
            return new CResult<List<Model_Talks_AI_ChatMessage_v5>>(_isSuccess)
            {
                Value = value
            };
        }
        /// <summary>
        /// Same shape as GetLast, differing only in the endpoint and in sending the lower bound
        /// under the key minId.
        /// </summary>
        public CResult<List<Model_Talks_AI_ChatMessage_v5>> GetPrevious(int? MinMessageID, int? TopicID = null)
        {
            string ApiMethod = "/AiMessage/GetPrevious";
            List<KeyValuePair<string, string>>? ListKeyValue = new List<KeyValuePair<string, string>>();
            if (TopicID != null)
            {
                ListKeyValue.Add(new KeyValuePair<string, string>("topicId", TopicID.Value.ToString()));
            }
            if (MinMessageID != null)
            {
                ListKeyValue.Add(new KeyValuePair<string, string>("minId", MinMessageID.Value.ToString()));
            }
            List<Model_Talks_AI_ChatMessage_v5> value;

            bool _isSuccess;

            //Ak bola chyba apijky skúsime to opakovať  ináč nastav inú apijku
            do
            {
                value = Apis_DatasGet<List<Model_Talks_AI_ChatMessage_v5>>.GetData(ListKeyValue, ApiMethod, true, out _isSuccess, out _);
            } while (!_isSuccess && H_Apis.LogsFail_AndChangeApi(_log, ApiMethod));

            return new CResult<List<Model_Talks_AI_ChatMessage_v5>>(_isSuccess)
            {
                Value = value
            };
        }


        /// <summary>
        /// Posts to the /AiMessage/StreamMessage path through the ordinary POST helper, so the
        /// reply is read whole as one int instead of streamed. A null TopicID stays in the body as
        /// a null property rather than being left out.
        /// </summary>
        public CResult<int?> AddMessage(string Message, int? TopicID = null)
        {
            Model_Talks_AI_AddMessage_v5? model = new Model_Talks_AI_AddMessage_v5
            {
                TopicId = TopicID,
                Message = Message,


            };

            string ApiMethod = "/AiMessage/StreamMessage";
            int TopicIdMalo;
            bool _isSuccess;

            //Ak bola chyba apijky skúsime to opakovať  ináč nastav inú apijku
            do
            {
                TopicIdMalo = Apis_DatasPost<Model_Talks_AI_AddMessage_v5, int>.PostData(Datas: model, ApiMethod, true, out _isSuccess, out _);
            } while (!_isSuccess && H_Apis.LogsFail_AndChangeApi(_log, ApiMethod));

            return new CResult<int?>(_isSuccess)
            {
                Value = TopicIdMalo
            };
        }

        /// <summary>
        /// Body carries the message, optional topic and the attachment model, which may be null.
        /// The int reply is returned as the result value.
        /// </summary>
        public CResult<int?> AddMessage_WithFile(string Message,Model_Talks_AI_Attachment_v5? Attachments, int? TopicID = null)
        {
            Model_Talks_AI_AddMessageWithFile_v5? model = new Model_Talks_AI_AddMessageWithFile_v5
            {
                TopicId = TopicID,
                Message = Message,
                Attachment = Attachments
            };
            
            string ApiMethod = "/AiMessage/AddMessage_WithFile";
            int TopicIdMalo;
            bool _isSuccess;

            //Ak bola chyba apijky skúsime to opakovať  ináč nastav inú apijku
            do
            {
                TopicIdMalo = Apis_DatasPost<Model_Talks_AI_AddMessageWithFile_v5, int>.PostData(Datas: model, ApiMethod, true, out _isSuccess, out _);
            } while (!_isSuccess && H_Apis.LogsFail_AndChangeApi(_log, ApiMethod));

            return new CResult<int?>(_isSuccess)
            {
                Value = TopicIdMalo
            };
        }

        /// <summary>
        /// The argument is sent under the query key FileID rather than a chat key; when it is null
        /// no key is sent at all.
        /// </summary>
        public CResult<Model_Talks_AI_GetFile_v5> GetFile(int? Chat_ID)
        {
            string ApiMethod = "/AiMessage/GetFile";
            List<KeyValuePair<string, string>>? ListKeyValue = new List<KeyValuePair<string, string>>();
            if (Chat_ID != null)
            {
                ListKeyValue.Add(new KeyValuePair<string, string>("FileID", Chat_ID.Value.ToString()));
            }
            Model_Talks_AI_GetFile_v5 value;

            bool _isSuccess;

            //Ak bola chyba apijky skúsime to opakovať  ináč nastav inú apijku
            do
            {
                value = Apis_DatasGet<Model_Talks_AI_GetFile_v5>.GetData(ListKeyValue, ApiMethod, true, out _isSuccess, out _);
            } while (!_isSuccess && H_Apis.LogsFail_AndChangeApi(_log, ApiMethod));

            return new CResult<Model_Talks_AI_GetFile_v5>(_isSuccess)
            {
                Value = value
            };
        }

        /// <summary>
        /// The message ID travels in the body inside the single-field model as Data_Int, and the
        /// int the server returns becomes the result value.
        /// </summary>
        public CResult<int?> DeleteMessage(int Data_Int)
        {
            string ApiMethod = "/AiMessage/DeleteMessage";

            var model = new Model_TalksAI_DeleteMessage
            {
                Data_Int = Data_Int
            };
            int ChatMessage_ID;
            bool _isSuccess;
            //Ak bola chyba apijky skúsime to opakovať  ináč nastav inú apijku
            do
            {
                ChatMessage_ID = Apis_DatasPost<Model_TalksAI_DeleteMessage, int>.PostData(Datas: model, ApiMethod, true, out _isSuccess, out _);
            } while (!_isSuccess && H_Apis.LogsFail_AndChangeApi(_log, ApiMethod));

            return new CResult<int?>(_isSuccess)
            {
                Value = ChatMessage_ID
            };
        }

        /// <summary>
        /// Posts the same single-field model as DeleteMessage, only to the per-topic endpoint, so
        /// Data_Int here is interpreted by that endpoint.
        /// </summary>
        public CResult<int?> DeleteMessagesByTopicID(int Data_Int)
        {
            string ApiMethod = "/AiMessage/DeleteMessagesByTopicID";

            Model_TalksAI_DeleteMessage? model = new Model_TalksAI_DeleteMessage
            {
                Data_Int = Data_Int
            };
            int ChatMessage_ID;
            bool _isSuccess;
            //Ak bola chyba apijky skúsime to opakovať  ináč nastav inú apijku
            do
            {
                ChatMessage_ID = Apis_DatasPost<Model_TalksAI_DeleteMessage, int>.PostData(Datas: model, ApiMethod, true, out _isSuccess, out _);
            } while (!_isSuccess && H_Apis.LogsFail_AndChangeApi(_log, ApiMethod));

            return new CResult<int?>(_isSuccess)
            {
                Value = ChatMessage_ID
            };
        }

        public CResult<List<Model_TalksAI_AiModel>> GetListAiModel()
        {
            string ApiMethod = "/AiMessage/GetListAiModel";

            List<Model_TalksAI_AiModel> data;
            bool _isSuccess;
            //Ak bola chyba apijky skúsime to opakovať  ináč nastav inú apijku
            do
            {
                // A null parameter list means the request carries no query values.
                data = Apis_DatasGet<List<Model_TalksAI_AiModel>>.GetData(null, ApiMethod, true, out _isSuccess, out _);
            } while (!_isSuccess && H_Apis.LogsFail_AndChangeApi(_log, ApiMethod));

            return new CResult<List<Model_TalksAI_AiModel>>(_isSuccess)
            {
                Value = data
            };
        }

        /// <summary>
        /// Returns the integer IDs reported by the deletion endpoint. The time filter is included
        /// only when LastDateTime is given; otherwise no query values are sent.
        /// </summary>
        public CResult<List<int>> GetListDelMessagesByDateTime(DateTime? LastDateTime)
        {
            string ApiMethod = "/AiMessage/GetListDelMessagesByDateTime";
            List<KeyValuePair<string, string>>? ListKeyValue = new List<KeyValuePair<string, string>>();
            if (LastDateTime != null)
            {
                // The T and the trailing Z are copied into the text literally; ToString does not
                // shift the value to UTC, so the time is written exactly as held, with seven
                // fractional-second digits.
                ListKeyValue.Add(new KeyValuePair<string, string>("LastDateTime", LastDateTime.Value.ToString("yyyy-MM-ddTHH:mm:ss.fffffffZ")));

            }
            List<int> value;

            bool _isSuccess;

            //Ak bola chyba apijky skúsime to opakovať  ináč nastav inú apijku
            do
            {
                value = Apis_DatasGet<List<int>>.GetData(ListKeyValue, ApiMethod, true, out _isSuccess, out _);
            } while (!_isSuccess && H_Apis.LogsFail_AndChangeApi(_log, ApiMethod));

            return new CResult<List<int>>(_isSuccess)
            {
                Value = value
            };
        }

        /// <summary>
        /// Unlike the other calls, this wraps a plain int rather than a nullable one, so the result
        /// always carries a number next to the success flag.
        /// </summary>
        public CResult<int> GetCurrentAiModel()
        {
            string ApiMethod = "/AiMessage/GetCurrentAiModel";

            int? data;
            bool _isSuccess;
            //Ak bola chyba apijky skúsime to opakovať  ináč nastav inú apijku
            do
            {
                data = Apis_DatasGet<int>.GetData(null, ApiMethod, true, out _isSuccess, out _);
            } while (!_isSuccess && H_Apis.LogsFail_AndChangeApi(_log, ApiMethod));

            return new CResult<int>(_isSuccess)
            {
                Value = data.Value
            };
        }

        /// <summary>
        /// Reuses the delete model purely as a carrier for one integer, the chosen model ID in
        /// Data_Int, and returns the int the server replies with.
        /// </summary>
        public CResult<int?> Edit_AiModel(int Data_Int)
        {
            string ApiMethod = "/AiMessage/Edit_AiModel";

            var model = new Model_TalksAI_DeleteMessage
            {
                Data_Int = Data_Int
            };
            int AIModelID;
            bool _isSuccess;
            //Ak bola chyba apijky skúsime to opakovať  ináč nastav inú apijku
            do
            {
                AIModelID = Apis_DatasPost<Model_TalksAI_DeleteMessage, int>.PostData(Datas: model, ApiMethod, true, out _isSuccess, out _);
            } while (!_isSuccess && H_Apis.LogsFail_AndChangeApi(_log, ApiMethod));

            return new CResult<int?>(_isSuccess)
            {
                Value = AIModelID
            };
        }
        #region Chat Stream
        /// <summary>
        /// Async iterator, so nothing is sent until the caller starts an await foreach. Failures
        /// surface as exceptions from that enumeration rather than as a CResult, and there is no
        /// retry loop.
        /// </summary>
        public static async IAsyncEnumerable<string> SendMessageStream(
            string Message,
            int? TopicID = null)
        {
            // Spočítaj Base64 string z ClientID + ":" + ClientGuid
            string BasisUsStr =
                $"{AppProps.ClientID}:{AppProps.ClientGuid}";

            // Basic credentials are the client ID and client GUID joined by a colon, encoded as
            // UTF-8 and then Base64.
            string Base64 =
                Convert.ToBase64String(
                    Encoding.UTF8.GetBytes(BasisUsStr));

            // A fresh client per call; the using declarations dispose it, the request, the
            // response and the reader when enumeration finishes or the consumer stops early.
            using var Client = new HttpClient();

            Client.DefaultRequestHeaders.Authorization =
                new AuthenticationHeaderValue(
                    "Basic",
                    Base64);

            // Timeout pre dlhšie streamovanie
            Client.Timeout = TimeSpan.FromMinutes(5);

            // JSON Body
            string BodyJson =
                JsonConvert.SerializeObject(
                    new
                    {
                        Message = Message,
                        TopicId = TopicID

                    });

            // API URL (napr. http://localhost:7001/api/v5/...)

            string apiUrl = AppProps.ApiUrl.Replace("v5", "") + "v6/AiMessage/StreamMessage";

            // apiUrl removes every occurrence of v5 from AppProps.ApiUrl and appends the v6 path,
            // so a base ending in /api/v5/ becomes /api/v6/AiMessage/StreamMessage. The body is an
            // anonymous object serialized with Newtonsoft into the properties Message and TopicId.
            using var Request =
                new HttpRequestMessage(
                    HttpMethod.Post,
                    apiUrl)
                {
                    Content =
                        new StringContent(
                            BodyJson,
                            Encoding.UTF8,
                            "application/json")
                };

            // ResponseHeadersRead returns as soon as the headers arrive, which lets the body be
            // read while the server is still writing it; otherwise the whole reply would be
            // buffered before the first piece could be yielded.
            using var Response =
                await Client.SendAsync(
                    Request,
                    HttpCompletionOption.ResponseHeadersRead);

            // Throws for any non-success status, before any line has been yielded to the caller.
            Response.EnsureSuccessStatusCode();

            using var Stream = await Response.Content.ReadAsStreamAsync();

            using var Reader =
                new StreamReader(Stream);

            // Each ReadLineAsync waits for network data, so every piece is yielded as soon as its
            // line is complete.
            while (!Reader.EndOfStream)
            {
                var ReadLine = await Reader.ReadLineAsync();

                // Blank lines only separate server-sent events and carry no text.
                if (string.IsNullOrEmpty(ReadLine))
                    continue;

                // server-sent events
                if (ReadLine.StartsWith("event"))
                    continue;

                // samotná data
                if (ReadLine == "data: " || ReadLine == "data:")
                {
                    // A data field with no payload is turned into a line break, so an empty data
                    // line in the stream reaches the consumer as a newline.
                    yield return "\n";
                    continue;
                }
                // samotná data
                if (ReadLine.StartsWith("data: "))
                {
                    // Strips the six-character prefix, so data: Hello yields Hello. Lines in any
                    // other form, such as data:Hello without the space, id lines or colon
                    // comments, match no branch and are dropped.
                    var Data = ReadLine.Substring("data: ".Length);

                    yield return Data;
                }
            }
        }


        #endregion

    }
}
