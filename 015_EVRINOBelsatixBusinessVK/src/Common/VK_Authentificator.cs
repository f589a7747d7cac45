/*
 * Runs a VK ID sign-in with PKCE: CreateUserUrl builds the authorization link, and
 * GetUserDataAsync takes the redirect URL the user returns with. It reads code, state and
 * device_id from that URL, exchanges the code for tokens, then fetches the user's profile. A
 * single VK_Context per instance holds the code verifier, state and device id, so the same
 * instance must build the link and handle its redirect. Each failing step logs and returns null,
 * and every later step then also returns null.
 */
using Microsoft.Extensions.Logging;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using EVRINO.Belsatix.Business_Auth.Interfaces;
using EVRINO.Belsatix.Business_VK.Definitions;
using EVRINO.Belsatix.Business_VK.Models;
using static EVRINO.Belsatix.Business_VK.Const.VK_Const;

namespace EVRINO.Belsatix.Business_VK.Common
{
    public class VK_Authentificator : IAuthentificator
    {
        #region Fields
        private readonly ILogger _log;
        private readonly HttpClient _httpClient;
        /// <summary>
        /// Created once per instance, so its verifier and state stay fixed for this object's life;
        /// a new instance cannot complete a login started by another.
        /// </summary>
        private readonly VK_Context _context;
        #endregion

        #region ..ctor
        public VK_Authentificator(ILogger log)
        {
            _log = log;
            // This client is kept for the object's lifetime, and the Authorization header set in
            // the user-info step stays on it for later requests.
            _httpClient = new HttpClient();
            _context = new VK_Context();
        }
        #endregion      

        #region Public methods
        public string CreateUserUrl()
        {
            Dictionary<string, string> dic = new()
            {
                { "client_id",                  _context.Client_Id },
                { "redirect_uri",               Redirect_Uri},
                { "state",                      _context.State },
                { "code_challenge",             GenerateCodeChallenge(_context.Code_Verifier) },
                { "code_challenge_method",      Code_Challenge_Method },
                { "prompt",                     _context.Prompt }, //  запрашивать ли логин у пользователя, consent для определения email (если его нет при регистрации)
                { "scope",                      Scope }            //  необходимые данные для получения из VK
            };

            // Every value is URL-encoded, so the scope "email phone" is sent as "email+phone".
            string str = string.Join("&", dic.Select(par => $"{par.Key}={HttpUtility.UrlEncode(par.Value.ToString())}"));
            return $"https://id.vk.com/authorize?response_type=code&{str}";
        }


        public async Task<IUser> GetUserDataAsync(string url)
        {
            // A null result at any step reaches the next one, which logs it and returns null, so
            // the caller gets null on any failure.
            VK_Redirect_Responce redirect_Responce = GetRedirectResponce(url);
            VK_Auth_Responce auth_Responce = await Post_VK_Auth(redirect_Responce);
            return await GetUserDataAsync(auth_Responce);
        }
        #endregion

        #region Private methods
        private VK_Redirect_Responce GetRedirectResponce(string url)
        {
            // Only the text after the first '?' is parsed, and a URL with no query yields null.
            string[] parts = url.Split('?');
            if (parts.Length < 2)
                return null;

            string s = parts[1];

            // Any parameter missing from the query leaves its property null.
            VK_Redirect_Responce responce = new VK_Redirect_Responce
            {
                Code = HttpUtility.ParseQueryString(s).Get("code"),
                State = HttpUtility.ParseQueryString(s).Get("state"),
                Device_Id = HttpUtility.ParseQueryString(s).Get("device_id")
            };

            // Stored because the token request sends device_id from the context, not from this
            // response.
            _context.Device_Id = responce.Device_Id;
            return responce;
        }



        private async Task<VK_Auth_Responce> Post_VK_Auth(VK_Redirect_Responce redirect_Responce)
        {
            if (redirect_Responce == null || string.IsNullOrEmpty(redirect_Responce.Code))
            {
                _log.LogWarning("Redirect Responce не был получен");
                return null;
            }

            // The state must match exactly what CreateUserUrl sent; on a mismatch the code is not
            // exchanged.
            if (!string.Equals(redirect_Responce.State, _context.State, StringComparison.Ordinal))
            {
                _log.LogWarning("Параметр state в Redirect Responce не совпадает с ожидаемым");
                return null;
            }

            // The raw verifier goes here, and its hash was sent earlier as code_challenge, so the
            // server can check that both requests come from the same client.
            FormUrlEncodedContent urlEncode = new FormUrlEncodedContent(new Dictionary<string, string>()
            {
                { "grant_type",     "authorization_code" },
                { "code_verifier",  _context.Code_Verifier},
                { "redirect_uri",   Redirect_Uri },
                { "code",           redirect_Responce.Code},
                { "client_id",      _context.Client_Id},
                { "device_id",      _context.Device_Id },
                { "state",          _context.State },
            });

            urlEncode.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
            HttpResponseMessage response = await _httpClient.PostAsync("https://id.vk.com/oauth2/auth", urlEncode);
            if (!response.IsSuccessStatusCode)
            {
                _log.LogError($"Ошибка получения токена: {response.StatusCode}");
                return null;
            }

            try
            {
                // If the JSON cannot be parsed, the exception is logged and null is returned.
                return await response.Content.ReadFromJsonAsync<VK_Auth_Responce>();
            }
            catch (Exception ex)
            {
                _log.LogError(ex, $"Ошибка чтении ответа: {ex.Message}");
                return null;
            }
        }



        private async Task<VK_User> GetUserDataAsync(VK_Auth_Responce? auth_Responce)
        {
            if (auth_Responce == null)
            {
                _log.LogWarning("Токен авторизации не был получен");
                return null;
            }

            AuthenticationHeaderValue authenticator = new AuthenticationHeaderValue("Bearer", auth_Responce.Access_Token);
            _httpClient.DefaultRequestHeaders.Authorization = authenticator;

            // The access token is sent both in the Bearer header and in the form body.
            FormUrlEncodedContent content = new FormUrlEncodedContent(new Dictionary<string, string>()
            {
               { "client_id",       _context.Client_Id },
               { "access_token",    auth_Responce.Access_Token }
            });

            content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
            HttpResponseMessage response = await _httpClient.PostAsync("https://id.vk.com/oauth2/user_info", content);
            if (!response.IsSuccessStatusCode)
            {
                _log.LogError($"Ошибка получения данных пользователя: {response.StatusCode}");
                return null;
            }

            HttpContent responceContent = response.Content;
            var s = responceContent.ReadAsStringAsync();

            try
            {
                VK_User_Root userdata = await responceContent.ReadFromJsonAsync<VK_User_Root>();

                if (userdata == null)
                {
                    _log.LogError("Не удалось считать пользователя");
                    return null;
                }

                // If the reply has no "user" object, this returns null without logging.
                return userdata.User;


            }
            catch (Exception ex)
            {
                _log.LogError(ex, "Ошибка при чтении пользователя");
                return null;
            }
        }




        /// <summary>
        /// Builds the S256 challenge: SHA-256 of the UTF-8 verifier, Base64 with '+' changed to
        /// '-', '/' changed to '_', and trailing '=' removed. The 32-byte hash gives 44 Base64
        /// characters with one '=', which leaves 43.
        /// </summary>
        private string GenerateCodeChallenge(string codeVerifier)
        {
            using (var sha256 = System.Security.Cryptography.SHA256.Create())
            {
                var challengeBytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(codeVerifier));
                return Regex.Replace(Regex.Replace(Regex.Replace(Convert.ToBase64String(challengeBytes), @"\+", "-"), @"\/", "_"), @"=+$", "");
            }
        }
        #endregion
    }
}
