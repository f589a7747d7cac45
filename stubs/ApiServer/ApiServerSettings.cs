namespace ApiServer;

/// <summary>
/// Settings of the stand-in: section "ApiServer" of ApiServer.settings.json beside it, the command
/// line (--ApiServer:Port=5080) or environment (ApiServer__Port=5080); a test may change them in
/// <see cref="ApiServerProgram.Start"/>.
/// </summary>
public class ApiServerSettings
{
    /// <summary>Address to listen on (only 127.0.0.1 here)</summary>
    public string Host { get; set; } = "127.0.0.1";

    /// <summary>Port; 0 takes a free one</summary>
    public int Port { get; set; }

    /// <summary>File of the VPN servers, the FAQ and the AI models (relative: beside the stand-in)</summary>
    public string DataFile { get; set; } = "ApiServer.data.json";

    /// <summary>AES-256 key (32 characters) of the VPN server list and links; the client is given the same</summary>
    public string VpnAes_Key { get; set; } = "";

    /// <summary>AES-256 IV (16 characters)</summary>
    public string VpnAes_IV { get; set; } = "";

    /// <summary>Basic credentials of the temporary e-mail service</summary>
    public string TempMail_User { get; set; } = "";
    public string TempMail_Password { get; set; } = "";

    /// <summary>Domain of the temporary e-mail addresses handed out</summary>
    public string TempMail_Domain { get; set; } = "mail.test";

    /// <summary>Latest version of the program that the update route reports</summary>
    public int LastVersionCode { get; set; }
    public string LastVersion { get; set; } = "";
    public string LastVersion_Description { get; set; } = "";
    public string LastVersion_Description_En { get; set; } = "";

    /// <summary>Versions below this one must update (requireUpdate)</summary>
    public int MinVersionCode { get; set; }

    /// <summary>state.html reports the server as switched off</summary>
    public bool Flag_Offline { get; set; }

    /// <summary>Pattern of the stand-in's own entries in the API address list</summary>
    public string ApiRegex { get; set; } = ".*";
}
