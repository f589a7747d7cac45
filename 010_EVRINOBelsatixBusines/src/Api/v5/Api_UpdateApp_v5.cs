/*
 * Asks the update endpoint for the latest application version. It sends the app type and current
 * version code only when they are given, and wraps the GET in a bounded retry loop.
 */
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.Busines.Api.v5.Models.Update;
using EVRINO.Belsatix.Busines.Definitions._Results;
using EVRINO.Belsatix.Busines.Helpers;

namespace EVRINO.Belsatix.Busines.Api.v5
{
    internal class Api_UpdateApp_v5
    {
        #region VARIABLES
        private readonly ILogger _log;
        #endregion
        #region CONSTRUCTOR
        public Api_UpdateApp_v5() { _log = EVRINO.Belsatix.Common.AppLog.CreateLogger(GetType()); }
        #endregion

        public CResult<Model_Update_LastVersionGet_v5> LastVersion_Get(int? AppType, long? VersionCode)
        {
            var ApiPath = "/ZDevelopers/LastVersion_Get";

            var ParamList = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>();
            if (AppType != null)
                ParamList.Add(new System.Collections.Generic.KeyValuePair<string, string>("AppType", $"{AppType.Value}"));
            if (VersionCode != null)
                ParamList.Add(new System.Collections.Generic.KeyValuePair<string, string>("VersionCode", $"{VersionCode.Value}"));

            bool flag;
            Model_Update_LastVersionGet_v5 Res;
            // Counts retries. The first failure raises Fails to 1 and the fourth raises it to 4,
            // which fails the while test, so at most four requests are sent.
            var Fails = 0;
            do
            {
                Res = Apis_DatasGet<Model_Update_LastVersionGet_v5>.GetData(ParamList, ApiPath, true, out flag, out _, false);
                // Success ends the loop at once. So does the helper returning false, which leaves
                // flag false and Res holding the last attempt's value.
                if (flag || !H_Apis.LogsFail_AndChangeApi(_log, ApiPath))
                    break;
                Fails++;
            } while (Fails <= 3);

            return new CResult<Model_Update_LastVersionGet_v5>(flag)
            {
                Value = Res
            };
        }
    }
}
