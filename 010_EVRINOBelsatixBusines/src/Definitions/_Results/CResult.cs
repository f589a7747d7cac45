/*
 * Generic result wrappers that pair a success flag with an optional value, or with a key and a
 * value.
 */
namespace EVRINO.Belsatix.Busines.Definitions._Results
{
    public class CResult<Value_Type>
    {
        public Value_Type? Value { get; set; }
        public bool IsSuccess { get; set; } = false;

        /// <summary>
        /// The constructor takes the success flag and overrides the false initializer; Value is
        /// left at its default until set.
        /// </summary>
        public CResult(bool IsSuccess)
        {
            this.IsSuccess = IsSuccess;
        }
    }

    public class CResult_KeyVal<Key_Type, Value_Type>
    {
        public Key_Type? Key { get; set; }
        public Value_Type? Value { get; set; }
        public bool IsSuccess { get; set; } = false;

        public CResult_KeyVal(bool IsSuccess)
        {
            this.IsSuccess = IsSuccess;
        }
    }
}
