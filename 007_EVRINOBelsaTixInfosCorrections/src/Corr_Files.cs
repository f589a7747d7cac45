using Microsoft.Extensions.Logging;
using EVRINO.Belsatix.Common;

namespace EVRINO.BelsaTix.Infos.Corrections
{
    /// <summary>
    /// Deletes the files the diagnostic found (garbage, duplicates, large files).
    /// </summary>
    public static class Corr_Files
    {
        private static readonly ILogger _log = AppLog.CreateLogger(typeof(Corr_Files));

        public enum EFileDeleteState
        {
            Deleted,
            NotFound,
            Error
        }

        /// <summary>
        /// Deleted only when the file was there and is gone now; a missing file is NotFound, a
        /// locked or protected one is Error.
        /// </summary>
        public static EFileDeleteState Delete(string FilePath)
        {
            if (!File.Exists(FilePath))
            {
                _log.LogWarning("Файл для удаления не найден. ~ FilePath='{FilePath}'", FilePath);
                return EFileDeleteState.NotFound;
            }
            try
            {
                File.Delete(FilePath);
                return EFileDeleteState.Deleted;
            }
            catch (Exception ex)
            {
                _log.LogError(ex, "Не удалось удалить файл. ~ FilePath='{FilePath}'", FilePath);
                return EFileDeleteState.Error;
            }
        }
    }
}
