/*
 * Shows a Windows Forms save dialog and writes a string to the path the user picks, either decoded
 * from Base64 as raw bytes or as text. Two SaveFileWithDialog overloads do the actual work: one
 * takes a filter and a Base64 flag, the other takes a filter and a text encoding. The remaining
 * entry points choose a filter from the file extension, guess whether the data is Base64, or fix
 * the encoding, and then delegate to one of those two. Argument checks throw before any dialog
 * opens. A cancelled dialog returns false, and so does a decode or write failure, which is also
 * shown in a message box.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using MessageBox = System.Windows.Forms.MessageBox;

namespace EVRINO.Belsatix.App.Main.Helpers
{
    public static class H_FileSaver
    {
        /// <summary>
        /// Открывает диалоговое окно сохранения файла и сохраняет данные
        /// </summary>
        /// <param name="fileName">Имя файла по умолчанию</param>
        /// <param name="fileData">Данные для сохранения</param>
        /// <param name="filter">Фильтр файлов (по умолчанию все файлы)</param>
        /// <param name="isBase64">Данные в формате Base64</param>
        /// <returns>True если файл сохранен успешно, False в противном случае</returns>
        public static bool SaveFileWithDialog(string fileName, string fileData, string filter = "Все файлы|*.*", bool isBase64 = false)
        {
            // Only the name is checked for emptiness. An empty fileData is accepted and produces
            // an empty file: zero bytes in Base64 mode, or text with just the encoding's preamble.
            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentException("Имя файла не может быть пустым", nameof(fileName));
        
            if (fileData == null)
                throw new ArgumentNullException(nameof(fileData), "Данные файла не могут быть null");
        
            using (var saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.FileName = fileName;
                saveFileDialog.Filter = filter;
                // FilterIndex is 1-based, so the first description/pattern pair in the filter is
                // preselected. The filters built by GetFilterByExtension put the specific type
                // first and "all files" second.
                saveFileDialog.FilterIndex = 1;
                saveFileDialog.RestoreDirectory = true;
                // The user confirms before an existing file is replaced, so no write happens
                // unless that prompt is accepted.
                saveFileDialog.OverwritePrompt = true;
            
                // Cancel or closing the dialog skips the try block and falls through to the false
                // at the end, leaving the disk untouched.
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        // The Base64 branch decodes the whole string before writing, so malformed
                        // input raises FormatException before any file is created. The text branch
                        // writes with Encoding.UTF8, which puts a UTF-8 byte order mark at the
                        // start of the file.
                        if (isBase64)
                        {
                            // Декодируем Base64 и сохраняем как бинарный файл
                            byte[] fileBytes = Convert.FromBase64String(fileData);
                            File.WriteAllBytes(saveFileDialog.FileName, fileBytes);
                        }
                        else
                        {
                            // Сохраняем как текстовый файл
                            File.WriteAllText(saveFileDialog.FileName, fileData, Encoding.UTF8);
                        }
                    
                        return true;
                    }
                    catch (FormatException ex)
                    {
                        // This handler comes before the general one because C# requires the more
                        // specific exception to be caught first.
                        MessageBox.Show($"Ошибка формата Base64: {ex.Message}", "Ошибка", 
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    catch (Exception ex)
                    {
                        // Catches the remaining failures from the write, such as access or path
                        // errors, and turns them into a message plus false.
                        MessageBox.Show($"Ошибка при сохранении файла: {ex.Message}", "Ошибка", 
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
            
                return false;
            }
        }

        /// <summary>
        /// Специальная перегрузка для сохранения Base64 данных
        /// </summary>
        /// <param name="fileName">Имя файла</param>
        /// <param name="base64Data">Данные в формате Base64</param>
        /// <param name="filter">Фильтр файлов</param>
        /// <returns>True если файл сохранен успешно</returns>
        public static bool SaveFileFromBase64(string fileName, string base64Data, string filter = "Все файлы|*.*")
        {
            // Same as calling the first overload with isBase64 set to true.
            return SaveFileWithDialog(fileName, base64Data, filter, true);
        }

        // Дополнительная перегрузка для сохранения текстовых файлов с указанием кодировки
        public static bool SaveFileWithDialog(string fileName, string fileData, Encoding encoding, bool isBase64 = false)
        {
            // The encoding is required even on the Base64 path, where it is then not used.
            if (encoding == null)
                throw new ArgumentNullException(nameof(encoding));
        
            // In Base64 mode the encoding is irrelevant. The call goes to the first overload with
            // the all-files filter.
            if (isBase64)
            {
                // Для Base64 кодировка не имеет значения, используем существующий метод
                return SaveFileWithDialog(fileName, fileData, "Все файлы|*.*", true);
            }
        
            // The string filter argument selects the overload that takes a filter and an encoding.
            return SaveFileWithDialog(fileName, fileData, "Все файлы|*.*", encoding);
        }
    
        // Полная перегрузка с кодировкой и фильтром
        public static bool SaveFileWithDialog(string fileName, string fileData, string filter, Encoding encoding)
        {
            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentException("Имя файла не может быть пустым", nameof(fileName));
        
            if (fileData == null)
                throw new ArgumentNullException(nameof(fileData));
        
            if (encoding == null)
                throw new ArgumentNullException(nameof(encoding));
        
            using (var saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.FileName = fileName;
                // A null filter falls back to all files here.
                saveFileDialog.Filter = filter ?? "Все файлы|*.*";
                saveFileDialog.FilterIndex = 1;
                saveFileDialog.RestoreDirectory = true;
                saveFileDialog.OverwritePrompt = true;
            
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        // The given encoding determines the bytes written and any preamble.
                        File.WriteAllText(saveFileDialog.FileName, fileData, encoding);
                        return true;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show($"Ошибка при сохранении файла: {ex.Message}", "Ошибка", 
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
            
                return false;
            }
        }
        /// <summary>
        /// The filter comes from the extension: "report.CSV" gives ".csv", so "CSV файлы" is
        /// preselected with all files as the second choice.
        /// </summary>
        public static bool SaveFileWithAutoFilter(string fileName, string fileData, bool isBase64 = false)
        {
            // Определяем фильтр на основе расширения файла
            string filter = GetFilterByExtension(fileName);
        
            return SaveFileWithDialog(fileName, fileData, filter, isBase64);
        }

        // Метод с автоопределением типа данных
        public static bool SaveFileAutoDetect(string fileName, string fileData, string filter = "Все файлы|*.*")
        {
            // Пытаемся определить, является ли строка Base64
            bool isBase64 = IsBase64String(fileData);
        
            // Detection is by form only. Plain text such as "test" has length 4 and decodes, so it
            // would be saved as 3 raw bytes instead of as text.
            return SaveFileWithDialog(fileName, fileData, filter, isBase64);
        }

        // Вспомогательные методы
        private static bool IsBase64String(string str)
        {
            // An empty string or a length not divisible by 4 is treated as text without trying to
            // decode it.
            if (string.IsNullOrEmpty(str) || str.Length % 4 != 0)
                return false;
        
            try
            {
                Convert.FromBase64String(str);
                return true;
            }
            catch
            {
                return false;
            }
        }
    
        private static string GetFilterByExtension(string fileName)
        {
            // Path.GetExtension keeps the leading dot. Lowercasing lets ".JPG" match ".jpg". A
            // name without an extension gives "" and reaches the default case.
            string extension = Path.GetExtension(fileName).ToLowerInvariant();
        
            return extension switch
            {
                ".txt" => "Текстовые файлы (*.txt)|*.txt|Все файлы|*.*",
                ".csv" => "CSV файлы (*.csv)|*.csv|Все файлы|*.*",
                ".json" => "JSON файлы (*.json)|*.json|Все файлы|*.*",
                ".xml" => "XML файлы (*.xml)|*.xml|Все файлы|*.*",
                ".html" or ".htm" => "HTML файлы (*.html;*.htm)|*.html;*.htm|Все файлы|*.*",
                ".pdf" => "PDF файлы (*.pdf)|*.pdf|Все файлы|*.*",
                ".doc" or ".docx" => "Документы Word (*.doc;*.docx)|*.doc;*.docx|Все файлы|*.*",
                ".xls" or ".xlsx" => "Таблицы Excel (*.xls;*.xlsx)|*.xls;*.xlsx|Все файлы|*.*",
                ".jpg" or ".jpeg" => "JPEG изображения (*.jpg;*.jpeg)|*.jpg;*.jpeg|Все файлы|*.*",
                ".png" => "PNG изображения (*.png)|*.png|Все файлы|*.*",
                ".gif" => "GIF изображения (*.gif)|*.gif|Все файлы|*.*",
                ".zip" => "ZIP архивы (*.zip)|*.zip|Все файлы|*.*",
                ".rar" => "RAR архивы (*.rar)|*.rar|Все файлы|*.*",
                ".exe" => "Исполняемые файлы (*.exe)|*.exe|Все файлы|*.*",
                ".dll" => "Библиотеки (*.dll)|*.dll|Все файлы|*.*",
                _ => "Все файлы|*.*"
            };
        }
    }
}
