using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using EVRINO.Belsatix.Busines.Definitions;
using EVRINO.Belsatix.Common;
using EVRINO.Belsatix.Database.Opers;

namespace EVRINO.Belsatix.Busines;

/// <summary>
/// Картинки, что бы показать на форме атворизации
/// </summary>
public class Talks_Images
{
    private readonly Microsoft.Extensions.Logging.ILogger _log;
    private readonly Talk_Image_oper _dl_Talk_Image;

    /// <summary>
    /// Картинки, что бы показать на форме атворизации
    /// </summary>
    public Talks_Images()
    {
        _log = AppLog.CreateLogger(GetType());
        _log.LogTrace("Constructor");
        _dl_Talk_Image = new Talk_Image_oper();
    }

    /// <summary>
    /// Get
    /// </summary>
    /// <param name="Elem"></param>
    /// <returns></returns>
    private static CTalk_Images ? Get(Database.Definitions.Talk_Image ?Elem)
    {
        // A missing row maps to null.
        if (Elem == null) return null;
        // Json_Data is stored JSON-encoded and decoded here. For example, text abc is stored with
        // surrounding quotes as "abc". ImageAdd must encode the same way.
        return new CTalk_Images()
        {
            ID = Elem.ID,
            Json_Data = Elem.Json_Data == null ? null : JsonConvert.DeserializeObject<string>(Elem.Json_Data),
        };
    }

    /// <summary>
    /// Получить
    /// </summary>
    /// <returns></returns>
    public CTalk_Images ? Get(int ID)
    {
        return Get(_dl_Talk_Image.Get(ID));
    }

    /// <summary>
    /// Добавить в таблицу
    /// </summary>
    /// <param name="Image"></param>
    /// <returns></returns>
    public bool ImageAdd(CTalk_Images Image)
    {
        var A = JsonConvert.SerializeObject(Image.Json_Data);
        // Success means Add reported a positive count. Zero or less returns false.
        return _dl_Talk_Image.Add(Image.ID, A) > 0;
    }

    /// <summary>
    /// Удалить все записи в таблице
    /// </summary>
    /// <returns></returns>
    public bool DeleteAll()
    {
        var F = _dl_Talk_Image.DeleteAll();
        if (!F)
        {
            // The failure is logged as critical, but it is only returned, not thrown.
            _log.LogCritical("Не удалось удалить все записи в таблице");
        }
        return F;
    }
}
