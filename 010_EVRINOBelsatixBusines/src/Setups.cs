/*
 * Reads and writes named settings as int, string or DateTime values through a Setup_oper store,
 * which holds each value as text in KeyValue. Each getter looks the key up and, if Get returns
 * null, calls Add for that key. Each setter first calls a getter to get that side effect, then
 * calls Edit, and reports success only when Edit returns the same key name. DeleteAll passes
 * straight through to the store and logs at critical level when it fails.
 */
using Microsoft.Extensions.Logging;
using System;
using EVRINO.Belsatix.Common;
using EVRINO.Belsatix.Database.Definitions;
using EVRINO.Belsatix.Database.Opers;

namespace EVRINO.Belsatix.Busines
{
    public class Setups
    {
        private readonly ILogger _log;
        private readonly Setup_oper _dl_setup;
        public Setups()
        {
            _log = AppLog.CreateLogger(GetType());
            _log.LogTrace("Constructor");
            _dl_setup = new Setup_oper();
        }

        /// <summary>
        /// Returns null when the key was missing, even after Add has run; only a row found by Get
        /// is converted from its text KeyValue by ToInt_Nullable.
        /// </summary>
        public int? GetIntVal(string KeyName)
        {
            Setup? res = _dl_setup.Get(KeyName);
            if (res == null)
            {
                res = _dl_setup.Add(KeyName);
                if (res == null)
                {
                    _log.LogError("Ошибка, запрос MarkAs_ReadAsync завершился с Value = null или Value != NotificationID");
                }
            }
            else
            {
                return Units_Core.EVRINO_Convert.ToInt_Nullable(res.KeyValue);
            }
            return null;
        }
        public bool SetIntVal(string KeyName, int? Value)
        {
            // Called only so that a missing key is added; the returned value is discarded.
            GetIntVal(KeyName);

            // Value?.ToString() sends null for a null Value, so the stored text can be cleared; 42
            // becomes "42".
            string? res = _dl_setup.Edit(KeyName, Value?.ToString());
            if (res != null)
            {
                return res == KeyName;
            }
            else
            {
                _log.LogError("Ошибка, SetIntVal завершился неуспешно");
                return false;
            }
        }
        public string? GetStrVal(string KeyName)
        {
            Setup? res = _dl_setup.Get(KeyName);
            if (res == null)
            {
                res = _dl_setup.Add(KeyName);
                if (res == null)
                {
                    _log.LogError("Ошибка, запрос GetStrVal завершился с Value = null или Value != NotificationID");
                }
            }
            // Unlike GetIntVal, this also reads the row returned by Add, and it yields null only
            // when both Get and Add returned null.
            return res?.KeyValue;
        }
        public bool SetStrVal(string KeyName, string Value)
        {
            GetStrVal(KeyName);

            string? res = _dl_setup.Edit(KeyName, Value);
            if (res != null)
            {
                return res == KeyName;
            }
            else
            {
                return false;
            }
        }

        public DateTime? GetDateTimeVal(string KeyName)
        {
            Setup? res = _dl_setup.Get(KeyName);
            if (res == null)
            {
                res = _dl_setup.Add(KeyName);
                if (res == null)
                {
                    _log.LogError("Ошибка, GetDateTimeVal завершился неуспешно");
                }
            }
            return Units_Core.EVRINO_Convert.ToDateTime_Nullable(res?.KeyValue);
        }
        public bool SetDateTimeVal(string KeyName, DateTime? Value)
        {
            // Only GetStrVal's side effect of adding a missing key is needed here, so the string
            // getter works for a DateTime key too.
            GetStrVal(KeyName);

            // The value is stored as the text of DateTime.ToString(), and GetDateTimeVal parses it
            // back through ToDateTime_Nullable.
            string? res = _dl_setup.Edit(KeyName, Value?.ToString());
            if (res != null)
            {
                return res == KeyName;
            }
            else
            {
                return false;
            }

        }
        public bool DeleteAll()
        {
            bool isSuccess = _dl_setup.DeleteAll();
            if (!isSuccess)
            {
                _log.LogCritical("Не удалось удалить все записи в таблице");
            }

            return isSuccess;

        }

    }
}
