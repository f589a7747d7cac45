/*
 * Keeps a local copy of an AI chat history in step with a remote API and passes other chat
 * operations through to that API. Reads and writes go through the API client first. Their results
 * are then mapped to CTalk_AI objects or saved through the data-layer object, which is keyed by
 * the server's message IDs. GetLast is the sync point: it uses the highest stored ID to decide
 * whether to seed the empty local table or merge newer messages into it. Most other methods unwrap
 * a CResult, giving null when the call fails or carries no value.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Dynamic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.Busines.Api.v5;
using EVRINO.Belsatix.Busines.Api.v5.Models.Talks_AI;
using EVRINO.Belsatix.Busines.Api.v6;
using EVRINO.Belsatix.Busines.Api.v6.Models;
using EVRINO.Belsatix.Busines.Definitions;
using EVRINO.Belsatix.Busines.Definitions._Results;
using EVRINO.Belsatix.Busines.Helpers;
using EVRINO.Belsatix.Common;
using EVRINO.Belsatix.Database.Definitions;
using EVRINO.Belsatix.Database.Opers;

namespace EVRINO.Belsatix.Busines {
    public class Talks_AI {

        private readonly Microsoft.Extensions.Logging.ILogger _log;

        private readonly Api_Talks_AI_v6 _api_Talks_AI_v6;

        private readonly Setups_Typed<CTalk_AI_List> _bl_setupsTyped;

        private readonly Talk_AI_oper _dl_Talk_AI;

        /// <summary>
        /// Each instance builds its own API client and data-layer object, so nothing here is shared
        /// between instances.
        /// </summary>
        public Talks_AI() {
            this._log = AppLog.CreateLogger(this.GetType());
           
            this._api_Talks_AI_v6 = new Api_Talks_AI_v6();
            this._dl_Talk_AI = new Talk_AI_oper();
            this._bl_setupsTyped = new Setups_Typed<CTalk_AI_List>();
        }

        /// <summary>
        /// Returns null only when the API call fails or gives a null list. An empty server list
        /// gives an empty list, not null. Otherwise each item is mapped to CTalk_AI and the result
        /// is sorted by Date_Send, not by ID.
        /// </summary>
        private List<CTalk_AI>? GetLast_Api(int? MaxMessageID) {
            CResult<List<Model_Talks_AI_ChatMessage_v5>> list_message = this._api_Talks_AI_v6.GetLast(MaxMessageID);
            if (list_message.IsSuccess == false) {
                this._log.LogError("Ошибка, запрос GetLast_Api завершился неуспешно IsSuccess = false");
                return null;
            }

            if (list_message.Value == null) {
                this._log.LogError("Ошибка, запрос GetLast_Api завершился неуспешно Value = null");
                return null;
            }

            List<CTalk_AI> list_all;
            if (list_message.Value.Count > 0) {
                list_all = new List<CTalk_AI>();
                foreach (Model_Talks_AI_ChatMessage_v5 item in list_message.Value) {
                    CTalk_AI item_cw = Mapping.Mapper.Map<CTalk_AI>(item);
                    list_all.Add(item_cw);
                }
            } else {
                list_all = new List<CTalk_AI>();
            }

            return list_all.OrderBy(p => p.Date_Send).ToList();
        }

        /// <summary>
        /// Works like GetLast_Api but calls the API's GetPrevious with the given minimum ID. Null
        /// means failure; an empty list means there are no older messages.
        /// </summary>
        private List<CTalk_AI>? GetPrevious_Api(int? MinMessageID) {
            CResult<List<Model_Talks_AI_ChatMessage_v5>> list_message = this._api_Talks_AI_v6.GetPrevious(MinMessageID);
            if (list_message.IsSuccess == false) {
                this._log.LogError("Ошибка, запрос GetPrevious_Api завершился неуспешно IsSuccess = false");
                return null;
            }

            if (list_message.Value == null) {
                this._log.LogError("Ошибка, запрос GetPrevious_Api завершился неуспешно Value = null");
                return null;
            }

            List<CTalk_AI> list_all;
            if (list_message.Value.Count > 0) {
                list_all = new List<CTalk_AI>();
                foreach (Model_Talks_AI_ChatMessage_v5 item in list_message.Value) {
                    CTalk_AI item_cw = Mapping.Mapper.Map<CTalk_AI>(item);
                    list_all.Add(item_cw);
                }
            } else {
                list_all = new List<CTalk_AI>();
            }

            return list_all.OrderBy(p => p.Date_Send).ToList();
        }

        /// <summary>
        /// Runs the blocking GetPrevous on the thread pool and turns a null failure result into an
        /// empty list, so callers can't tell failure from no data.
        /// </summary>
        public async Task<List<CTalk_AI>> GetPrevousAsync(int? MinMessageID) {
            List<CTalk_AI>? list_message = await Task.Run(() => this.GetPrevous(MinMessageID));

            return list_message ?? new List<CTalk_AI>();
        }

        public int? GetMaxID_FromDB() {
            return this._dl_Talk_AI.GetMaxID();
        }

        /// <summary>
        /// Passes straight to the API. Older messages fetched this way are not written to the local
        /// table.
        /// </summary>
        public List<CTalk_AI>? GetPrevous(int? MessageID) {
            return GetPrevious_Api(MessageID);
        }

        /// <summary>Загрузить последние сообщениия AI-чата</summary>
        /// <returns>Новые сообщения AI-чата</returns>
        public List<CTalk_AI>? GetLast() {
            // Stays null only on the empty-table path where the API also fails; every other path
            // returns a list.
            List<CTalk_AI>? list = null;

            // Шаг 1. Загружаем последние Max ид из локальной базыы

            int? id_max = this._dl_Talk_AI.GetMaxID();
            // A null maximum ID means the local table has no rows, so the whole server result
            // becomes the first local copy.
            if (id_max == null) {
                // В локальной базе нет записей - возвращаем записи из API

                List<CTalk_AI>? list_api = GetLast_Api(null);
                if (list_api != null) {
                    if (list_api.Count > 0) {
                        foreach (CTalk_AI talk1 in list_api) {
                            // Rows are staged with Add_NoCommit and saved together by the single
                            // Commit below.
                            this._dl_Talk_AI.Add_NoCommit(talk1.ID, talk1.Date_Send, talk1.TopicID, talk1.Message, talk1.Flag_Assistant, talk1.Flag_IsStimulation, talk1.Flag_Fail, talk1.FileName, talk1.FileID);
                        }

                        // A failed commit is only logged. The API list is still returned, so the
                        // caller sees messages that were not stored.
                        if (this._dl_Talk_AI.Commit() == false) {
                            this._log.LogCritical("Не удалось сохранить записи в таблицу AI-чатов");
                        }
                        
                        return list_api;
                    } else {
                        list = new List<CTalk_AI>();
                        return list;
                    }
                } else {
                    this._log.LogCritical("Из апи ai-чатов вернулся null, в локальной базе нет записей");
                    return null;
                }
            } else {
                // В локальной базе есть записи
                List<CTalk_AI>? list_new = this.GetLast_Api(id_max);

                // Read before anything is inserted, so it holds only rows that were already stored
                // above id_max. The code checks API IDs against these rows to avoid inserting
                // duplicates.
                List<Talk_AI> list_db = this._dl_Talk_AI.GetQuery().Where(x => x.ID > id_max.Value).ToList();
                if (list_new != null) {

                    // Полчуим список новых ИД
                    List<int> list_ids = list_new.Select(p => p.ID).ToList();
                    List<int> list_ids_db = list_db.Select(p => p.ID).ToList();
                    // Keeps API IDs with no matching stored row. For example, id_max 100, API IDs
                    // 101 and 102, and stored rows 101 give 102 as the only new row.
                    List<int> list_new_db = list_ids.Where(p => !list_ids_db.Contains(p)).ToList();
                    foreach (int item in list_new_db) {
                        CTalk_AI? talk = list_new.Where(p => p.ID == item).FirstOrDefault();
                        if (talk != null) {
                            this._dl_Talk_AI.Add_NoCommit(talk.ID, talk.Date_Send, talk.TopicID, talk.Message, talk.Flag_Assistant, talk.Flag_IsStimulation, talk.Flag_Fail, talk.FileName, talk.FileID);
                        }
                    }

                    // Commit runs only when something was staged, and its result is not checked
                    // here.
                    if (list_new_db.Count > 0) {
                        this._dl_Talk_AI.Commit();
                    }
                } else {
                    // When the API fails, the method still goes on to return what is already
                    // stored locally.
                    this._log.LogCritical("Из апи ai-чатов вернулся null, в локальной базе есть записи - возвращаем их");
                }

                // Re-reads after the insert, so the result also includes rows committed just
                // above.
                list_db = this._dl_Talk_AI.GetQuery().Where(x => x.ID > id_max.Value).OrderBy(x => x.ID).ToList();
                // If fewer than 20 rows are newer than id_max, the 20 highest-ID rows are returned
                // instead. For example, id_max 100 with new rows 101 and 102 gives rows 83 to 102,
                // if those exist.
                if (list_db.Count < 20) {
                    // The null-forgiving operator only quiets the nullable warning. Take(20) on a
                    // table with fewer rows just returns all of them.
                    list_db = this._dl_Talk_AI.GetQuery().OrderByDescending(x => x.ID).Take(20).ToList()!;
                }

                list = new List<CTalk_AI>();
                // Sorted ascending by ID, so the oldest message comes first whichever query filled
                // list_db.
                foreach (Talk_AI item_db in list_db.OrderBy(x => x.ID).ToList()) {
                    CTalk_AI talk = Mapping.Mapper.Map<CTalk_AI>(item_db);
                    list.Add(talk);
                }

                return list;
            }
        }

        /// <summary>
        /// An unsuccessful call returns null without logging; only a success with a null value is
        /// logged.
        /// </summary>
        public Model_Talks_AI_GetFile_v5? GetFile(int? Chat_ID) {
            CResult<Model_Talks_AI_GetFile_v5> model = this._api_Talks_AI_v6.GetFile(Chat_ID);
            if (model.IsSuccess == false) {
                return null;
            }

            if (model.Value != null) {
                return model.Value;
            } else {
                this._log.LogError("Ошибка, запрос GetFile завершился неуспешно Value = null");
                return null;
            }
        }

        /// <summary>Добавить новое сообщение для ИИ</summary>
        /// <param name="Message">Сообщение</param>
        /// <param name="TopicID">ИД темы (если продолжение разговора - если нет - null)</param>
        /// <returns>ИД созданной темы (вернется если была создана новая тема - если нет, то вернется null)</returns>
        public int? AddMessage(string Message, int?  TopicID = null) {
            CResult<int?> result_api = this._api_Talks_AI_v6.AddMessage(Message, TopicID);
            // A zero value counts as failure here, as do an unsuccessful call and a null value.
            if (result_api.IsSuccess == true && result_api.Value != null && result_api.Value != 0) {
                // The value from the API becomes the local row's ID. Date_Send uses local
                // DateTime.Now, and the row is marked as a user message rather than the
                // assistant's.
                Talk_AI? result_db = this._dl_Talk_AI.Add(
                    ID: result_api.Value.Value,
                    Date_Send: DateTime.Now,
                    TopicID: TopicID,
                    Message: Message,
                    Flag_Assistant: false,
                    Flag_IsStimulation: false,
                    Flag_Fail: false,
                    FileName: null,
                    FileId: null,
                    File_Data: null
                    );

                // The returned number is the stored row's ID, so a failed local insert gives null
                // even though the server accepted the message.
                if (result_db == null) {
                    return null;
                } else {
                    return result_db.ID;
                }
            } else {
                this._log.LogError("Ошибка, запрос AddMessage завершился неуспешно");
                return null;
            }
        }

        public int? AddMessage_WithFile(string Message, Model_Talks_AI_Attachment_v5 Attachments, string File_Data, int? TopicID = null) {
            CResult<int?> result_api = this._api_Talks_AI_v6.AddMessage_WithFile(Message, Attachments, TopicID);
            // Unlike AddMessage, a zero value from the API is not rejected here.
            if (result_api.IsSuccess == true && result_api.Value != null) {

                // The file content is kept only in File_Data; FileName and FileId stay null.
                Talk_AI? result_db = this._dl_Talk_AI.Add(
                    ID: result_api.Value.Value,
                    Date_Send: DateTime.Now,
                    TopicID: TopicID,
                    Message: Message,
                    Flag_Assistant: false,
                    Flag_IsStimulation: false,
                    Flag_Fail: false,
                    FileName: null,
                    FileId: null,
                    File_Data: File_Data
                    );

                if (result_db == null) {
                    return null;
                } else {
                    return result_db.ID;
                }                
            } else {
                this._log.LogError("Ошибка, запрос AddMessage_WithFile завершился неуспешно");
                return null;
            }
        }

        /// <summary>
        /// Passes each string from the API's static stream to the caller as it arrives. Nothing
        /// from the stream is saved locally.
        /// </summary>
        public async IAsyncEnumerable<string> SendMessageStreamAsync(string Message, int? TopicID = null) {
            await foreach (string message in Api_Talks_AI_v6.SendMessageStream(Message, TopicID)) {
                yield return message;
            }
        }

        /// <summary>Удалить всю историю переписки из базы</summary>
        public bool DeleteAll() {
            // Only the local table is cleared; the server keeps its messages.
            bool result = this._dl_Talk_AI.DeleteAll();
            if (result == false) {
                this._log.LogCritical("Не удалось удалить все записи в таблице");
            }

            return result;
        }

        /// <summary>
        /// Removes one local row by ID, the same ID the server assigned; the server is not called.
        /// </summary>
        public bool DeleteDB(int ID) {
            bool result = this._dl_Talk_AI.Delete(ID);
            if (result == false) {
                this._log.LogCritical("Не удалось удалить все записи в таблице");
            }

            return result;
        }

        /// <summary>
        /// Deletes on the server only. Returns the API's value, or null on failure or a null value;
        /// the local row stays.
        /// </summary>
        public int? DeleteMessage(int Data_Int) {
            CResult<int?> result = this._api_Talks_AI_v6.DeleteMessage(Data_Int);
            if (result.IsSuccess == false) {
                return null;
            }

            if (result.Value != null) {
                return result.Value;
            } else {
                this._log.LogError("Ошибка, запрос GetFile завершился неуспешно Value = null");
                return null;
            }
        }

        /// <summary>
        /// Clears the whole local table, not only the given topic, before calling the server. The
        /// local delete happens even if the server call later fails, and its own result is ignored
        /// here.
        /// </summary>
        public int? DeleteMessagesByTopicID(int Data_Int) {
            // Удаляем записи из базы
            this.DeleteAll();

            // Удаляем на сервере
            CResult<int?> result = this._api_Talks_AI_v6.DeleteMessagesByTopicID(Data_Int);
            if (result.IsSuccess == false) {
                return null;
            }

            if (result.Value != null) {
                return result.Value;
            } else {
                this._log.LogError("Ошибка, запрос GetFile завершился неуспешно Value = null");
                return null;
            }
        }

        /// <summary>
        /// A plain pass-through that returns the API's list of models, or null if the call fails or
        /// the list is null.
        /// </summary>
        public List<Model_TalksAI_AiModel>? GetListAiModel() {
            CResult<List<Model_TalksAI_AiModel>> model = this._api_Talks_AI_v6.GetListAiModel();
            if (model.IsSuccess == false) {
                return null;
            }

            if (model.Value != null) {
                return model.Value;
            } else {
                this._log.LogError("Ошибка, запрос GetFile завершился неуспешно Value = null");
                return null;
            }
        }

        /// <summary>
        /// Returns the API's int value once the call reports success.
        /// </summary>
        public int? GetCurrentAiModel() {
            CResult<int> model = this._api_Talks_AI_v6.GetCurrentAiModel();
            if (model.IsSuccess == false) {
                return null;
            }

            if (model != null) {
                return model.Value;
            } else {
                this._log.LogError("Ошибка, запрос GetFile завершился неуспешно Value = null");
                return null;
            }
        }

        /// <summary>
        /// The server's list of deleted message IDs for the given time is returned as is; nothing
        /// is removed locally here.
        /// </summary>
        public List<int>? GetListDelMessagesByDateTime(DateTime? LastDateTime) {
            CResult<List<int>> model = this._api_Talks_AI_v6.GetListDelMessagesByDateTime(LastDateTime);
            if (model.IsSuccess == false) {
                return null;
            }

            if (model != null && model.Value != null) {
                return model.Value;
            } else {
                this._log.LogError("Ошибка, запрос GetFile завершился неуспешно Value = null");
                return null;
            }
        }

        /// <summary>
        /// Passes the chosen model number to the server and returns its value, or null when the
        /// call fails or the value is null.
        /// </summary>
        public int? Edit_AiModel(int Data_Int) {
            CResult<int?> result = this._api_Talks_AI_v6.Edit_AiModel(Data_Int);
            if (result.IsSuccess == false) {
                return null;
            }

            if (result != null && result.Value != null) {
                return result.Value;
            } else {
                this._log.LogError("Ошибка, запрос GetFile завершился неуспешно Value = null");
                return null;
            }
        }
    }
}
