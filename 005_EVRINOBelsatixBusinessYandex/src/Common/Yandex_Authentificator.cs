/*
 * Drives a Yandex OAuth authorization-code login that uses PKCE. CreateUserUrl builds the browser
 * URL, which carries the client id, a state value and a SHA-256 code challenge. GetUserDataAsync
 * takes the redirect URL back, checks its state, exchanges the code for a token and then fetches
 * the user profile. Both methods read the same Yandex_Context, created with the instance, so the
 * verifier and state put into the URL are the ones checked and sent later. The two calls must
 * therefore be made on the same object, with the URL built first. Failures are logged and come
 * back as a null result rather than an exception.
 */
using Microsoft.Extensions.Logging;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using EVRINO.Belsatix.Business_Auth.Interfaces;
using EVRINO.Belsatix.Business_Yandex.Const;
using EVRINO.Belsatix.Business_Yandex.Definitions;
using EVRINO.Belsatix.Business_Yandex.Models;

namespace EVRINO.Belsatix.Business_Yandex.Common
{
    public class Yandex_Authentificator : IAuthentificator
    {
        private readonly ILogger _log;
        private readonly HttpClient _httpClient;
        /// <summary>
        /// Holds this instance's verifier, state and device id. A new authenticator gets new random
        /// values, so its state check fails for a redirect produced by another instance.
        /// </summary>
        private readonly Yandex_Context _context;

        public Yandex_Authentificator(ILogger log)
        {
            _log = log;
            _httpClient = new HttpClient();
            _context = new Yandex_Context();
        }

        public string CreateUserUrl()
        {
            UriBuilder urlPath = new ("https://oauth.yandex.ru/authorize?response_type=code");
         
            Dictionary<string, string> urlParameters = new()
            {
                ["client_id"] = _context.Client_Id,
                ["redirect_uri"] = Yandex_Const.Redirect_Uri,
                ["state"] = _context.State,
                ["code_challenge"] = GenerateCodeChallenge(_context.Code_Verifier),
                ["code_challenge_method"] = Yandex_Const.Code_Challenge_Method,
                ["force_confirm"] = _context.Prompt,
                ["device_id"] = _context.Device_Id
            };
            // Each value is URL-encoded, and the pairs are joined with '&' and appended after
            // response_type=code in the returned string.
            string queryString = string.Join("&", urlParameters.Select(par => $"{par.Key}={HttpUtility.UrlEncode(par.Value.ToString())}"));

            urlPath.Query = $"{urlPath.Query}&{queryString}";

            return $"https://oauth.yandex.ru/authorize?response_type=code&{queryString}";
        }

        public async Task<IUser> GetUserDataAsync(string url)
        {
            // Checking state before exchanging the code rejects any redirect whose state differs
            // from the one this instance put into its URL.
            Yandex_Redirect_Responce redirect_Responce = GetRedirectResponce(url);

            if (!string.Equals(redirect_Responce.State, _context.State, StringComparison.Ordinal))
            {
                _log.LogWarning("Параметр state в ответе не совпадает с отправленным");

                return null;
            }

            // A null from the token call is passed on, and the private overload logs it and
            // returns null.
            Yandex_Auth_Responce authResponce = await Post_Yandex_Auth(redirect_Responce);

            return await GetUserDataAsync(authResponce);
        }

        private Yandex_Redirect_Responce GetRedirectResponce(string url)
        {
            // Takes the text between the first and second '?'. A URL with no '?' makes the index
            // throw.
            string queryString = url.Split('?')[1];

            return new Yandex_Redirect_Responce {
                Code = HttpUtility.ParseQueryString(queryString).Get("code"),
                State = HttpUtility.ParseQueryString(queryString).Get("state")
            };
        }

        private async Task<Yandex_Auth_Responce> Post_Yandex_Auth(Yandex_Redirect_Responce redirect_Responce)
        {
            // The plain code_verifier is sent here so the token endpoint can hash it and match it
            // against the challenge sent in the authorize URL.
            var content = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["grant_type"] = "authorization_code",
                ["code_verifier"] = _context.Code_Verifier,
                ["code"] = redirect_Responce.Code,
                ["client_id"] = _context.Client_Id,
                ["client_secret"] = _context.Client_Secret,
                ["device_id"] = _context.Device_Id
            });

            content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");

            HttpResponseMessage response = await _httpClient.PostAsync("https://oauth.yandex.ru/token", content);

            if (!response.IsSuccessStatusCode)
            {
                _log.LogError($"Ошибка получения токена: {response.StatusCode}");

                return null;
            }

            try
            {
                return await response.Content.ReadFromJsonAsync<Yandex_Auth_Responce>();
            }
            catch(Exception ex)
            {
                _log.LogError(ex, "Ошибка чтении ответа: " + ex.Message);

                return null;
            }
        }

        private async Task<Yandex_User> GetUserDataAsync(Yandex_Auth_Responce auth_Responce)
        {
            if(auth_Responce == null)
            {
                _log.LogWarning("Токен авторизации не был получен");

                return null;
            }

            // Uses the OAuth scheme rather than Bearer. Because it is set on
            // DefaultRequestHeaders, the token also goes with every later request made through
            // this client.
            var auth = new AuthenticationHeaderValue("OAuth", auth_Responce.Access_Token);

            _httpClient.DefaultRequestHeaders.Authorization = auth;

            HttpResponseMessage response = await _httpClient.GetAsync("https://login.yandex.ru/info?&format=json");

            if (!response.IsSuccessStatusCode)
            {
                _log.LogError($"Ошибка получения токена: {response.StatusCode}");

                return null;
            }

            try
            {
                return await response.Content.ReadFromJsonAsync<Yandex_User>();
            }
            catch (Exception ex)
            {
                _log.LogError(ex, "Ошибка чтении ответа: " + ex.Message);

                return null;
            }
        }

        private static string GenerateCodeChallenge(string codeVerifier)
        {
            using (SHA256 sha256 = SHA256.Create())
            {
                var codeVerifierData = Encoding.UTF8.GetBytes(codeVerifier);
                string hashedCodeVerifier = Convert.ToBase64String(sha256.ComputeHash(codeVerifierData));

                // Turns Base64 into base64url by changing '+' to '-' and '/' to '_' and dropping
                // the trailing '='. The 32-byte hash's 44 Base64 characters become 43.
                return Regex.Replace(Regex.Replace(Regex.Replace(hashedCodeVerifier, @"\+", "-"), @"\/", "_"), @"=+$", "");
            }
        }
    }
}
