/*
 * Fetches the FAQ list through the business layer, once or in a loop with a 30-second pause, and
 * passes it to Ev_FAQUpdate subscribers, who are left to store it. A pass does nothing unless
 * AppConfigWPF.InetAviable, written by the internet timer, and AppConfigWPF.ApiEnabled are both
 * true. An empty or null fetch never raises the event.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EVRINO.Belsatix.Busines;
using EVRINO.Belsatix.Busines.Definitions;
using EVRINO.Belsatix.App.Main.Common;
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.Common;

namespace EVRINO.Belsatix.App.Main.Processes.Timer
{
    public class Timer_FAQ
    {
        private readonly ILogger _log;

        public Timer_FAQ()
        {
            _log = AppLog.CreateLogger(GetType());
            _log.LogTrace("Constructor");
        }

        public event EvHandler_NewFAQ Ev_FAQUpdate;
        public async void Start_Once()
        {
            await Task.Run(MainAction);
            await Task.Delay(3000);
        }

        public async void Start()
        {
            while (true)
            {
                await Task.Run(MainAction);
                await Task.Delay(30000);
            }
        }

        private void MainAction()
        {
            if (AppConfigWPF.InetAviable)
            {
                if (AppConfigWPF.ApiEnabled)
                {
                    Faqs bl_faqs = new Faqs();
                    List<CFaq> newFaqs = bl_faqs.Get_FAQ();

                    // When nothing is stored yet, a non-empty fetch is published and the pass
                    // ends; an empty one falls through to the comparison below.
                    if (AppDatas_Api.List_FAQ == null)
                    {
                        if (newFaqs != null && newFaqs.Count > 0)
                        {
                            Ev_FAQUpdate?.Invoke(newFaqs);
                            return;
                        }
                    }

                    // List inequality here compares references, so a fetched list counts as new
                    // unless Get_FAQ returned the very instance already stored, and only then is
                    // the debug line written.
                    if (AppDatas_Api.List_FAQ != newFaqs)
                    {
                        if (newFaqs != null && newFaqs.Count > 0)
                        {
                            Ev_FAQUpdate?.Invoke(newFaqs);
                        }
                    }
                    else
                    {
                        _log.LogDebug("Нет новых FAQ");
                    }
                }
            }
        }

        public delegate void EvHandler_NewFAQ(List<CFaq> List_NewMessages);
    }
}
