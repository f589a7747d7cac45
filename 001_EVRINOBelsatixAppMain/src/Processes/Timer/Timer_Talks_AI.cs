/*
 * Polls the AI chat every 15 seconds while internet, API and AppConfigWPF.Status_FlagAi are all
 * on, and raises Ev_TalksUpdate with messages newer than the last known ID. Each pass reads the
 * database max ID before and after Talks_AI.GetLast, so comparing the two readings shows whether
 * that call added rows. AppDatas_Api.TalksAI_MaxID carries the last known ID from one pass to the
 * next.
 */
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.Busines;
using EVRINO.Belsatix.Busines.Definitions;
using EVRINO.Belsatix.Common;

namespace EVRINO.Belsatix.App.Main.Processes.Timer
{
    /// <summary>
    /// Класс для отладки таймера
    /// </summary>
    public class Timer_Talks_AI
    {
        //--------Объекты
        private readonly ILogger _log;

        //--------События
        /// <summary>
        /// Обработчик окончания цикла таймера
        /// </summary>
        public event EvHandler_NewMessages? Ev_TalksUpdate;

        //---------
        /// <summary>
        /// Конструктор
        /// </summary>
        public Timer_Talks_AI()
        {
            _log = AppLog.CreateLogger(GetType());
            _log.LogTrace("Constructor");
        }

        //---------
        public async void Start_Once()
        {
            await Task.Run(MainAction);
            await Task.Delay(3000);
        }

        //---------
        /// <summary>
        /// Запук таймера, асинхронно, в отдельном Task
        /// </summary>
        public async void Start()
        {
            while (true)
            {
                await Task.Run(MainAction);
                await Task.Delay(15000);
            }
        }

        //---------
        /// <summary>
        /// Внутренний обработчик
        /// </summary>
        private void MainAction()
        {
            if (AppConfigWPF.InetAviable)
            {
                if (AppConfigWPF.ApiEnabled)
                {
                    if (AppConfigWPF.Status_FlagAi)
                    {
                        Talks_AI objTalks = new();
                        //
                        int? old_maxid = objTalks.GetMaxID_FromDB();
                        //
                        List<CTalk_AI>? new_messages = objTalks.GetLast();
                        //
                        int? new_maxid = objTalks.GetMaxID_FromDB();

                        // On the first pass the stored ID is null. If the database already held
                        // messages and GetLast returned some, all of them are sent and the new max
                        // ID is stored, skipping the comparisons below.
                        if (AppDatas_Api.TalksAI_MaxID == null)
                        {
                            if (old_maxid != null)
                            {
                                if (new_messages != null && new_messages.Count > 0)
                                {
                                    Ev_TalksUpdate?.Invoke(new_messages, old_maxid, new_maxid);
                                    AppDatas_Api.TalksAI_MaxID = new_maxid;
                                    return;
                                }
                            }
                        }
                        // The stored ID is reset to the reading taken before GetLast, so the
                        // checks below measure only what this pass added.
                        if(AppDatas_Api.TalksAI_MaxID != old_maxid)
                        {
                            AppDatas_Api.TalksAI_MaxID = old_maxid;
                        }

                        if (AppDatas_Api.TalksAI_MaxID == new_maxid)
                        {
                            _log.LogDebug("Нет новых сообщений от AI-чата");
                            // When nothing is new the pass ends here, unless
                            // AppDatas_Api.TalksAI_GettingPrevous is set; in that case it goes on
                            // to the check below.
                            if (!AppDatas_Api.TalksAI_GettingPrevous)
                            {
                                return;
                            }
                        }

                        // This is a lifted comparison, so it is false if either ID is null.
                        // Example: the ID is 40 before the fetch and 45 after, and GetLast returns
                        // IDs 38 to 45. The filter keeps 41 to 45, and the event carries that list
                        // with 40 and 45.
                        if (AppDatas_Api.TalksAI_MaxID < new_maxid)
                        {
                            //есть новые сообщениния
                            List<CTalk_AI> new_messages_fl = new_messages!.Where(p => p.ID > old_maxid)
                                                                    .ToList();
                            if (new_messages_fl.Count > 0)
                            {
                                Ev_TalksUpdate?.Invoke(new_messages_fl, old_maxid, new_maxid);
                            }
                        }
                    }
                }
            }
        }

        public delegate void EvHandler_PrevMessages(List<CTalk_AI>? List_PrevMessages,
                                                     int? PrevousMinID, int? NewMinID);
        /// <summary>
        /// Signature of Ev_TalksUpdate: the messages, the max ID read before the fetch and the max
        /// ID read after it.
        /// </summary>
        public delegate void EvHandler_NewMessages(List<CTalk_AI>? List_NewMessages,
                                                     int? PrevousMaxID, int? NewMaxID);
    }
}
