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
    public void Phone_sign_in_sends_the_number_in_its_international_form_and_gives_the_client()
    {
        using var api = new ApiTestSetup();
        var clients = new Clients();
        Assert.True(Clients.CheckPhone_Russian("8 (900) 123-45-67", out var phone));
        Assert.Equal("79001234567", phone);

        Assert.NotNull(clients.Phone_GetCode(phone));
        var (id, token) = clients.Phone_Login(phone, api.State.LastCode(phone)!);

        Assert.NotNull(id);
        Assert.NotNull(token);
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
