/*
 * Reports the lifecycle of VPN server logging to the backend. Start, success and stop are GET
 * calls keyed by a string server ID, while an error is a POST carrying a numeric ID and a name.
 * Each method repeats its call while it fails and the failure helper returns true, then returns
 * the last boolean reply together with the success flag in a CResult.
 */
using System.Collections.Generic;
using EVRINO.Belsatix.Busines.Api.v6.Models;
using EVRINO.Belsatix.Busines.Definitions._Results;
using EVRINO.Belsatix.Busines.Helpers;

namespace EVRINO.Belsatix.Busines.Api.v6
{
    public class Api_VPNServer_Log
    {
        #region _Defaults

        /// <summary>
        /// Handed to the failure helper whenever an attempt fails, so retry decisions are logged
        /// under this class's type.
        /// </summary>
        private readonly Microsoft.Extensions.Logging.ILogger _log;

        public Api_VPNServer_Log()
        {
            _log = EVRINO.Belsatix.Common.AppLog.CreateLogger(GetType());
        }


        #endregion


        /// <summary>
        /// A null, empty or whitespace-only ID is not sent, so the request then goes out with no
        /// query values.
        /// </summary>
        public CResult<bool?> Logs_Start(string VpnServerID)
        {
            string ApiMethod = "/VpnServers/Logs_Start";
            var parameters = new List<KeyValuePair<string, string>>();

            if (!string.IsNullOrWhiteSpace(VpnServerID))
            {
                parameters.Add(new KeyValuePair<string, string>("VpnServerID", VpnServerID));
            }

            bool? IsOk;
            bool _isSuccess;
            //Ak bola chyba apijky skúsime to opakovať  ináč nastav inú apijku
            do
            {
                // The plain bool reply is widened to bool?, so Value is never null here, even when
                // the flag reports failure.
                IsOk = Apis_DatasGet<bool>.GetData(parameters, ApiMethod, true, out _isSuccess, out _);
            } while (!_isSuccess && H_Apis.LogsFail_AndChangeApi(_log, ApiMethod));

            return new CResult<bool?>(_isSuccess)
            {
                Value = IsOk
            };
        }

        /// <summary>
        /// Same request shape as Logs_Start, only against the Logs_Ok endpoint.
        /// </summary>
        public CResult<bool?> Logs_Ok(string VpnServerID)
        {
            string ApiMethod = "/VpnServers/Logs_Ok";
            var parameters = new List<KeyValuePair<string, string>>();

            if (!string.IsNullOrWhiteSpace(VpnServerID))
            {
                parameters.Add(new KeyValuePair<string, string>("VpnServerID", VpnServerID));
            }

            bool? IsOk;
            bool _isSuccess;
            //Ak bola chyba apijky skúsime to opakovať  ináč nastav inú apijku
            do
            {
                IsOk = Apis_DatasGet<bool>.GetData(parameters, ApiMethod, true, out _isSuccess, out _);
            } while (!_isSuccess && H_Apis.LogsFail_AndChangeApi(_log, ApiMethod));

            return new CResult<bool?>(_isSuccess)
            {
                Value = IsOk
            };
        }


        /// <summary>
        /// Unlike the GET methods, the server ID here is an int; it travels in the body as ID
        /// alongside Name, and the bool reply becomes Value.
        /// </summary>
        public CResult<bool?> Logs_Error(int VpnServerID, string Name)
        {
            var model = new Model_VpnLog_Error
            {
                ID = VpnServerID,
                Name = Name,
            };

            string ApiMethod = "/VpnServers/Logs_Error";
            bool Value;
            bool _isSuccess;

            //Ak bola chyba apijky skúsime to opakovať  ináč nastav inú apijku
            do
            {
                Value = Apis_DatasPost<Model_VpnLog_Error, bool>.PostData(model, ApiMethod, true, out _isSuccess, out _);
            } while (!_isSuccess && H_Apis.LogsFail_AndChangeApi(_log, ApiMethod));

            return new CResult<bool?>(_isSuccess)
            {
                Value = Value
            };
        }


        /// <summary>
        /// Same request shape as Logs_Start, only against the Logs_Stop endpoint.
        /// </summary>
        public CResult<bool?> Logs_Stop(string VpnServerID)
        {
            string ApiMethod = "/VpnServers/Logs_Stop";
            var parameters = new List<KeyValuePair<string, string>>();

            if (!string.IsNullOrWhiteSpace(VpnServerID))
            {
                parameters.Add(new KeyValuePair<string, string>("VpnServerID", VpnServerID));
            }

            bool? IsOk;
            bool _isSuccess;
            //Ak bola chyba apijky skúsime to opakovať  ináč nastav inú apijku
            do
            {
                IsOk = Apis_DatasGet<bool>.GetData(parameters, ApiMethod, true, out _isSuccess, out _);
            } while (!_isSuccess && H_Apis.LogsFail_AndChangeApi(_log, ApiMethod));

            return new CResult<bool?>(_isSuccess)
            {
                Value = IsOk
            };
        }



    }
}
