/*
 * Fetches the FAQ list for the Windows client from one GET endpoint with no query parameters. A
 * failed call is retried while H_Apis.LogsFail_AndChangeApi returns true, and the last list is
 * returned with the success flag.
 */
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using EVRINO.Belsatix.Busines.Api.v5.Models.FAQ;
using EVRINO.Belsatix.Busines.Definitions._Results;
using EVRINO.Belsatix.Busines.Helpers;
using EVRINO.Belsatix.Common;

namespace EVRINO.Belsatix.Busines.Api.v5
{
    public class Api_FAQ_v5
    {
        //Поля класса
        private readonly ILogger _log;

        //Конструктор
        public Api_FAQ_v5()
        {
            _log = AppLog.CreateLogger(GetType());
        }

        /// <summary>
        ///  Получение списка FAQ для Windows
        /// </summary>
        public CResult<List<Model_Faq_GetList>> GetFAQData()
        {
            string strURL = "/Faq/GetList_Window";

            List<Model_Faq_GetList> result;

            bool flag;

            // Value is whatever the last attempt produced, so callers should test the flag before
            // using the list.
            do
            {
                result = Apis_DatasGet<List<Model_Faq_GetList>>.GetData(null, strURL, true, out flag, out int? resultID);
            } while (!flag && H_Apis.LogsFail_AndChangeApi(_log, strURL));

            return new CResult<List<Model_Faq_GetList>>(flag) { Value = result };
        }
    }
}
