namespace EVRINO.Belsatix.Busines.Api.v5.Models._ENums;

/// <summary>
/// Коды ответа Api и StatusMassage
/// </summary>
public enum EResult_v5
{
    /// <summary>
    /// Не заполнен
    /// </summary>
    _NotSet = 0,
    /// <summary>
    /// Успешный запрос
    /// </summary>
    OK = 200,
    /// <summary>
    /// Ошибка
    /// </summary>
    Err = -200
}
