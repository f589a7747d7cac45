using EVRINO.Belsatix.Busines;
using EVRINO.Belsatix.Busines.Common;

namespace EVRINO.Belsatix.Tests.Busines;

/// <summary>Sign-in and the profile through 010's Clients against the web API stand-in</summary>
[Collection("AppConfig.ConnectionString")]
public class ApiClientsTests
{
    [Fact]
    public void Email_sign_in_keeps_the_client_in_AppProps_and_the_next_call_is_signed()
    {
        using var api = new ApiTestSetup();

        var id = api.SignIn("Anna@Mail.Test");

        Assert.Equal(id, AppProps.ClientID);
        Assert.Equal(api.State.Client(id)!.Guid, AppProps.ClientGuid);
        Assert.Equal(id, new Setups().GetIntVal("ClientID"));
        // Signed with Basic ClientID:ClientGuid, else the stand-in answers 401
        Assert.Equal("Anna@Mail.Test", new Clients().GetClientData().Account_Email);
    }

    [Fact]
    public void Phone_sign_in_finds_the_same_client_the_second_time()
    {
        using var api = new ApiTestSetup();
        var clients = new Clients();
        Assert.True(Clients.CheckPhone_Russian("8 (900) 123-45-67", out var phone));

        Assert.NotNull(clients.Phone_GetCode(phone));
        var first = clients.Phone_Login(phone, api.State.LastCode(phone)!);
        Assert.NotNull(clients.Phone_GetCode(phone));
        var second = clients.Phone_Login(phone, api.State.LastCode(phone)!);

        Assert.NotNull(first.ClientID);
        Assert.Equal(first, second);
        Assert.Equal("79001234567", api.State.Client(first.ClientID!.Value)!.Account_Phone);
    }

    [Fact]
    public void A_wrong_or_used_code_is_refused()
    {
        using var api = new ApiTestSetup();
        var clients = new Clients();
        clients.Email_GetCode("user@mail.test");
        var code = api.State.LastCode("user@mail.test")!;

        Assert.Equal((null, null), clients.Email_Login("user@mail.test", code == "0000" ? "1111" : "0000"));
        Assert.NotNull(clients.Email_Login("user@mail.test", code).ClientID);
        Assert.Equal((null, null), clients.Email_Login("user@mail.test", code));
        Assert.Equal(0, clients.Email_GetCode("not-an-address"));
    }

    [Fact]
    public void Provider_sign_in_links_the_account_to_the_client_of_that_e_mail()
    {
        using var api = new ApiTestSetup();
        var id = api.SignIn("user@mail.test");
        var clients = new Clients();

        var google = clients.Google_Login("google-user-1", "user@mail.test", null!);
        var vk = clients.VK_Login("vk-user-1", null!, null!);

        Assert.Equal(id, google.ClientID);
        Assert.NotEqual(id, vk.ClientID);
        Assert.Equal(vk, clients.VK_Login("vk-user-1", null!, null!));
        var data = clients.GetClientData();
        Assert.True(data.Account_Google);
        Assert.False(data.Account_Vk);
    }

    [Fact]
    public void A_401_signs_the_client_out_and_the_profile_comes_from_the_local_copy()
    {
        using var api = new ApiTestSetup();
        api.SignIn("user@mail.test");
        Assert.Equal("user@mail.test", new Clients().GetClientData().Account_Email);

        AppProps.ClientGuid = "not-the-clients-guid";
        var data = new Clients().GetClientData();

        Assert.Null(AppProps.ClientID);
        Assert.Null(AppProps.ClientGuid);
        Assert.Null(new Setups().GetStrVal("ClientGuid"));
        Assert.Equal("user@mail.test", data.Account_Email);
    }
}
