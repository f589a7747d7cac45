using System;

namespace EVRINO.Units_Core.Extensions
{
	public static class StringExtensions
	{
		/// <summary>
		/// Возвращает кол-во слов в строке. Слова разделяются пробелом, точкой или вопросительным знаком
		/// </summary>
		/// <returns></returns>
		public static int WordCount(this string str) => str.Split(new char[] { ' ', '.', '?' }, StringSplitOptions.RemoveEmptyEntries).Length;
		/// <summary>
		/// Первая буква заглавная
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		public static string FirstUpper(this string str) => str.Length == 0 ? str : str.Substring(0, 1).ToUpper() + (str.Length > 1 ? str.Substring(1) : "");
		/// <summary>
		/// Each char becomes one byte. A char above 255 makes Convert.ToByte throw
		/// OverflowException, so only Latin-1 text converts.
		/// </summary>
		public static byte[] ToByteArray(this string str)
		{
			var res = new byte[str.Length];
			for (var i = 0; i < str.Length; i++)
				res[i] = Convert.ToByte(str[i]);
			return res;
		}
		/// <summary>
		/// Получение массива байт из строки
		/// </summary>
		/// <param name="Input"></param>
		/// <returns></returns>
		public static byte[] ToBase64Bytes(this string Input) => Convert.FromBase64String(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(Input)));
	}
}
