using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Microsoft.Extensions.Logging;

namespace ApiServer;

/// <summary>
/// In-memory data of the stand-in: clients and their sign-in codes, devices, notifications,
/// subscriptions, support chat, AI chat, VPN logs and temporary mail. One lock guards it all.
/// The public methods without a route are for a test (or whoever runs the stand-in) to act as the
/// server's staff: read a sent code, add a subscription, a notification, a support answer, a mail.
/// </summary>
public class ApiServerState
{
    private readonly object _lock = new();
    private readonly ILogger _log;
    private int _nextId = 1;

    public ApiServerSettings Settings { get; }
    public ApiServerData Data { get; }

    /// <summary>Sign-in codes "sent" (written to the log), oldest first</summary>
    public List<SentCode> Outbox { get; } = [];
    public List<ClientRecord> Clients { get; } = [];
    public List<DeviceRecord> Devices { get; } = [];
    public List<NotificationRecord> Notifications { get; } = [];
    public List<SubscriptionRecord> Subscriptions { get; } = [];
    public List<ChatRecord> Chats { get; } = [];
    public List<AiMessageRecord> AiMessages { get; } = [];
    public List<AiFileRecord> AiFiles { get; } = [];
    public List<AiDeletedRecord> AiDeleted { get; } = [];
    /// <summary>What the Logs_* routes received</summary>
    public List<VpnLogRecord> VpnLogs { get; } = [];
    public List<TempMailRecord> TempMails { get; } = [];
    /// <summary>The API address list; starts with the stand-in's own address</summary>
    public ApiUrlList ApiList { get; } = new();

    /// <summary>When the server list was loaded (DateLast_ServersUpdate)</summary>
    public DateTime Date_ServersUpdate { get; } = DateTime.UtcNow;

    private readonly Dictionary<string, string> _codes = new(StringComparer.OrdinalIgnoreCase);

    public ApiServerState(ApiServerSettings settings, ApiServerData data, ILogger log)
    {
        Settings = settings;
        Data = data;
        _log = log;
    }

    public T Locked<T>(Func<T> f) { lock (_lock) return f(); }

    public int NewId() { lock (_lock) return _nextId++; }

    // ---------------------------------------------------------------- clients

    /// <summary>Issue a fresh code for an e-mail or phone and "send" it: write it to the log</summary>
    public string IssueCode(string address)
    {
        var code = RandomNumberGenerator.GetInt32(0, 10000).ToString("D4");
        lock (_lock)
        {
            _codes[address] = code;
            Outbox.Add(new SentCode(address, code, DateTime.UtcNow));
        }
        _log.LogInformation("Код входа {Code} отправлен на {Address}", code, address);
        return code;
    }

    /// <summary>The last code sent to the address (null if none)</summary>
    public string? LastCode(string address)
    {
        lock (_lock) return Outbox.LastOrDefault(p => string.Equals(p.Address, address, StringComparison.OrdinalIgnoreCase))?.Code;
    }

    /// <summary>Checks the code (it is used up) and finds or creates the client of the address</summary>
    public ClientRecord? LoginByCode(string address, string? code, bool isEmail)
    {
        lock (_lock)
        {
            if (string.IsNullOrWhiteSpace(code) || !_codes.TryGetValue(address, out var sent) || sent != code.Trim())
                return null;
            _codes.Remove(address);

            var client = isEmail
                ? Clients.FirstOrDefault(p => string.Equals(p.Account_Email, address, StringComparison.OrdinalIgnoreCase))
                : Clients.FirstOrDefault(p => p.Account_Phone == address);
            client ??= NewClient();
            if (isEmail) { client.Account_Email = address; client.Account_Email_Confirmed = true; }
            else { client.Account_Phone = address; client.Account_Phone_Confirmed = true; }
            client.Date_LastEvent = DateTime.UtcNow;
            return client;
        }
    }

    /// <summary>Finds the client by the provider's user id, else by the e-mail or phone sent, else creates one</summary>
    public ClientRecord LoginByProvider(string provider, string token, string? email, string? phone)
    {
        lock (_lock)
        {
            var client = Clients.FirstOrDefault(p => p.ProviderId(provider) == token)
                ?? (string.IsNullOrWhiteSpace(email) ? null : Clients.FirstOrDefault(p => string.Equals(p.Account_Email, email, StringComparison.OrdinalIgnoreCase)))
                ?? (string.IsNullOrWhiteSpace(phone) ? null : Clients.FirstOrDefault(p => p.Account_Phone == phone))
                ?? NewClient();
            client.SetProviderId(provider, token);
            if (!string.IsNullOrWhiteSpace(email)) client.Account_Email ??= email;
            if (!string.IsNullOrWhiteSpace(phone)) client.Account_Phone ??= phone;
            client.Date_LastEvent = DateTime.UtcNow;
            return client;
        }
    }

    private ClientRecord NewClient()
    {
        var client = new ClientRecord { ID = _nextId++, Guid = Guid.NewGuid().ToString(), Date_Register = DateTime.UtcNow };
        Clients.Add(client);
        return client;
    }

    /// <summary>The client of a Basic "ClientID:ClientGuid" header, or null</summary>
    public ClientRecord? Authenticate(string? header)
    {
        var pair = DecodeBasic(header);
        if (pair == null || !int.TryParse(pair.Value.User, out var id)) return null;
        lock (_lock) return Clients.FirstOrDefault(p => p.ID == id && p.Guid == pair.Value.Password);
    }

    public static (string User, string Password)? DecodeBasic(string? header)
    {
        if (header == null || !header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase)) return null;
        try
        {
            var text = Encoding.UTF8.GetString(Convert.FromBase64String(header[6..].Trim()));
            var i = text.IndexOf(':');
            return i < 0 ? null : (text[..i], text[(i + 1)..]);
        }
        catch (FormatException) { return null; }
    }

    // ---------------------------------------------------------------- staff's side (tests)

    /// <summary>Adds a paid subscription to the client (the stand-in has none otherwise)</summary>
    public SubscriptionRecord AddSubscription(int clientId, bool flagVpn, bool flagAi, int days)
    {
        lock (_lock)
        {
            var now = DateTime.UtcNow;
            var s = new SubscriptionRecord
            {
                ID = _nextId++, ClientID = clientId, Subscribe_Client_StatusID = 1, Subscribe_Client_Status = "Active",
                Subscribe_TypeID = 1, Subscribe_Type_RU = "Подписка", Subscribe_Type_EN = "Subscription", Days = days,
                Date_Start = now, Date_End = now.AddDays(days), Flag_Vpn = flagVpn, Flag_Ai = flagAi
            };
            Subscriptions.Add(s);
            Client(clientId)!.DateLast_Subscriptions = now;
            return s;
        }
    }

    public NotificationRecord AddNotification(int clientId, string name, string content)
    {
        lock (_lock)
        {
            var n = new NotificationRecord
            {
                ID = _nextId++, ClientID = clientId, Date_Act = DateTime.UtcNow, Name_RU = name, Name_EN = name,
                ShortContent_RU = content, ShortContent_EN = content, Content_RU = content, Content_EN = content
            };
            Notifications.Add(n);
            Client(clientId)!.DateLast_Notifications = n.Date_Act;
            return n;
        }
    }

    /// <summary>An answer of the support staff in the client's support chat</summary>
    public ChatRecord AddSupportAnswer(int clientId, string message)
    {
        lock (_lock) return AddChat(clientId, message, [], 1, "Поддержка");
    }

    public ChatRecord AddChat(int clientId, string? message, List<ChatAttachmentRecord> attachments, int? userId, string user)
    {
        lock (_lock)
        {
            foreach (var a in attachments) a.ID = _nextId++;
            var c = new ChatRecord
            {
                ID = _nextId++, ClientID = clientId, Date_Msg = DateTime.UtcNow, UserID = userId, User = user,
                Message = message, Attachments = attachments
            };
            Chats.Add(c);
            Client(clientId)!.DateLast_Chat = c.Date_Msg;
            return c;
        }
    }

    /// <summary>A mail arriving at a temporary address</summary>
    public TempMailRecord DeliverTempMail(string email, string from, string subject, string text)
    {
        lock (_lock)
        {
            var now = DateTimeOffset.UtcNow;
            var m = new TempMailRecord
            {
                ID = _nextId++, Email = email, EmailID = email.GetHashCode() & 0x7fffffff, TempMailID = Guid.NewGuid().ToString("N"),
                CreatedAt = now.ToString("O"), MailFrom = from, MailSubject = subject,
                MailPreview = text.Length > 50 ? text[..50] : text, MailTextOnly = text, MailText = text,
                MailHtml = "<p>" + System.Net.WebUtility.HtmlEncode(text) + "</p>", MailTimestamp = now.ToUnixTimeSeconds()
            };
            TempMails.Add(m);
            return m;
        }
    }

    public ClientRecord? Client(int id) { lock (_lock) return Clients.FirstOrDefault(p => p.ID == id); }

    // ---------------------------------------------------------------- VPN

    /// <summary>AES-256-CBC (PKCS7) of the UTF-8 text with the key and IV of the settings, as the client decrypts it</summary>
    public byte[] Encrypt(string text)
    {
        using var aes = Aes.Create();
        aes.Key = Encoding.ASCII.GetBytes(Settings.VpnAes_Key);
        aes.IV = Encoding.ASCII.GetBytes(Settings.VpnAes_IV);
        return aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV, PaddingMode.PKCS7);
    }
}

/// <summary>Content of the data file beside the stand-in</summary>
public class ApiServerData
{
    public List<VpnServerRecord> VpnServers { get; set; } = [];
    public List<FaqRecord> Faq { get; set; } = [];
    public List<AiModelRecord> AiModels { get; set; } = [];

    public static ApiServerData Load(string path) =>
        JsonSerializer.Deserialize<ApiServerData>(File.ReadAllText(path)) ?? new ApiServerData();
}

public record SentCode(string Address, string Code, DateTime Date_Send);

public class ClientRecord
{
    public int ID { get; set; }
    public string Guid { get; set; } = "";
    public string? Account_Email { get; set; }
    public bool Account_Email_Confirmed { get; set; }
    public string? Account_Phone { get; set; }
    public bool Account_Phone_Confirmed { get; set; }
    public string? Account_Google { get; set; }
    public string? Account_Apple { get; set; }
    public string? Account_Yandex { get; set; }
    public string? Account_Vk { get; set; }
    public DateTime Date_Register { get; set; }
    public DateTime? Date_LastEvent { get; set; }
    public int AiModelID { get; set; }
    public DateTime? DateLast_Subscriptions { get; set; }
    public DateTime? DateLast_Notifications { get; set; }
    public DateTime? DateLast_Chat { get; set; }
    public DateTime? DateLast_DelMessage { get; set; }
    public DateTime? DateLast_Devices { get; set; }

    public string? ProviderId(string provider) => provider switch
    {
        "Google" => Account_Google, "Apple" => Account_Apple, "Yandex" => Account_Yandex, _ => Account_Vk
    };

    public void SetProviderId(string provider, string token)
    {
        switch (provider)
        {
            case "Google": Account_Google = token; break;
            case "Apple": Account_Apple = token; break;
            case "Yandex": Account_Yandex = token; break;
            default: Account_Vk = token; break;
        }
    }
}

public class DeviceRecord
{
    public int ID { get; set; }
    public int ClientID { get; set; }
    public int Client_Device_TypeID { get; set; }
    public string Client_Device_Type { get; set; } = "";
    public string DeviceID { get; set; } = "";
    public string Name { get; set; } = "";
    public DateTime Date_LastEvent { get; set; }
    public string Version { get; set; } = "";
    public bool Flag_Deactivated { get; set; }
    public DateTime? Date_Deactivated { get; set; }
}

public class NotificationRecord
{
    public int ID { get; set; }
    public int ClientID { get; set; }
    public DateTime Date_Act { get; set; }
    public string Emoji { get; set; } = "";
    public string Name_RU { get; set; } = "";
    public string Name_EN { get; set; } = "";
    public string ShortContent_RU { get; set; } = "";
    public string ShortContent_EN { get; set; } = "";
    public string Content_RU { get; set; } = "";
    public string Content_EN { get; set; } = "";
    public string? App_Url { get; set; }
    public string? App_Text_RU { get; set; }
    public string? App_Text_EN { get; set; }
    public string? Web_Url { get; set; }
    public string? Web_Text_RU { get; set; }
    public string? Web_Text_EN { get; set; }
    public bool Flag_Read { get; set; }
}

public class SubscriptionRecord
{
    public int ID { get; set; }
    public int ClientID { get; set; }
    public int? Subscribe_Client_ParentID { get; set; }
    public int Subscribe_Client_StatusID { get; set; }
    public string Subscribe_Client_Status { get; set; } = "";
    public int Subscribe_TypeID { get; set; }
    public string Subscribe_Type_RU { get; set; } = "";
    public string Subscribe_Type_EN { get; set; } = "";
    public int? DeviceCount { get; set; }
    public int? Months { get; set; }
    public int? Days { get; set; }
    public DateTime? Date_End { get; set; }
    public bool Flag_Vpn { get; set; }
    public bool Flag_Ai { get; set; }
    public int? TrialDays { get; set; }
    public int? Subscribe_ProviderID { get; set; }
    public string? Subscribe_Provider_RU { get; set; }
    public string? Subscribe_Provider_EN { get; set; }
    public bool Flag_Subscribe_ProviderManage { get; set; }
    public string? Subscribe_ProviderManage_Url { get; set; }
    public bool Flag_Subscribe_Key { get; set; }
    public decimal? Tariff_Summ { get; set; }
    public decimal? Tariff_Summ_Old { get; set; }
    public bool Flag_Action { get; set; }
    public DateTime Date_Start { get; set; }
    public DateTime? Date_NextPay { get; set; }
    public bool Flag_Deactivated { get; set; }
    public DateTime? Date_PayAfterTrial { get; set; }

    public bool IsActive(DateTime now) => !Flag_Deactivated && Subscribe_Client_StatusID == 1 && (Date_End == null || Date_End > now);
}

public class ChatAttachmentRecord
{
    public int ID { get; set; }
    public string FileName { get; set; } = "";
    public string FileData { get; set; } = "";
    public bool Flag_IsImage { get; set; }
}

public class ChatRecord
{
    public int ID { get; set; }
    public int ClientID { get; set; }
    public DateTime Date_Msg { get; set; }
    /// <summary>Null for the client's own messages, the staff member for answers</summary>
    public int? UserID { get; set; }
    public string User { get; set; } = "";
    public DateTime? Date_Read { get; set; }
    public string? Message { get; set; }
    public List<ChatAttachmentRecord> Attachments { get; set; } = [];
}

public class AiMessageRecord
{
    public int ID { get; set; }
    public int ClientID { get; set; }
    public DateTime Date_Send { get; set; }
    public int? TopicID { get; set; }
    public string Message { get; set; } = "";
    public bool Flag_Assistant { get; set; }
    public bool Flag_IsStimulation { get; set; }
    public bool Flag_Fail { get; set; }
    public string? FileName { get; set; }
    public int? FileId { get; set; }
}

public record AiFileRecord(int ID, int ClientID, string FileName, string FileDataBase);

public record AiDeletedRecord(int ID, int ClientID, DateTime Date_Del);

public record VpnLogRecord(int ClientID, string Kind, string? VpnServerID, string? Name, DateTime Date_Log);

public class TempMailRecord
{
    public int ID { get; set; }
    public string Email { get; set; } = "";
    public int EmailID { get; set; }
    public string TempMailID { get; set; } = "";
    public string CreatedAt { get; set; } = "";
    public string? MailFrom { get; set; }
    public string? MailSubject { get; set; }
    public string? MailPreview { get; set; }
    public string? MailTextOnly { get; set; }
    public string? MailText { get; set; }
    public string? MailHtml { get; set; }
    public double MailTimestamp { get; set; }
    public int MailAttachmentsCount { get; set; }
    /// <summary>Already handed out once (the "new only" query skips it)</summary>
    public bool Flag_Fetched { get; set; }
}

public class VpnServerRecord
{
    public int ID { get; set; }
    public string? Name_Ru { get; set; }
    public string? Name_En { get; set; }
    public string? Country { get; set; }
    public string ServerIP { get; set; } = "";
    public bool Flag_Tcp { get; set; }
    public string? Config_OpenVpn { get; set; }
    /// <summary>2 Shadowsocks, 3 VLESS, 4 Trojan</summary>
    public int VpnServer_TypeID { get; set; }
    public DateTime Date_Update { get; set; }
    public int OrderNum { get; set; }
    public bool Flag_Enabled { get; set; }
    public bool Flag_Windows { get; set; }
    public bool Flag_Android { get; set; }
    public bool Flag_Ios { get; set; }
    public bool Flag_Fast { get; set; }
    /// <summary>The ss:// vless:// trojan:// link; sent only encrypted, one server at a time</summary>
    public string? Link { get; set; }
}

public class FaqRecord
{
    public int? ID { get; set; }
    public string Name_Ru { get; set; } = "";
    public string Name_En { get; set; } = "";
    public string Content_Ru { get; set; } = "";
    public string Content_En { get; set; } = "";
}

public class AiModelRecord
{
    public int AiModelID { get; set; }
    public string Company { get; set; } = "";
    public string AiModelName { get; set; } = "";
    public string Description_RU { get; set; } = "";
    public string Description_EN { get; set; } = "";
    public bool Flag_Image_Read { get; set; }
    public bool Flag_File_Read { get; set; }
    public bool Flag_Image_Create { get; set; }
}

/// <summary>The API address list as Firebases reads it</summary>
public class ApiUrlList
{
    public List<ApiUrlItem> List_Anon { get; set; } = [];
    public List<ApiUrlItem> List_Auth { get; set; } = [];
}

public record ApiUrlItem(string ApiUrl, string? ApiRegex);
