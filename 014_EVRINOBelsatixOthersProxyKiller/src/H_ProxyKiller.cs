using System;
using System.Runtime.InteropServices;
using EVRINO.Belsatix.Others.ProxyKiller.Common;

namespace EVRINO.Belsatix.Others.ProxyKiller;

public static class H_ProxyKiller
{
    /// <summary>
    /// WinINet option codes passed to InternetSetOption with no buffer.
    /// </summary>
    private const int INTERNET_OPTION_SETTINGS_CHANGED = 39;
    private const int INTERNET_OPTION_REFRESH = 37;
    private static bool settingsReturn, refreshReturn;
    private const string _regPath = @"Software\Microsoft\Windows\CurrentVersion\Internet Settings";

    [DllImport("wininet.dll", EntryPoint = "InternetSetOption")]
    private static extern bool InternetSetOption(IntPtr hInternet, int dwOption, IntPtr lpBuffer, int dwBufferLength);

    /// <summary>
    /// EVENT xảy ra khi KẾT QUẢ thay đổi trên HỆ THỐNG
    /// </summary>
    public static event EventHandler? OnProxyKilled;

    /// <summary>
    /// Kiểm tra xem hệ thống có đang sử dụng PROXY hay không
    /// </summary>
    /// <returns>Trả về TRUE nếu hệ thống đang sử dụng PROXY</returns>
    public static bool CheckSysProxy()
    {
        // A missing value or key falls back to 0, which counts as off.
        return WindowsUtils.RegReadIntValue(_regPath, "ProxyEnable", 0) == 1;
    }

    /// <summary>
    /// Xoá bỏ PROXY Hệ thống nếu đang được xài
    /// </summary>
    public static bool KillSysProxy()
    {
        try
        {
            // Storing 0 writes the DWORD; the value is not deleted because 0.ToString() is
            // non-empty.
            WindowsUtils.RegWriteValue(_regPath, "ProxyEnable", 0);
            // The registry write alone is not seen by running programs; settings-changed then
            // refresh makes them reload it.
            settingsReturn = InternetSetOption(IntPtr.Zero, INTERNET_OPTION_SETTINGS_CHANGED, IntPtr.Zero, 0);
            refreshReturn = InternetSetOption(IntPtr.Zero, INTERNET_OPTION_REFRESH, IntPtr.Zero, 0);

            //INVOKE
            OnProxyKilled?.Invoke(typeof(H_ProxyKiller), new());
        }
        catch
        {
            // The handler's exception also lands here, so a throwing subscriber makes this return
            // false even though the proxy is already off.
            return false;
        }
        return true;
    }
}
