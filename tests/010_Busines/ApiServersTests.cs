using System.Net;
using System.Net.Sockets;
using ApiServer;
using EVRINO.Belsatix.Busines;
using EVRINO.Belsatix.Busines.Common;

namespace EVRINO.Belsatix.Tests.Busines;

/// <summary>Choosing the API server from the address list, failing over, and the temporary e-mail service</summary>
[Collection("AppConfig.ConnectionString")]
public class ApiServersTests
{
    /// <summary>An address on 127.0.0.1 where nothing listens</summary>
    private static string DeadApiUrl()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        var port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return $"http://127.0.0.1:{port}/v5";
    }

    [Fact]
    public void Address_list_gives_the_server_whose_pattern_matches_the_client()
    {
        using var api = new ApiTestSetup();
        api.State.ApiList.List_Auth.Insert(0, new ApiUrlItem(DeadApiUrl(), "^999$"));

        var url = new Apis().GetApiUrl(5);

        Assert.Equal(api.Host.ApiUrl, url);
        Assert.Equal(url, AppProps.List_ApiUrls[0]);
    }

    [Fact]
    public void A_call_to_a_dead_server_fails_over_to_the_next_one_in_the_list()
    {
        using var api = new ApiTestSetup();
        api.SignIn();
        AppProps.ApiUrl = DeadApiUrl();
        AppProps.List_ApiUrls = [AppProps.ApiUrl, api.Host.ApiUrl];

        var faq = new Faqs().Get_FAQ();

        Assert.Equal(api.State.Data.Faq.Count, faq!.Count);
        Assert.Equal(api.Host.ApiUrl, AppProps.ApiUrl);
    }

    [Fact]
    public void Fail_over_ends_when_no_server_is_left()
    {
        using var api = new ApiTestSetup();
        api.SignIn();
        AppProps.ApiUrl = DeadApiUrl();
        AppProps.List_ApiUrls = [AppProps.ApiUrl, DeadApiUrl()];

        // Returns at all: the retry loop stops once the list is used up
        Assert.Null(new Faqs().Get_FAQ());
        Assert.Empty(AppProps.List_ApiUrls);
        Assert.DoesNotContain("127.0.0.1", AppProps.ApiUrl);
    }

    [Fact]
    public void Temporary_e_mail_gives_an_address_its_mails_the_new_ones_and_deletes_one()
    {
        using var api = new ApiTestSetup();
        var id = api.SignIn();
        var mail = new TempMail();

        var address = mail.TempMail_GetNewEMail(id);
        api.State.DeliverTempMail(address, "shop@mail.test", "Код", "Ваш код 1234");

        var all = mail.TempMail_GetMessages(address);
        Assert.Equal("Ваш код 1234", Assert.Single(all).MailTextOnly);
        Assert.Empty(mail.TempMail_GetMessages(address, Flag_New: true));
        api.State.DeliverTempMail(address, "shop@mail.test", "Ещё", "Второе письмо");
        Assert.Equal("Ещё", Assert.Single(mail.TempMail_GetMessages(address, Flag_New: true)).MailSubject);
        Assert.True(mail.TempMail_DeleteMessage(all[0].ID.ToString()));
        Assert.Equal("Ещё", Assert.Single(mail.TempMail_GetMessages(address)).MailSubject);
    }
}
