using System;

namespace EVRINO.Belsatix.Busines.Definitions;

/// <summary>
/// Устройства клиента
/// </summary>
public class CDevice
{
    /// <summary>
    /// ID
    /// </summary>
    public int ID { get; set; }

    /// <summary>
    /// ID типа устройства
    /// </summary>
    public int Client_Device_TypeID { get; set; }

    /// <summary>
    /// Тип устройства
    /// </summary>
    public string? Client_Device_Type { get; set; }

    /// <summary>
    /// Идентификатор устройства
    /// </summary>
    public string? DeviceID { get; set; }

    /// <summary>
    /// Имя устройства
    /// </summary>
    public string? Name { get; set; }

    /// <summary>
    /// Дата последнего события с устройством
    /// </summary>
    public DateTime Date_LastEvent { get; set; }

    /// <summary>
    /// Версия программы
    /// </summary>
    public string? Version { get; set; }
}
