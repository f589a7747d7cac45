using System.Globalization;

namespace EVRINO.Belsatix.Common.Helpers
{
    public static class H_Size
    {
        private static readonly string[] Units = ["Б", "КБ", "МБ", "ГБ", "ТБ"];

        /// <summary>
        /// A size in bytes as text in the largest unit that keeps it at 1 or more, e.g. "1,5 МБ".
        /// </summary>
        public static string Get_Size(decimal Size)
        {
            int unit = 0;
            while (Math.Abs(Size) >= 1024 && unit < Units.Length - 1)
            {
                Size /= 1024;
                unit++;
            }
            return $"{Math.Round(Size, 1).ToString("0.#", CultureInfo.GetCultureInfo("ru-RU"))} {Units[unit]}";
        }
    }
}
