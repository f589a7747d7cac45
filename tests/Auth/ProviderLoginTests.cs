using EVRINO.Belsatix.Busines;
using EVRINO.Belsatix.Busines.Common;
using EVRINO.Belsatix.Tests.Busines;

namespace EVRINO.Belsatix.Tests.Auth;

[Collection("AppConfig.ConnectionString")]
public class ProviderLoginTests
{
    [Fact]
    public async Task VK_user_signs_in_on_the_API_as_the_login_page_does()
    {
        using var api = new ApiTestSetup();
        var (auth, _, redirect) = SignInTests.Start("VK");
        var user = await auth.GetUserDataAsync(redirect);

        var clients = new Clients();
        var res = clients.VK_Login(user.User_Id, user.Email, user.Phone);
        AppProps.ClientID = res.ClientID;
        AppProps.ClientGuid = res.Token;

        Assert.NotNull(res.ClientID);
        Assert.True(clients.GetClientData().Account_Vk);
    }
}
