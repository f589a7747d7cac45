/*
 * Stores one value of any type T per setting key as JSON text, using the same Setup_oper store as
 * the plain settings. GetVal makes sure the key exists by calling Get and then Add, and
 * deserializes the stored text into T. SetVal calls GetVal for that side effect, serializes the
 * value with Newtonsoft.Json and writes it with Edit.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using EVRINO.Belsatix.Common;
using EVRINO.Belsatix.Database.Definitions;
using EVRINO.Belsatix.Database.Opers;

namespace EVRINO.Belsatix.Busines
{
    public class Setups_Typed<T>
    {
        private readonly ILogger _log;
        private readonly Setup_oper _dl_setup;
        public Setups_Typed()
        {
            _log = AppLog.CreateLogger(GetType());
            _log.LogTrace("Constructor");
            _dl_setup = new Setup_oper();
        }

        public T? GetVal(string KeyName)
        {
            Setup? res = _dl_setup.Get(KeyName);
            if (res == null)
            {
                res = _dl_setup.Add(KeyName);
                if (res == null)
                {
                    _log.LogError("Ошибка, GetVal завершился неуспешно");
                }
            }

            // Null, empty or whitespace text yields default(T), which is null for reference types,
            // so deserialization is never attempted on it.
            if (res != null && !string.IsNullOrWhiteSpace(res.KeyValue))
            {
                return JsonConvert.DeserializeObject<T>(res.KeyValue);
            }

            return default(T);
        }
        public bool SetVal(string KeyName, T Value)
        {
            GetVal(KeyName);

            // A null Value serializes to the text null, which GetVal deserializes back to default.
            string str = JsonConvert.SerializeObject(Value);
            string? res = _dl_setup.Edit(KeyName, str);
            if (res != null)
            {
                return res == KeyName;
            }
            else
            {
                return false;
            }
        }
    }
}
