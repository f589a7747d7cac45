namespace DnsManager;

// err
public class Errors
{
    // Ошибка при поиске папки: Необходимая папка отсутствует или не была найдена.
    public const int Err101 = -101;
    /// <summary>
    /// The message is written to the log together with the constant name, e.g. "Err101: ...".
    /// </summary>
    public const string Err101_Str = $"Ошибка при поиске папки: Необходимая папка отсутствует или не была найдена.";
    // Ошибка при поиске профиля пользователя: Необходимая с профилем отсутствует или не была найдена.
    public const int Err110 = -110;
    public const string Err110_Str = $"Ошибка при поиске профиля пользователя: Необходимая с профилем отсутствует или не была найдена.";
}
