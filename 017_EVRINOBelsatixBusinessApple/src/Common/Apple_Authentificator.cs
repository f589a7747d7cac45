/*
 * Builds an Apple sign-in URL and later turns the redirect URL into a user. CreateUserUrl embeds
 * the context's state. GetUserDataAsync parses the redirect query, rejects it on an error or a
 * state mismatch, then reads claims from the identity token's payload. Both calls must go through
 * the same authenticator instance, because the state lives in its private context. Each failure is
 * logged as a warning and yields null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;
using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.Business_Apple.Const;
using EVRINO.Belsatix.Business_Apple.Definitions;
using EVRINO.Belsatix.Business_Apple.Helpers;
using EVRINO.Belsatix.Business_Apple.Models;
using EVRINO.Belsatix.Business_Auth.Interfaces;

namespace EVRINO.Belsatix.Business_Apple.Common
{
    public class Apple_Authentificator : IAuthentificator
    {
        private readonly ILogger _log;
        private readonly HttpClient _httpClient;
        private readonly Apple_Context _context;

        public Apple_Authentificator(ILogger log)
        {
            // Each authenticator gets its own context, so its state stays fixed for the object's
            // lifetime and only a redirect made from this instance's URL is accepted.
            _context = new Apple_Context();
            _log = log;
            _httpClient = new HttpClient();
        }

        /// <summary>
        /// Создаёт URL для входа
        /// </summary>
        /// <returns>URL для входа</returns>
        public string CreateUserUrl()
        {
            var urlParams = new Dictionary<string, string>
                {
                    { "client_id" ,  _context.Client_Id},
                    { "redirect_uri", Apple_Const.Redirect_Uri },
                    { "response_type", "code id_token" },
                    { "response_mode", "form_post" },
                    { "scope", "name email" },
                    { "state", _context.State }
                };
            // Values are URL-encoded but keys are not; the space in "code id_token" becomes a plus
            // sign.
            var urlQuery = string.Join("&", urlParams.Select(par => par.Key + "=" + HttpUtility.UrlEncode(par.Value)));
            return "https://appleid.apple.com/auth/authorize?" + urlQuery;
        }

        /// <summary>
        /// Возвращает пользователя
        /// </summary>
        /// <param name="url">Ссылка редиректа</param>
        public async Task<IUser> GetUserDataAsync(string url)
        {
            // A null result from parsing is passed on; the private overload logs it and returns
            // null.
            Apple_Redirect_Responce tokenResponse = GetRedirectResponse(url);

            return GetUserDataAsync(tokenResponse);
        }

        /// <summary>
        /// Разбирает параметры редиректа
        /// </summary>
        /// <param name="url">Ссылка редиректа</param>
        private Apple_Redirect_Responce GetRedirectResponse(string url)
        {
            // Only the text between the first and any second question mark is read as the query; a
            // URL without a question mark is rejected.
            var urlParts = url.Split('?');
            if (urlParts.Length < 2)
            {
                _log.LogWarning("Редирект не содержит параметров");
                return null;
            }
            var parsedUrl = urlParts[1];
            if (!string.IsNullOrEmpty(HttpUtility.ParseQueryString(parsedUrl).Get("error")))
            {
                _log.LogWarning("Редирект не был получен");
                return null;
            }

            // A missing state parameter gives null, which never equals the generated GUID string,
            // so it is rejected too.
            if (HttpUtility.ParseQueryString(parsedUrl).Get("state") != _context.State)
            {
                _log.LogWarning("Состояние редиректа не совпадает");
                return null;
            }

            return new Apple_Redirect_Responce
            {
                Code = HttpUtility.ParseQueryString(parsedUrl).Get("code"),
                Id_Token = HttpUtility.ParseQueryString(parsedUrl).Get("id_token"),
                State = HttpUtility.ParseQueryString(parsedUrl).Get("state")
            };
        }

        /// <summary>
        /// Получает данные пользователя из необходимого токена
        /// </summary>
        /// <returns></returns>
        private Apple_User GetUserDataAsync(Apple_Redirect_Responce tokenResponse)
        {
            if (tokenResponse == null)
            {
                _log.LogWarning("Token response не был получен");
                return null;
            }

            if (string.IsNullOrEmpty(tokenResponse.Id_Token))
            {
                _log.LogWarning("Id Token не был получен");
                return null;
            }

            var payloadFromJWT = Helper_JWT.DecodeJWT(tokenResponse.Id_Token);
            var user = new Apple_User();
            // DecodeJWT returns null for a bad token, and then both fields stay null but a user
            // object is still returned; claim values are JSON elements turned into text.
            user.User_Id = payloadFromJWT?["sub"]?.ToString();
            user.Email = payloadFromJWT?["email"]?.ToString();
            return user;
        }
    }
}
