/*
 * Gathers candidate temporary directories from Path.GetTempPath and the TMP and TEMP environment
 * variables, dropping any that are null or blank.
 */
namespace EVRINO.BelsaTix.Infos.Diagnostics.Datas
{
    internal static class Datas_Files_Garbage
    {
        // временные директории
        public static List<string> Temp_Directories
        {
            get
            {
                List<string> result = new List<string>();
                string dir = System.IO.Path.GetTempPath();
                if (!string.IsNullOrWhiteSpace(dir))
                {
                    result.Add(dir);
                }
                // Nothing is de-duplicated, so one folder can appear up to three times, and
                // GetTempPath ends with a separator while the variables may not.
                dir = Environment.GetEnvironmentVariable("TMP");
                if (!string.IsNullOrWhiteSpace(dir))
                {
                    result.Add(dir);
                }
                dir = Environment.GetEnvironmentVariable("TEMP");
                if (!string.IsNullOrWhiteSpace(dir))
                {
                    result.Add(dir);
                }
                return result;
            }
        }
    }
}
