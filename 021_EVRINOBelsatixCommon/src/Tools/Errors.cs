namespace EVRINO.Belsatix.Tools
{
    /// <summary>
    /// Error codes and messages of the database operations; the codes are below zero, since
    /// callers take a positive result as an ID.
    /// </summary>
    public static class Errors
    {
        public const int RS_ERR_200_NO_ID = -200;
        public const string RS_ERR_200_NO_ID_MSG = "Запись с указанным ID не найдена";

        public const int RS_ERR_202_ADD_RECORD_DB = -202;
        public const string RS_ERR_202_ADD_RECORD_DB_MSG = "Ошибка при добавлении записи в БД";

        public const int RS_ERR_203_EDIT_RECORD_DB = -203;
        public const string RS_ERR_203_EDIT_RECORD_DB_MSG = "Ошибка при изменении записи в БД";
    }
}
