/*
 * Fetches the VPN server list and per-server SS, Vless and Trojan connection strings from the v5
 * API as encrypted bytes. The latest bytes are cached in local settings through
 * Setups_Typed<byte[]> and decrypted with the AES key and IV from AppConfig. Each public method
 * first calls its private *_Api helper; on success the bytes are stored under a fixed settings
 * key, then decrypted. Only GetList falls back to the cached bytes when the API fails; the config
 * methods return null in that case. Decryption failures are logged and yield null.
 */
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using EVRINO.Crypto_Core;
using EVRINO.Belsatix.Busines.Api.v5;
using EVRINO.Belsatix.Busines.Definitions;
using EVRINO.Belsatix.Common;
using EVRINO.BelsaTix.Infos.Diagnostics;

namespace EVRINO.Belsatix.Busines;

/// <summary>
/// Список Vpn серверов с локальным кешированием
/// </summary>
public class VpnServers
{
    private readonly Microsoft.Extensions.Logging.ILogger _log;
    /// <summary>
    /// Typed settings store used as the local cache for encrypted byte blobs, keyed by name.
    /// </summary>
    private readonly Setups_Typed<byte[]> _bl_setupsTyped;
    private readonly Api_VpnServers_v5 bl_api_VpnServers_v5 = new Api_VpnServers_v5();

    /// <summary>
    /// Список Vpn серверов с локальным кешированием
    /// </summary>
    public VpnServers()
    {
        _log = AppLog.CreateLogger(GetType());
        _log.LogTrace("Constructor");
        _bl_setupsTyped = new Setups_Typed<byte[]>();
    }

    /// <summary>
    ///  с шифрованием AES128
    /// </summary>
    /// <returns></returns>
    private byte[] GetList_Api()
    {
        // Returns the still-encrypted payload; GetList does the decryption.
        var R = bl_api_VpnServers_v5.GetServersList_Windows_Crypto();
        if (!R.IsSuccess)
        {
            _log.LogError("Ошибка, запрос GetList_Api завершился неуспешно !res.IsSuccess");
            return null;
        }
        if (R == null)
        {
            _log.LogError("Ошибка, запрос GetList_Api завершился неуспешно res == null");
            return null;
        }
        return R.Value;
    }

    private byte[] GetList_Local()
    {
        // Returns whatever bytes the last successful GetList stored, or null if nothing has been
        // cached.
        return _bl_setupsTyped.GetVal("Servers_Crypto") ?? null;
    }

    /// <summary>
    /// Получить список серверов
    /// </summary>
    public List<CVpnServer> GetList()
    {
        var Fl = GetList_Api();
        if (Fl != null)
        {
            // A failed cache write is only logged; the freshly downloaded bytes are still
            // decrypted and returned.
            if (!_bl_setupsTyped.SetVal("Servers_Crypto", Fl))
            {
                _log.LogError("Ошибка, запрос GetList завершился неуспешно !res");
            }
        }
        else
        {
            _log.LogError("Ошибка, запрос GetList завершился неуспешно НЕ удалось получить данные с апи");
            // Offline fallback: the previously cached list is used, which may be older than the
            // list currently on the server.
            Fl = GetList_Local();
        }
        // Both missing and zero-length data end here, so an empty cache entry is treated the same
        // as no data.
        if (Fl == null || Fl.Length==0)
        {
            _log.LogError("Ошибка, запрос GetList завершился неуспешно source == null || source.Length == 0");
            return null;
        }
        var EVRINO = new EVRINO_AES256(AppConfig.VpnAes_Key, AppConfig.VpnAes_IV);
        // On failure, decryption returns null and fills Err; the error text is logged and the
        // caller gets null.
        var Json = EVRINO.DecryptStringFromBytes_Aes(Fl, out string Err);
        if(Json==null)
        {
            _log.LogError("{}", Err);
            return null;
        }
        // Deserializes the decrypted JSON into the server list; a JSON value of null would also
        // yield null here.
        return JsonConvert.DeserializeObject<List<CVpnServer>>(Json);
    }

    //*****************************************************************************

    private byte[] GetConfig_SS_Api(int VpnServerID)
    {
        // Fetches the encrypted SS string for one server ID; GetConfig_SS decrypts the bytes.
        var R = bl_api_VpnServers_v5.GetSSoString_Secure(VpnServerID);
        if (!R.IsSuccess)
        {
            _log.LogError("Ошибка, запрос GetConfig_SS_Api завершился неуспешно !res.IsSuccess");
            return null;
        }
        if (R == null)
        {
            _log.LogError("Ошибка, запрос GetConfig_SS_Api завершился неуспешно source == null || source.Length == 0");
            return null;
        }
        return R.Value;
    }

    private byte[] GetConfig_SS_Local(int VpnServerID)
    {
        // Reads the single shared SS cache entry; VpnServerID plays no part in choosing the entry.
        return _bl_setupsTyped.GetVal("Servers_SS_Crypto") ?? null;
    }

    public string GetConfig_SS(int VpnServerID)
    {
        var Fl = GetConfig_SS_Api(VpnServerID);
        if (Fl != null)
        {
            // The settings key does not include VpnServerID, so each successful call overwrites
            // the bytes stored for the server requested before.
            if (!_bl_setupsTyped.SetVal("Servers_SS_Crypto", Fl))
            {
                _log.LogError("Ошибка, запрос GetConfig_SS завершился неуспешно !res");
            }
        }
        else
        {
            // No cached fallback is read here: Fl stays null and the check below returns null.
            _log.LogError("Ошибка, запрос GetConfig_SS завершился неуспешно source = null");
        }

        if (Fl == null || Fl.Length == 0)
        {
            _log.LogError("Ошибка, запрос GetConfig_SS завершился неуспешно source == null || source.Length == 0");
            return null;
        }
        var EVRINO = new EVRINO_AES256(AppConfig.VpnAes_Key, AppConfig.VpnAes_IV);
        var Str = EVRINO.DecryptStringFromBytes_Aes(Fl, out string Err);
        if (Str == null)
        {
            _log.LogError("{}", Err);
            return null;
        }
        // Returns the decrypted configuration string as it is, without parsing it.
        return Str;
    }

    //*****************************************************************************

    private byte[] GetConfig_Vless_Api(int VpnServerID)
    {
        var R = bl_api_VpnServers_v5.GetVlessString_Secure(VpnServerID);
        if (!R.IsSuccess)
        {
            _log.LogError("Ошибка, запрос GetConfig_Vless_Api завершился неуспешно !res.IsSuccess");
            return null;
        }
        if (R == null)
        {
            _log.LogError("Ошибка, запрос GetConfig_Vless_Api завершился неуспешно res == null");
            return null;
        }
        return R.Value;
    }

    private byte[] GetConfig_Vless_Local(int VpnServerID)
    {
        return _bl_setupsTyped.GetVal("Servers_Vless_Crypto") ?? null;
    }

    public string GetConfig_Vless(int VpnServerID)
    {
        // Same flow as GetConfig_SS: download, cache under one shared key, then decrypt. A failed
        // download returns null after logging.
        var Fl = GetConfig_Vless_Api(VpnServerID);
        if (Fl != null)
        {
            if (!_bl_setupsTyped.SetVal("Servers_Vless_Crypto", Fl))
            {
                _log.LogError("Ошибка, запрос GetConfig_Vless_Api завершился неуспешно !res");
            }
        }
        if (Fl == null || Fl.Length == 0)
        {
            _log.LogError("Ошибка, запрос GetConfig_Vless_Api завершился неуспешно source == null || source.Length == 0");
            return null;
        }

        var EVRINO = new EVRINO_AES256(AppConfig.VpnAes_Key, AppConfig.VpnAes_IV);
        var Str = EVRINO.DecryptStringFromBytes_Aes(Fl, out string Err);
        if (Str == null)
        {
            _log.LogError("{}", Err);
            return null;
        }
        return Str;
    }

    //*****************************************************************************

    private byte[] GetConfig_Trojan_Api(int VpnServerID)
    {
        var R = bl_api_VpnServers_v5.GetTrojanString_Secure(VpnServerID);
        if (!R.IsSuccess)
        {
            _log.LogError("Ошибка, запрос GetConfig_Trojan_Api завершился неуспешно !res.IsSuccess");
            return null;
        }
        if (R == null)
        {
            _log.LogError("Ошибка, запрос GetConfig_Trojan_Api завершился неуспешно res == null");
            return null;
        }
        return R.Value;
    }

    private byte[] GetConfig_Trojan_Local(int VpnServerID)
    {
        return _bl_setupsTyped.GetVal("Servers_Trojan_Crypto") ?? null;
    }

    /// <summary>
    /// Получить конфигурацию Trojan для сервера
    /// </summary>
    public string GetConfig_Trojan(int VpnServerID)
    {
        // Same flow as GetConfig_Vless, using the Trojan endpoint and the Servers_Trojan_Crypto
        // key.
        var Fl = GetConfig_Trojan_Api(VpnServerID);
        if (Fl != null)
        {
            if (!_bl_setupsTyped.SetVal("Servers_Trojan_Crypto", Fl))
            {
                _log.LogError("Ошибка, запрос GetConfig_Trojan_Api завершился неуспешно !res");
            }
        }
        if (Fl == null || Fl.Length == 0)
        {
            _log.LogError("Ошибка, запрос GetConfig_Trojan_Api завершился неуспешно source == null || source.Length == 0");
            return null;
        }
        var EVRINO = new EVRINO_AES256(AppConfig.VpnAes_Key, AppConfig.VpnAes_IV);
        var Str = EVRINO.DecryptStringFromBytes_Aes(Fl, out string Err);
        if (Str == null)
        {
            _log.LogError("{}", Err);
            return null;
        }
        return Str;
    }
}
