using System;
using System.Collections.Generic;
using EVRINO.Belsatix.Others.ProxyKiller.Common;

namespace EVRINO.Belsatix.Others.ProxyKiller;

public static class H_ExclusionConfig
{
    private const string _regPath = @"Software\Microsoft\Windows\CurrentVersion\Internet Settings";

    /// <summary>
    /// Lấy danh sách NGOẠI TRỪ
    /// </summary>
    public static IEnumerable<string>? GetProxyExceptions()
    {
        // An absent or empty value reads back as the empty default, so this yields one empty entry
        // rather than null or an empty sequence.
        return WindowsUtils.RegReadStringValue(_regPath, "ProxyOverride", string.Empty)?.Split(';');
    }

    /// <summary>
    /// Đặt tất cả các Địa chỉ IP/Hostname được truyền vào trở thành NGOẠI TRỪ
    /// </summary>
    public static bool SetProxyExceptions(IEnumerable<string> IPs_Exclude)
    {
        // Entries are joined exactly as given; an empty sequence writes an empty string, which
        // deletes the value.
        return SetProxyExceptions(string.Join(";", IPs_Exclude));
    }

    /// <summary>
    /// Thiết lập DANH SÁCH NGOẠI TRỪ mới
    /// </summary>
    /// <param name="proxyExeptionsString">Danh sách địa chỉ, xài DẤU CHẤM PHẨY, sau đó KHÔNG ĐƯỢC có khoảng trắng, nếu có sẽ bị lỗi!!!</param>
    public static bool SetProxyExceptions(string proxyExeptionsString)
    {
        try
        {
            // An empty string deletes ProxyOverride instead of storing an empty value.
            WindowsUtils.RegWriteValue(_regPath, "ProxyOverride", proxyExeptionsString);
            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Thêm vào DANH SÁCH NGOẠI TRỪ chuỗi 'proxyExeptionsString'
    /// </summary>
    /// <param name="proxyExeptionsString">Danh sách địa chỉ cần NGOẠI TRỪ mới, xài DẤU CHẤM PHẨY, sau đó KHÔNG ĐƯỢC có khoảng trắng, nếu có sẽ bị lỗi!!!</param>
    public static bool AppendProxyExceptions(string proxyExeptionsString)
    {
        try
        {
            // Existing entries are kept as stored; duplicates are not filtered, so appending the
            // same host twice stores it twice.
            var regEx_Value = WindowsUtils.RegReadStringValue(_regPath, "ProxyOverride", string.Empty);

            // The separator is added only when something is already stored, so appending "a" to
            // "x" gives "x;a", not ";a".
            if (string.IsNullOrEmpty(regEx_Value))
                regEx_Value = proxyExeptionsString;
            else
                regEx_Value = regEx_Value + ";" + proxyExeptionsString;

            WindowsUtils.RegWriteValue(_regPath, "ProxyOverride", regEx_Value);
            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Thêm vào DANH SÁCH NGOẠI TRỪ danh sách các địa chỉ IP được truyền vào
    /// </summary>
    /// <param name="IPs_Exclude">Danh sách IP/Hosts muốn NGOẠI TRỪ</param>
    public static bool AppendProxyExlusions(IEnumerable<string> IPs_Exclude)
    {
        // With an empty sequence this appends an empty string, so a stored list gets a trailing
        // ";".
        return AppendProxyExceptions(string.Join(";", IPs_Exclude));
    }

    /// <summary>
    /// Thêm vào DANH SÁCH NGOẠI TRỪ danh sách các PROXY được truyền vào
    /// CHÚ Ý: danh sách truyền vào là CÁC PROXY CẦN NGOẠI TRỪ
    /// </summary>
    /// <param name="Proxies_Exclude">Danh sách các PROXY cần NGOẠI TRỪ</param>
    public static bool AppendProxyExlusions_Proxy(IEnumerable<string> Proxies_Exclude)
    {
        var sb = new System.Text.StringBuilder();
        foreach (string? p_it in Proxies_Exclude)
        {
            // A string that is not an absolute URI throws here, outside any try, so the caller
            // gets the exception instead of false.
            var uri = new Uri(p_it);
            sb.Append((uri.Host + ";"));
        }
        return AppendProxyExceptions(sb.ToString());
    }

    /// <summary>
    /// Xoá toán bộ các danh sách NGOẠI TRỪ được ghi lại
    /// </summary>
    public static bool ClearProxyExceptions()
    {
        try
        {
            // Writing an empty string removes the value entirely.
            WindowsUtils.RegWriteValue(_regPath, "ProxyOverride", string.Empty);
            return true;
        }
        catch
        {
            return false;
        }
    }
}
