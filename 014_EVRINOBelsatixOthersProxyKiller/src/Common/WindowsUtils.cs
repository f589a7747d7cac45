using Microsoft.Win32;

namespace EVRINO.Belsatix.Others.ProxyKiller.Common;

internal static class WindowsUtils
{
    /// <summary>
    /// Đọc một giá trị INT32 từ https://google.com/search?q=Registry
    /// </summary>
    /// <param name="path">BASE key</param>
    /// <param name="name">Tên giá trị</param>
    /// <param name="def">Mặc định trả về nếu không tìm thấy</param>
    public static int? RegReadIntValue(string path, string name, int def)
    {
        RegistryKey? key = Registry.CurrentUser.OpenSubKey(path, false);

        // Only a DWORD unboxes to int; a value of another registry type reads as the default.
        int? regValue = (key?.GetValue(name)) as int?;

        key?.Close();

        if (regValue is null)
            return def;

        return regValue;
    }

    /// <summary>
    /// Đọc một giá trị chuỗi từ https://google.com/search?q=Registry
    /// </summary>
    /// <param name="path">BASE key</param>
    /// <param name="name">Tên giá trị</param>
    /// <param name="def">Mặc định trả về nếu không tìm thấy</param>
    public static string? RegReadStringValue(string path, string name, string def)
    {
        RegistryKey? key = Registry.CurrentUser.OpenSubKey(path, false);

        string? regValue = (key?.GetValue(name)) as string;

        key?.Close();

        // An empty stored string is treated as missing and also returns the default.
        if (string.IsNullOrEmpty(regValue))
            return def;

        return regValue;
    }

    public static void RegWriteValue(string path, string name, object value)
    {
        RegistryKey? key = null;
        // Opens the key for writing, creating it if it does not exist.
        key = Registry.CurrentUser.CreateSubKey(path);

        // Any value whose text is empty deletes the name instead of storing it; a missing name is
        // ignored.
        if (string.IsNullOrEmpty(value.ToString()))
            key?.DeleteValue(name, false);
        else
            key?.SetValue(name, value);

        key?.Close();
    }
}
