/*
 * Fetches version information from a fixed update.html page on the API host, in a single attempt
 * with no retry.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using EVRINO.Belsatix.Busines.Api.v5.Models.Versions;
using EVRINO.Belsatix.Busines.Definitions._Results;
using EVRINO.Belsatix.Busines.Helpers;

namespace EVRINO.Belsatix.Busines.Api.v5
{
    internal class Api_Versions_v5
    {
        #region VARIABLES
        private readonly ILogger _log;
        #endregion
        #region CONSTRUCTOR
        public Api_Versions_v5() { _log = EVRINO.Belsatix.Common.AppLog.CreateLogger(GetType()); }
        #endregion

        public CResult<Model_Versions_GetVersionInfo_v5> GetVersionInfo()
        {
            var baseUri = new Uri(Common.AppProps.ApiUrl);
            // Keeps only the scheme, host and port of ApiUrl and drops any path, so the page is
            // read from the host root. new Uri throws if ApiUrl is not an absolute URI.
            var baseUrl = baseUri.GetLeftPart(UriPartial.Authority);

            var url = $"{baseUrl}/update.html"; var api = url;
            bool flag;

            // The typed null binds the call to the list-typed parameter. The same URL string is
            // passed as both the target and the api argument.
            var Res = Apis_DatasGet<Model_Versions_GetVersionInfo_v5>.GetData_Raw(url, (List<KeyValuePair<string, string>>)null, api, true, out flag, out _);
            return new CResult<Model_Versions_GetVersionInfo_v5>(flag)
            {
                Value = Res
            };
        }
    }
}
