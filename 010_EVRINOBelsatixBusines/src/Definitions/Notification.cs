using System;
using System.Collections.Generic;

namespace EVRINO.Belsatix.Busines.Definitions;

/// <summary>
/// Уведомления
/// </summary>
public class CNotification_List
{
    public List<CNotification>? List_Data { get; set; }
}

/// <summary>
/// Информация о уведомлениях
/// </summary>
public class CNotification
{
    /// <summary>
    /// ClientID and Date_Act are non-nullable, so unset values read as zero and DateTime.MinValue.
    /// Every text and link field has separate RU and EN variants, each possibly null. Flag_Read
    /// defaults to false, so a new object counts as unread.
    /// </summary>
    public int ID { get; set; }
    //ID
    public int ClientID { get; set; }
    //ID Клиента
    public DateTime Date_Act { get; set; }
    //Дата публикации
    public string? Emoji { get; set; }
    // емоджи
    public string? Name_RU { get; set; }
    // Название
    public string? Name_EN { get; set; }
    // Название EN
    public string? ShortContent_RU { get; set; }
    // Короткое содержимое
    public string? ShortContent_EN { get; set; }
    // Короткое содержимое
    public string? Content_RU { get; set; }
    // Содержимое
    public string? Content_EN { get; set; }
    // Содержимое
    public string? App_Url { get; set; }
    // Ссылка в программе
    public string? App_Text_RU { get; set; }
    // Название ссылки в программе
    public string? App_Text_EN { get; set; }
    // Название ссылки в программе
    public string? Web_Url { get; set; }
    // Ссылка на страницу в вебе
    public string? Web_Text_RU { get; set; }
    // Название ссылки на страницу в вебе
    public string? Web_Text_EN { get; set; }
    // Название ссылки на страницу в вебе
    public bool Flag_Read { get; set; }
    //Уведомление прочитано
}
