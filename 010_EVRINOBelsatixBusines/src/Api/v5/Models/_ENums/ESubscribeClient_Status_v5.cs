namespace EVRINO.Belsatix.Busines.Api.v5.Models._ENums;

/// <summary>
/// Статусы подписки в Api_v5
/// </summary>
public enum ESubscribeClient_Status_v5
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
