using System.Collections.Generic;

namespace EVRINO.Belsatix.Busines.Definitions;

/// <summary>
/// Список вопросов
/// </summary>
public class CFaq_List
{
    public List<CFaq>? List_Data { get; set; }
}

/// <summary>
/// Информация о вопросе и ответе
/// </summary>
public class CFaq
{
    /// <summary>
    /// ID is nullable here. Each text has separate Ru and En fields, and either may be null.
    /// </summary>
    public int? ID { get; set; }
    //ID
    public string? Name_Ru { get; set; }
    // Название
    public string? Name_En { get; set; }
    // Название EN
    public string? Content_Ru { get; set; }
    // Содержимое
    public string? Content_En { get; set; }
    // Содержимое
}
