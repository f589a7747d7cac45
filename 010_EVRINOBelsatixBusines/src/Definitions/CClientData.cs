/*
 * Plain data holder for a client's email and phone, with one boolean for each external account
 * kind: Google, Apple, Yandex and VK.
 */
namespace EVRINO.Belsatix.Busines.Definitions;

/// <summary>
/// Данные пользователя
/// </summary>
public class CClientData
{
    public string? Account_Email { get; set; }

    public string? Account_Phone { get; set; }

    public bool Account_Google { get; set; }

    public bool Account_Apple { get; set; }

    public bool Account_Yandex { get; set; }

    public bool Account_Vk { get; set; }
}
