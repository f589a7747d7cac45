using EVRINO.Belsatix.Busines.Common;

namespace EVRINO.Belsatix.Busines.Helpers;

/// <summary>
/// LogOut
/// </summary>
public static class H_Logout
{
    /// <summary>
    /// Выход из программы
    /// </summary>
    public static void Logout()
    {
        // Only the two client identifiers are reset. Nothing else in AppProps is touched.
        AppProps.ClientGuid = null;
        AppProps.ClientID = null;
    }
}
