namespace EVRINO.BelsaTix.Infos.Diagnostics.Datas
{
    /// <summary>
    /// Extensions eligible for the duplicate search. Entries include the leading dot and are
    /// lower-case, so callers compare them against the lower-cased Path.GetExtension result.
    /// </summary>
    internal static class Datas_Files_Dublicates
    {
        /// <summary>
        /// A new list is built on every get, so changes a caller makes do not persist.
        /// </summary>
        public static List<string> Extensions_Dublicates
        {
            get
            {
                List<string> result = new List<string>();
                // Изображения
                result.AddRange(new string[] { ".png" });
                result.AddRange(new string[] {
            ".mp3", // Стандарт сжатия звука
            ".wav", // Waveform Audio PCM
            ".aac", // Advanced Audio Coding
            ".flac", // Free Lossless Audio Codec
            ".alac", // Apple Lossless Audio Codec
            ".dsd", // Direct Stream Digital
            ".ogg", // Vorbis
            ".mqa", // Master Quality Authenticated
            ".aiff", // Audio Interchange File Format
            ".wma", // Windows Media Audio
        });
                // The audio block repeats the one above, so each audio extension appears twice.
                // Use Distinct or a set when exact counts matter.
                result.AddRange(new string[] {
            ".mp3", // Стандарт сжатия звука
            ".wav", // Waveform Audio PCM
            ".aac", // Advanced Audio Coding
            ".flac", // Free Lossless Audio Codec
            ".alac", // Apple Lossless Audio Codec
            ".dsd", // Direct Stream Digital
            ".ogg", // Vorbis
            ".mqa", // Master Quality Authenticated
            ".aiff", // Audio Interchange File Format
            ".wma", // Windows Media Audio
        });
                // MS OFFICE
                // документ Microsoft Word
                result.AddRange(new string[] { ".doc", ".docx", ".rtf" });
                // Microsoft Excel
                result.AddRange(new string[] { ".xls", ".xlsx", ".csv" });
                // Microsoft Power Point
                result.AddRange(new string[] { ".ppt", ".pptx" });
                // Adobe PDF
                result.AddRange(new string[] { ".pdf" });
                // Архив
                result.AddRange(new string[] { ".zip", ".rar", ".7z" });
                // Запускаемый файл
                result.AddRange(new string[] { ".exe", ".bat", ".msi" });
                // Видеофайлы
                result.AddRange(new string[] {
            ".mpeg", // MPEG
            ".avi", // Audio Video Interleave format
            ".mkv", // Matroska Video
            ".mp4", ".ami", ".3gp", // мобильный зарегистрированный формат расширения MPEG-4
            ".asf", // Advanced Systems Format
            ".flv", // Flash Video
            ".mov", // QuickTime
            ".mts", // Avchd (Advanced Video Codec High Definition)
            ".swf", // Adobe Flash
            ".vob", // Video Object
            ".wmv", // Windows Media Video
            ".webm", // Webm
        });
                result.AddRange(new string[] {
            ".tif", // Tag Image File Format (Формат файла с тегами изображений)
            ".tiff", // Tag Image File Format (Формат файла с тегами изображений)
        });
                result.AddRange(new string[] {
            ".svg",
            ".webp"
        });
                result.AddRange(new string[] {
            ".jpg", // Joint Photographic Experts Group (грамматически неверно - jpegs)
            ".jpeg", // Joint Photographic Experts Group (грамматически неверно - jpegs)
            ".jpe", // альтернативное решение расширения файла для Joint Photographic Experts Group
        });
                result.AddRange(new string[] {
            ".gif", // Graphic Interchange Format (Формат обмена графическими изображениями)
        });
                result.AddRange(new string[] {
            ".psd", // PhotoShop Document
            ".pdd", // Pagemaker 6.0 Document
            ".psdt", // PhotoShop Template
            ".psb" // PhotoShop Big
        });
                result.AddRange(new string[] {
            ".bmp", // Bitmap Image (в большинстве случаев используется Microsoft Windows)
            ".rle", // Bitmap Image (в большинстве случаев используется Microsoft Windows)
            ".dib" // Bitmap Image (в большинстве случаев используется Microsoft Windows)
        });
                result.AddRange(new string[] {
            ".dcm", // Digital Imaging and Communications in Medicine
            ".dc3", ".dic" // альтернативное решение расширения файла для Digital Imaging and Communications in Medicine
        });
                result.AddRange(new string[] {
            ".eps" // Encapsulated Post Script
        });
                result.AddRange(new string[] {
            ".iff", // Имеет отношение к формату Interchange Format
            ".tdi" // альтернативное решение расширения файла для Interchange Format
        });
                result.AddRange(new string[] {
            ".jpf",
            ".jpx",
            ".jp2",
            ".j2c", ".j2k", ".jpc"
        });
                result.AddRange(new string[] {
            ".jps"
        });
                result.AddRange(new string[] {
            ".pcx"
        });
                result.AddRange(new string[] {
            ".raw"
        });
                result.AddRange(new string[] {
            ".pxr"
        });
                result.AddRange(new string[] {
            ".pbm", // Image Format (для "чёрно-белых" изображений)
            ".pgm", // Image Format (для "чёрно-белых" изображений)
            ".ppm",
            ".pnm",
            ".pfm",
            ".pam"
        });
                result.AddRange(new string[] {
            ".sct"
        });
                // Disk images and backups are included. Such files are often large, so hashing
                // them can be slow.
                result.AddRange(new string[] {
            ".iso",
            ".bak",
            ".md0", ".md1", ".md2", ".mdf", ".mds",
            ".ncd",
            ".tib"
        });
                result.AddRange(new string[] {
            ".tga",
            ".vda",
            ".icb",
            ".vst"
        });

                return result;
            }
        }
    }
}
