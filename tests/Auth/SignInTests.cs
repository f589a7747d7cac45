using System.Collections.Specialized;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using EVRINO.Belsatix.Business_Apple.Common;
using EVRINO.Belsatix.Business_Auth.Interfaces;
using EVRINO.Belsatix.Business_Google.Common;
using EVRINO.Belsatix.Business_VK.Common;
using EVRINO.Belsatix.Business_Yandex.Common;
using Microsoft.Extensions.Logging.Abstractions;

namespace EVRINO.Belsatix.Tests.Auth;

/// <summary>
/// The four provider sign-ins, run without a browser: the test reads state from the link and builds
/// the redirect address the browser page would hand back. The provider's token and user-info
/// answers come from ProviderStandIn, put into the class's own private _httpClient field (the
/// classes build their HttpClient themselves and take none).
/// </summary>
public class SignInTests
{
    /// <summary>
    /// Plain stand-in for a provider's token and user-info endpoints: the token call must carry the
    /// issued code and the verifier whose S256 hash was the link's code_challenge; the user-info
    /// call must carry the issued token.
    /// </summary>
    internal sealed class ProviderStandIn(string tokenUrl, string userUrl, string scheme, string userJson, string challenge) : HttpMessageHandler
    {
        public const string Code = "code-1";
        private const string Token = "token-1";
        public readonly List<string> Calls = [];

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken ct)
        {
            string url = request.RequestUri!.GetLeftPart(UriPartial.Path);
            Calls.Add(url);
            if (url == tokenUrl && request.Method == HttpMethod.Post)
            {
                var form = HttpUtility.ParseQueryString(await request.Content!.ReadAsStringAsync(ct));
                bool ok = form["code"] == Code && form["grant_type"] == "authorization_code"
                    && Challenge(form["code_verifier"] ?? "") == challenge;
                return ok ? Json($"{{\"access_token\":\"{Token}\",\"token_type\":\"bearer\",\"expires_in\":3600}}")
                          : new HttpResponseMessage(HttpStatusCode.BadRequest);
            }
            if (url == userUrl)
                return request.Headers.Authorization?.ToString() == $"{scheme} {Token}"
                    ? Json(userJson) : new HttpResponseMessage(HttpStatusCode.Unauthorized);
            return new HttpResponseMessage(HttpStatusCode.NotFound);
        }

        private static HttpResponseMessage Json(string s) =>
            new(HttpStatusCode.OK) { Content = new StringContent(s, Encoding.UTF8, "application/json") };

        private static string Challenge(string verifier) =>
            Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(verifier))).Replace('+', '-').Replace('/', '_').TrimEnd('=');
    }

    private record Provider(Func<IAuthentificator> Make, string Authorize, string Redirect, string? TokenUrl,
        string? UserUrl, string Scheme, string UserJson);

    private const string Id = "user-42", Email = "user42@mail.example", Phone = "+79990000042";

    // Apple sends no token call: its user comes from the id_token in the redirect itself.
    private static readonly Dictionary<string, Provider> Providers = new()
    {
        ["Yandex"] = new(() => new Yandex_Authentificator(NullLogger.Instance), "https://oauth.yandex.ru/authorize",
            "https://portal.example", "https://oauth.yandex.ru/token", "https://login.yandex.ru/info", "OAuth",
            $"{{\"id\":\"{Id}\",\"default_email\":\"{Email}\",\"default_phone\":{{\"id\":1,\"number\":\"{Phone}\"}}}}"),
        ["VK"] = new(() => new VK_Authentificator(NullLogger.Instance), "https://id.vk.com/authorize",
            "https://auth-portal.example", "https://id.vk.com/oauth2/auth", "https://id.vk.com/oauth2/user_info", "Bearer",
            $"{{\"user\":{{\"user_id\":\"{Id}\",\"email\":\"{Email}\",\"phone\":\"{Phone}\"}}}}"),
        ["Google"] = new(() => new Google_Authentificator(NullLogger.Instance), "https://accounts.google.com/o/oauth2/v2/auth",
            "https://signin.example/google_signin", "https://oauth2.googleapis.com/token",
            "https://openidconnect.googleapis.com/v1/userinfo", "Bearer", $"{{\"sub\":\"{Id}\",\"email\":\"{Email}\"}}"),
        ["Apple"] = new(() => new Apple_Authentificator(NullLogger.Instance), "https://appleid.apple.com/auth/authorize",
            "https://signin.example/apple_signin", null, null, "", ""),
    };

    private static NameValueCollection Query(string url) => HttpUtility.ParseQueryString(new Uri(url).Query);

    private static string B64Url(string s) =>
        Convert.ToBase64String(Encoding.UTF8.GetBytes(s)).Replace('+', '-').Replace('/', '_').TrimEnd('=');

    /// <summary>Starts a sign-in and returns the redirect address for the given state, with the stand-in in place.</summary>
    internal static (IAuthentificator auth, ProviderStandIn? standIn, string redirect) Start(string name, string? state = null)
    {
        Provider p = Providers[name];
        IAuthentificator auth = p.Make();
        var q = Query(auth.CreateUserUrl());
        state ??= q["state"];
        ProviderStandIn? standIn = null;
        string extra = "";
        if (p.TokenUrl != null)
        {
            standIn = new ProviderStandIn(p.TokenUrl, p.UserUrl!, p.Scheme, p.UserJson, q["code_challenge"]!);
            auth.GetType().GetField("_httpClient", BindingFlags.NonPublic | BindingFlags.Instance)!
                .SetValue(auth, new HttpClient(standIn));
            if (name == "VK") extra = "&device_id=device-1";
        }
        else
        {
            string jwt = $"{B64Url("{\"alg\":\"RS256\"}")}.{B64Url($"{{\"sub\":\"{Id}\",\"email\":\"{Email}\"}}")}.sig";
            extra = $"&id_token={jwt}";
        }
        return (auth, standIn, $"{q["redirect_uri"]}?code={ProviderStandIn.Code}&state={HttpUtility.UrlEncode(state)}{extra}");
    }

    [Theory]
    [InlineData("Yandex")]
    [InlineData("VK")]
    [InlineData("Google")]
    [InlineData("Apple")]
    public void Sign_in_link_carries_client_redirect_state_and_PKCE_challenge(string name)
    {
        Provider p = Providers[name];
        string url = p.Make().CreateUserUrl();

        Assert.StartsWith(p.Authorize + "?", url);
        var q = Query(url);
        Assert.False(string.IsNullOrEmpty(q["client_id"]));
        Assert.Equal(p.Redirect, q["redirect_uri"]);
        Assert.False(string.IsNullOrEmpty(q["state"]));
        if (name == "Apple")
        {
            // Apple's flow reads the id_token from the redirect and exchanges no code, so it sends no challenge.
            Assert.Null(q["code_challenge"]);
            return;
        }
        Assert.Equal("code", q["response_type"]);
        Assert.Equal("S256", q["code_challenge_method"]);
        Assert.Matches("^[A-Za-z0-9_-]{43}$", q["code_challenge"]);
    }

    [Theory]
    [InlineData("Yandex")]
    [InlineData("VK")]
    public void Code_verifier_has_the_43_to_128_characters_PKCE_asks(string name)
    {
        IAuthentificator auth = Providers[name].Make();
        object context = auth.GetType().GetField("_context", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(auth)!;
        string verifier = (string)context.GetType().GetProperty("Code_Verifier")!.GetValue(context)!;

        Assert.Matches("^[A-Za-z0-9._~-]{43,128}$", verifier);
    }

    [Theory]
    [InlineData("Yandex", Phone)]
    [InlineData("VK", Phone)]
    [InlineData("Google", null)]
    [InlineData("Apple", null)]
    public async Task Redirect_with_the_sent_state_gives_the_providers_user(string name, string? phone)
    {
        var (auth, standIn, redirect) = Start(name);

        IUser user = await auth.GetUserDataAsync(redirect);

        Assert.NotNull(user);
        Assert.Equal((Id, Email, phone), (user.User_Id, user.Email, user.Phone));
        if (standIn != null)
            Assert.Equal([Providers[name].TokenUrl, Providers[name].UserUrl], standIn.Calls);
    }

    [Theory]
    [InlineData("Yandex")]
    [InlineData("VK")]
    [InlineData("Google")]
    [InlineData("Apple")]
    public async Task Redirect_with_another_state_gives_no_user_and_asks_the_provider_nothing(string name)
    {
        var (auth, standIn, redirect) = Start(name, state: "another-sign-in");

        Assert.Null(await auth.GetUserDataAsync(redirect));
        if (standIn != null)
            Assert.Empty(standIn.Calls);
    }
}
