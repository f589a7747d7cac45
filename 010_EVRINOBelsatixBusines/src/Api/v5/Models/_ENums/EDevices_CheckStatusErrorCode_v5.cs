namespace EVRINO.Belsatix.Busines.Api.v5.Models._ENums;

/// <summary>
/// Коды ответа CheckStatus
/// </summary>
public enum EDevices_CheckStatusErrorCode_v5
{
    /// <summary>
    /// Пустое значение
    /// </summary>
    None = 0,
    /// <summary>
    /// Подписка отсутствует
    /// </summary>
    NoSubscription = 1,
    /// <summary>
    /// Достигнут лимит по кол-ву устройств (на подписке)
    /// </summary>
    MaxDevices = 2,
}
