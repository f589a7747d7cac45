/*
 * Requests VPN server data as raw byte arrays: a server list, plus three per-server strings keyed
 * by VpnServerID. Each of the four methods builds a query parameter list and then runs the same
 * bounded loop. The loop sends a GET through Apis_DatasGet and breaks on success or when
 * H_Apis.LogsFail_AndChangeApi returns false. Otherwise it tries again, up to four requests in
 * total. The result wraps the last success flag and bytes, which are returned as they arrived,
 * with no interpretation here.
 */
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using EVRINO.Belsatix.Busines.Definitions._Results;
using EVRINO.Belsatix.Busines.Helpers;

namespace EVRINO.Belsatix.Busines.Api.v5
{
    internal class Api_VpnServers_v5
    {
        #region VARIABLES
        private readonly ILogger _log;
        #endregion
        #region CONSTRUCTOR
        public Api_VpnServers_v5() { _log = EVRINO.Belsatix.Common.AppLog.CreateLogger(GetType()); }
        #endregion

        public CResult<byte[]> GetServersList_Windows_Crypto(bool? Flag_FastFirst = null, int? Count = null)
        {
            var ApiPath = "/VpnServers/GetServersList_Windows_Crypto";
            bool flag;
            byte[] Res;

            var ParamList = new List<KeyValuePair<string, string>>();
            // Optional filters are added only when set. bool values format as True or False, so
            // Flag_FastFirst=true is sent as "True" and Count=5 as "5".
            if (Flag_FastFirst != null)
                ParamList.Add(new KeyValuePair<string, string>("Flag_FastFirst", $"{Flag_FastFirst.Value}"));
            if (Count != null)
                ParamList.Add(new KeyValuePair<string, string>("Count", $"{Count.Value}"));

            // Fails counts the retries that follow failed attempts. With the while test at Fails
            // <= 3, the fourth failure ends the loop, giving at most four requests.
            var Fails = 0;
            do
            {
                Res = Apis_DatasGet<byte[]>.GetData(ParamList, ApiPath, true, out flag, out _, false);
                if (flag || !H_Apis.LogsFail_AndChangeApi(_log, ApiPath))
                    break;
                Fails++;
            } while (Fails <= 3);

            // On failure Value holds whatever the last attempt returned, so callers must check the
            // flag before using the bytes.
            return new CResult<byte[]>(flag)
            {
                Value = Res
            };
        }

        public CResult<byte[]> GetSSoString_Secure(int VpnServerID)
        {
            var ApiPath = "/VpnServers/GetSSoString_Secure";
            bool flag;
            byte[] Res;

            var ParamList = new List<KeyValuePair<string, string>>();
            // VpnServerID is required here and is always sent, unlike the optional filters of the
            // list request.
            ParamList.Add(new KeyValuePair<string, string>("VpnServerID", $"{VpnServerID}"));

            var Fails = 0;
            do
            {
                Res = Apis_DatasGet<byte[]>.GetData(ParamList, ApiPath, true, out flag, out _, false);
                if (flag || !H_Apis.LogsFail_AndChangeApi(_log, ApiPath))
                    break;
                Fails++;
            } while (Fails <= 3);

            return new CResult<byte[]>(flag)
            {
                Value = Res
            };
        }

        public CResult<byte[]> GetVlessString_Secure(int VpnServerID)
        {
            var ApiPath = "/VpnServers/GetVlessString_Secure";
            bool flag;
            byte[] Res;

            var ParamList = new List<KeyValuePair<string, string>>();
            ParamList.Add(new KeyValuePair<string, string>("VpnServerID", $"{VpnServerID}"));

            var Fails = 0;
            do
            {
                // Same loop as GetSSoString_Secure; only the endpoint path differs.
                Res = Apis_DatasGet<byte[]>.GetData(ParamList, ApiPath, true, out flag, out _, false);
                if (flag || !H_Apis.LogsFail_AndChangeApi(_log, ApiPath))
                    break;
                Fails++;
            } while (Fails <= 3);

            return new CResult<byte[]>(flag)
            {
                Value = Res
            };
        }

        /// <summary>
        /// Same request shape as GetSSoString_Secure, but sent to the Trojan endpoint.
        /// </summary>
        public CResult<byte[]> GetTrojanString_Secure(int VpnServerID)
        {
            var ApiPath = "/VpnServers/GetTrojanString_Secure";
            bool flag;
            byte[] Res;

            var ParamList = new List<KeyValuePair<string, string>>();
            ParamList.Add(new KeyValuePair<string, string>("VpnServerID", $"{VpnServerID}"));

            var Fails = 0;
            do
            {
                Res = Apis_DatasGet<byte[]>.GetData(ParamList, ApiPath, true, out flag, out _, false);
                if (flag || !H_Apis.LogsFail_AndChangeApi(_log, ApiPath))
                    break;
                Fails++;
            } while (Fails <= 3);

            return new CResult<byte[]>(flag)
            {
                Value = Res
            };
        }
    }
}
