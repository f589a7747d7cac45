namespace EVRINO.Belsatix.Busines.Definitions.Enums;

/// <summary>
/// Same names and numbers as ESubscribeClient_Status_v5, so a cast between the two keeps each
/// status.
/// </summary>
public enum ESubscribeClient_Status
{
    /// <summary>
    /// Не заполнен
    /// </summary>
    _NotSet = 0,
    /// <summary>
    /// Активна
    /// </summary>
    Active = 1,
    /// <summary>
    /// Закончилась
    /// </summary>
    Ended = 3,
    /// <summary>
    /// Переключается
    /// </summary>
    Upgrade = 5,
    /// <summary>
    /// Отменена
    /// </summary>
    Cancel = 7
}
