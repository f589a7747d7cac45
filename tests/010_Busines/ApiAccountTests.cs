using EVRINO.Belsatix.Busines;
using EVRINO.Belsatix.Busines.Api.v5;
using EVRINO.Belsatix.Busines.Api.v5.Models.Talks;
using EVRINO.Belsatix.Busines.Common;
using EVRINO.Belsatix.Busines.Definitions.Enums;

namespace EVRINO.Belsatix.Tests.Busines;

/// <summary>Devices, subscriptions, notifications, FAQ, support chat and the update check through 010</summary>
[Collection("AppConfig.ConnectionString")]
public class ApiAccountTests
{
    [Fact]
    public void Status_poll_registers_the_device_which_the_list_shows_until_it_is_removed()
    {
        using var api = new ApiTestSetup();
        var id = api.SignIn();
        var status_api = new Api_Devices_v5();

        var status = status_api.CheckStatus("device-1", "PC-1", "3.26.9.9").Value!;
        var list = status_api.GetActiveDevicesList();
        var devices = new Devices();
        Assert.True(devices.RefreshData(list.Value!));

        var device = Assert.Single(devices.GetList());
        Assert.Equal((status.DeviceID_ID, "device-1", "PC-1", "Windows"), (device.ID, device.DeviceID, device.Name, device.Client_Device_Type));
        Assert.NotNull(status.DateLast_Servers_Update);
        Assert.Equal(status_api.GetLastUpdateDate().Value, api.State.Client(id)!.DateLast_Devices);

        Assert.True(devices.RemoveDevice(device.ID, "device-1"));
        Assert.Empty(devices.GetList());
        Assert.Empty(status_api.GetActiveDevicesList().Value!);
        // The removed device's next poll has no value: the program signs it out
        var again = status_api.CheckStatus("device-1", "PC-1", "3.26.9.9");
        Assert.True(again.IsSuccess);
        Assert.Null(again.Value);
    }

    [Fact]
    public void A_paid_subscription_shows_in_the_list_and_in_the_device_status()
    {
        using var api = new ApiTestSetup();
        var id = api.SignIn();
        api.State.AddSubscription(id, flagVpn: true, flagAi: false, days: 30);

        var sub = Assert.Single(new SubscribeClients().GetList()!);
        Assert.Equal((ESubscribeClient_Status.Active, true, false), (sub.Subscribe_Client_StatusID, sub.Flag_Vpn, sub.Flag_Ai));
        var status = new Api_Devices_v5().CheckStatus("device-1", "PC-1", "1").Value!;
        Assert.True(status.Flag_Vpn);
        Assert.NotNull(status.DateLast_Subscriptions);
    }

    [Fact]
    public void Notifications_come_newest_first_and_are_marked_read_by_their_id_and_a_wrong_id_is_refused()
    {
        using var api = new ApiTestSetup();
        var id = api.SignIn();
        var first = api.State.AddNotification(id, "Первое", "Текст 1");
        Thread.Sleep(5);
        api.State.AddNotification(id, "Второе", "Текст 2");
        var notifications = new Notifications();

        Assert.Equal(["Второе", "Первое"], notifications.GetList()!.Select(p => p.Name_RU));
        Assert.True(notifications.MarkAs_Read(first.ID));
        Assert.False(notifications.MarkAs_Read(first.ID + 100));
        // A refusal, not a failed request: the client stays on its API address
        Assert.Equal(api.Host.ApiUrl, AppProps.ApiUrl);
        Assert.Equal([false, true], notifications.GetList()!.Select(p => p.Flag_Read));
    }

    [Fact]
    public void FAQ_list_comes_from_the_server()
    {
        using var api = new ApiTestSetup();
        api.SignIn();

        var faq = new Faqs().Get_FAQ()!;

        Assert.Equal(api.State.Data.Faq.Select(p => p.Name_Ru), faq.Select(p => p.Name_Ru));
    }

    [Fact]
    public void Support_chat_keeps_messages_and_attachments_and_shows_the_staffs_answer()
    {
        using var api = new ApiTestSetup();
        var id = api.SignIn();
        var talks = new Talks();
        var file = new Model_Talks_Attachment_v5 { FileName = "log.txt", FileData = Convert.ToBase64String("строка журнала"u8.ToArray()) };

        Assert.True(talks.AddMessage("Не подключается VPN"));
        Assert.True(talks.AddMessage_WithAttach("Журнал во вложении", [file]));
        api.State.AddSupportAnswer(id, "Спасибо, смотрим");

        var list = talks.GetList()!;
        Assert.Equal(["Не подключается VPN", "Журнал во вложении", "Спасибо, смотрим"], list.Select(p => p.Message));
        Assert.Equal([false, false, true], list.Select(p => p.UserID.HasValue));
        var attachment = talks.GetAttachment(Assert.Single(list[1].List_Attachments).ID)!;
        Assert.Equal(("log.txt", file.FileData), (attachment.FileName, attachment.FileData));
    }

    [Fact]
    public void Update_check_reports_the_latest_version()
    {
        using var api = new ApiTestSetup();
        api.SignIn();
        api.Host.Settings.LastVersionCode = 3261000;

        Assert.Equal(3261000, new UpdateApp().Update_LastVersion_Get(3260909)!.VersionCode);
    }
}
