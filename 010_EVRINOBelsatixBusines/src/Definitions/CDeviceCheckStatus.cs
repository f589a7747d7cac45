using System;

namespace EVRINO.Belsatix.Busines.Definitions;

/// <summary>
/// Статус устройства
/// </summary>
public class CDeviceCheckStatus
{
    /// <summary>
    /// DeviceID_ID is a plain int with no null state, so zero is its unset value. The DateLast_*
    /// values are nullable, so a missing date stays null rather than defaulting to
    /// DateTime.MinValue.
    /// </summary>
    public int DeviceID_ID { get; set; }

    /// <summary>
    /// Глобальный флаг включения работы vpn клиента
    /// </summary>
    public bool Flag_Vpn { get; set; }

    /// <summary>
    /// Глобальный флаг включения работы ai-чат-бота
    /// </summary>
    public bool Flag_Ai { get; set; }

    /// <summary>
    /// Дата последнего события с таблицей 'Client_Subscription'
    /// </summary>
    public DateTime? DateLast_Subscriptions { get; set; }

    /// <summary>
    /// Дата последнего события с таблицей 'Client_Notification'
    /// </summary>
    public DateTime? DateLast_Notifications { get; set; }

    /// <summary>
    /// Дата последнего события с таблицей 'Talk'
    /// </summary>
    public DateTime? DateLast_Chat { get; set; }

    /// <summary>
    /// Дата последнего события с таблицей 'Client_Subscription_ServeData_v5'
    /// </summary>
    public DateTime? DateLast_Servers_Update { get; set; }

    /// <summary>
    /// Дата последнего события с таблицей 'Client_Notification'
    /// </summary>
    public DateTime? DateLast_DelMessage { get; set; }
}
