/*
 * Wraps the client sign-in endpoints: asking for a code by email or phone, logging in with that
 * code, logging in with a token from an Apple, Google, Vk or Yandex account, and reading the
 * current client's data. Every method builds a request model and calls the shared Apis_DatasPost
 * or Apis_DatasGet helper inside a do-while loop. The loop repeats only while the call reports
 * failure and H_Apis.LogsFail_AndChangeApi returns true. The final success flag and the returned
 * value are wrapped into a CResult or CResult_KeyVal, so callers must test the flag rather than
 * expect an exception.
 */
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.Busines.Api.v5.Models;
using EVRINO.Belsatix.Busines.Api.v5.Models.Clients;
using EVRINO.Belsatix.Busines.Definitions._Results;
using EVRINO.Belsatix.Busines.Helpers;
using EVRINO.Belsatix.Common;

namespace EVRINO.Belsatix.Busines.Api.v5
{
    class Api_Clients_v5
    {
        //Переменные
        private readonly ILogger _log;



        //Конструктор
        public Api_Clients_v5()
        {
            _log = AppLog.CreateLogger(GetType());
        }

        /// <summary>
        /// Sends the email to the code endpoint and returns the server's integer answer; the
        /// identifier the helper returns through its out parameter is not passed on to the caller.
        /// </summary>
        public CResult<int?> Email_GetCode(string Email)
        {
            bool flag;
            int? result_ID;

            Model_Clients_Email_GetCode_v5 sendData = new()
            {
                Email = Email
            };

            string strURL = "/Clients/Email_GetCode";

            int result;

            // The body always runs at least once; after that, the number of attempts is decided
            // entirely by LogsFail_AndChangeApi, which is called only after a failed post.
            do
            {
                result = Apis_DatasPost<Model_Clients_Email_GetCode_v5, int>.PostData(sendData, strURL, false, out flag, out result_ID);
            } while (!flag && H_Apis.LogsFail_AndChangeApi(_log, strURL));

            // Value is set even when flag is false, so it then holds whatever the helper returned
            // on the last failed attempt.
            return new CResult<int?>(flag) { Value = result };
        }
        /// <summary>
        /// Logs in with an email and the code received through Email_GetCode; the helper's out
        /// identifier becomes Key and the returned string becomes Value.
        /// </summary>
        public CResult_KeyVal<int?, string> Email_Login(string Email, string Code)
        {
            bool flag;
            int? result_ID;

            Model_Clients_Email_Login_v5 sendData = new()
            {
                Email = Email,
                Code = Code
            };

            string strURL = "/Clients/Email_Login";

            string result;

            do
            {
                result = Apis_DatasPost<Model_Clients_Email_Login_v5, string>.PostData(sendData, strURL, false, out flag, out result_ID);
            } while (!flag && H_Apis.LogsFail_AndChangeApi(_log, strURL));

            return new CResult_KeyVal<int?, string>(flag) { Key = result_ID, Value = result };
        }
        /// <summary>
        /// Same flow as Email_GetCode but for a phone number; here the result local is nullable
        /// while the helper is typed to return int.
        /// </summary>
        public CResult<int?> Phone_GetCode(string Phone)
        {
            bool flag;

            Model_Clients_Phone_GetCode_v5 sendData = new()
            {
                Phone = Phone
            };

            string strURL = "/Clients/Phone_GetCode";

            int? result;

            do
            {
                result = Apis_DatasPost<Model_Clients_Phone_GetCode_v5, int>.PostData(sendData, strURL, false, out flag, out int? result_ID);
            } while (!flag && H_Apis.LogsFail_AndChangeApi(_log, strURL));

            return new CResult<int?>(flag) { Value = result };
        }
        /// <summary>
        /// Phone counterpart of Email_Login, with the same mapping of the out identifier to Key and
        /// the returned string to Value.
        /// </summary>
        public CResult_KeyVal<int?, string> Phone_Login(string Phone, string Code)
        {
            bool flag;
            int? result_ID;

            Model_Clients_Phone_Login_v5 tmpModel = new()
            {
                Phone = Phone,
                Code = Code
            };

            string strURL = "/Clients/Phone_Login";

            string result;

            do
            {
                result = Apis_DatasPost<Model_Clients_Phone_Login_v5, string>.PostData(tmpModel, strURL, false, out flag, out result_ID);
            } while (!flag && H_Apis.LogsFail_AndChangeApi(_log, strURL));

            return new CResult_KeyVal<int?, string>(flag) { Key = result_ID, Value = result };
        }

        /// <summary>
        /// The only call in this class that uses GET, with null in place of query parameters; it
        /// passes true as the third argument, whereas the code and login calls pass false.
        /// </summary>
        public CResult<Model_Clients_GetClientData> GetClientData()
        {
            string strURL = "/Clients/GetClientData";

            Model_Clients_GetClientData result;
            bool flag;

            do
            {
                result = Apis_DatasGet<Model_Clients_GetClientData>.GetData(null, strURL, true, out flag, out int? result_ID);
            } while (!flag && H_Apis.LogsFail_AndChangeApi(_log, strURL));

            return new CResult<Model_Clients_GetClientData>(flag) { Value = result };
        }

        /// <summary>
        ///  Попытка автоматической авторизации по Apple-аккаунту
        /// </summary>
        public CResult_KeyVal<int?, string> Apple_Login(string Token, string Email, string Phone)
        {
            bool flag;
            int? result_ID;

            // The Apple, Google, Vk and Yandex logins share this one request model and differ only
            // in the endpoint path, so a change to the token payload affects all four.
            Model_Clients_Token_Login_v5 tmpModel = new()
            {
                Token = Token,
                Email = Email,
                Phone = Phone
            };

            string strURL = "/Clients/Apple_Login";

            string result;
            do
            {
                result = Apis_DatasPost<Model_Clients_Token_Login_v5, string>.PostData(tmpModel, strURL, false, out flag, out result_ID);
            } while (!flag && H_Apis.LogsFail_AndChangeApi(_log, strURL));

            // Key carries the identifier from the out parameter and Value the returned string, as
            // in the email and phone logins.
            return new CResult_KeyVal<int?, string>(flag) { Key = result_ID, Value = result };
        }

        /// <summary>
        ///  Попытка автоматической авторизации по Google-аккаунту
        /// </summary>
        public CResult_KeyVal<int?, string> Google_Login(string Token, string Email, string Phone)
        {
            bool flag;
            int? result_ID;

            Model_Clients_Token_Login_v5 tmpModel = new()
            {
                Token = Token,
                Email = Email,
                Phone = Phone
            };

            string strURL = "/Clients/Google_Login";

            string result;
            do
            {
                result = Apis_DatasPost<Model_Clients_Token_Login_v5, string>.PostData(tmpModel, strURL, false, out flag, out result_ID);
            } while (!flag && H_Apis.LogsFail_AndChangeApi(_log, strURL));

            return new CResult_KeyVal<int?, string>(flag) { Key = result_ID, Value = result };
        }

        /// <summary>
        ///  Попытка автоматической авторизации по Vk-аккаунту
        /// </summary>
        public CResult_KeyVal<int?, string> Vk_Login(string Token, string Email, string Phone)
        {
            bool flag;
            int? result_ID;

            Model_Clients_Token_Login_v5 tmpModel = new()
            {
                Token = Token,
                Email = Email,
                Phone = Phone
            };

            string strURL = "/Clients/Vk_Login";

            string result;
            do
            {
                result = Apis_DatasPost<Model_Clients_Token_Login_v5, string>.PostData(tmpModel, strURL, false, out flag, out result_ID);
            } while (!flag && H_Apis.LogsFail_AndChangeApi(_log, strURL));

            return new CResult_KeyVal<int?, string>(flag) { Key = result_ID, Value = result };
        }

        /// <summary>
        ///  Попытка автоматической авторизации по Yandex-аккаунту
        /// </summary>
        public CResult_KeyVal<int?, string> Yandex_Login(string Token, string Email, string Phone)
        {
            bool flag;
            int? result_ID;

            Model_Clients_Token_Login_v5 tmpModel = new()
            {
                Token = Token,
                Email = Email,
                Phone = Phone
            };

            string strURL = "/Clients/Yandex_Login";

            string result;
            do
            {
                result = Apis_DatasPost<Model_Clients_Token_Login_v5, string>.PostData(tmpModel, strURL, false, out flag, out result_ID);
            } while (!flag && H_Apis.LogsFail_AndChangeApi(_log, strURL));

            return new CResult_KeyVal<int?, string>(flag) { Key = result_ID, Value = result };
        }
    }
}
