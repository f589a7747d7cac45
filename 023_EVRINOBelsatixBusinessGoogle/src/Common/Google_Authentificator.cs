using Microsoft.Extensions.Logging;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using EVRINO.Belsatix.Business_Auth.Interfaces;
using EVRINO.Belsatix.Business_Google.Definitions;
using EVRINO.Belsatix.Business_Google.Models;
using static EVRINO.Belsatix.Business_Google.Const.Google_Const;

namespace EVRINO.Belsatix.Business_Google.Common
{
    /// <summary>
    /// Runs one PKCE sign-in: CreateUserUrl first, then GetUserDataAsync with the redirect URL, on
    /// the same instance, since both steps use the State and Code_Verifier held in _context.
    /// </summary>
    public class Google_Authentificator : IAuthentificator
    {
        #region Fields
        private readonly ILogger _log;
        private readonly HttpClient _httpClient;
        private readonly Google_Context _context;
        #endregion

        #region ..ctor
        public Google_Authentificator(ILogger log)
        {
            _log = log;
            _httpClient = new HttpClient();
            _context = new Google_Context();
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Builds the consent link. The server later expects the verifier whose hash is sent here
        /// as code_challenge.
        /// </summary>
        public string CreateUserUrl()
        {
            Dictionary<string, string> dic = new()
            {
                { "client_id",                  _context.Client_Id },
                { "redirect_uri",               Redirect_Uri },
                { "state",                      _context.State },
                { "code_challenge",             GenerateCodeChallenge(_context.Code_Verifier) },
                { "code_challenge_method",      Code_Challenge_Method },
                { "prompt",                     _context.Prompt },
                { "scope",                      Scope }
            };

            string str = string.Join("&", dic.Select(par => $"{par.Key}={HttpUtility.UrlEncode(par.Value)}"));
            return $"https://accounts.google.com/o/oauth2/v2/auth?response_type=code&{str}";
        }

        /// <summary>
        /// Returns null when any step fails; the cause is only logged.
        /// </summary>
        public async Task<IUser> GetUserDataAsync(string url)
        {
            Google_Redirect_Responce redirect_Responce = GetRedirectResponce(url);
            Google_Auth_Responce auth_Responce = await Post_Google_Auth(redirect_Responce);
            return await GetUserDataAsync(auth_Responce);
        }
        #endregion

        #region Private methods
        private Google_Redirect_Responce GetRedirectResponce(string url)
        {
            string[] parts = url.Split('?');
            if (parts.Length < 2)
                return null;

            var query = HttpUtility.ParseQueryString(parts[1]);
            return new Google_Redirect_Responce
            {
                Code = query.Get("code"),
                State = query.Get("state")
            };
        }

        private async Task<Google_Auth_Responce> Post_Google_Auth(Google_Redirect_Responce redirect_Responce)
        {
            if (redirect_Responce == null || string.IsNullOrEmpty(redirect_Responce.Code))
            {
                _log.LogWarning("Redirect Responce не был получен");
                return null;
            }

            if (!string.Equals(redirect_Responce.State, _context.State, StringComparison.Ordinal))
            {
                _log.LogWarning("Параметр state в Redirect Responce не совпадает с ожидаемым");
                return null;
            }

            FormUrlEncodedContent urlEncode = new FormUrlEncodedContent(new Dictionary<string, string>()
            {
                { "grant_type",     "authorization_code" },
                { "code_verifier",  _context.Code_Verifier },
                { "redirect_uri",   Redirect_Uri },
                { "code",           redirect_Responce.Code },
                { "client_id",      _context.Client_Id },
                { "client_secret",  _context.Client_Secret },
            });

            HttpResponseMessage response = await _httpClient.PostAsync("https://oauth2.googleapis.com/token", urlEncode);
            if (!response.IsSuccessStatusCode)
            {
                _log.LogError($"Ошибка получения токена: {response.StatusCode}");
                return null;
            }

            try
            {
                return await response.Content.ReadFromJsonAsync<Google_Auth_Responce>();
            }
            catch (Exception ex)
            {
                _log.LogError(ex, $"Ошибка чтении ответа: {ex.Message}");
                return null;
            }
        }

        private async Task<Google_User> GetUserDataAsync(Google_Auth_Responce? auth_Responce)
        {
            if (auth_Responce == null)
            {
                _log.LogWarning("Токен авторизации не был получен");
                return null;
            }

            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", auth_Responce.Access_Token);

            HttpResponseMessage response = await _httpClient.GetAsync("https://openidconnect.googleapis.com/v1/userinfo");
            if (!response.IsSuccessStatusCode)
            {
                _log.LogError($"Ошибка получения данных пользователя: {response.StatusCode}");
                return null;
            }

            try
            {
                return await response.Content.ReadFromJsonAsync<Google_User>();
            }
            catch (Exception ex)
            {
                _log.LogError(ex, "Ошибка при чтении пользователя");
                return null;
            }
        }

        private string GenerateCodeChallenge(string codeVerifier)
        {
            using (var sha256 = System.Security.Cryptography.SHA256.Create())
            {
                var challengeBytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(codeVerifier));
                // Base64url without padding.
                return Regex.Replace(Regex.Replace(Regex.Replace(Convert.ToBase64String(challengeBytes), @"\+", "-"), @"\/", "_"), @"=+$", "");
            }
        }
        #endregion
    }
}
