namespace EVRINO.Units_Core.Extensions
{
	public static class IntExtensions
	{
		/// <summary>
		/// Прибавляет в начале строки число "0". Это необходимо, когда нужно, чтобы длина строки была строго заданной
		/// При 2ом параметре 3 в 15 вернет 015
		/// При 2ом параметре 4 в 15 вернет 0015
		/// </summary>
		/// <param name="intval"></param>
		/// <param name="length"></param>
		/// <returns></returns>
		public static string ToString_AddZeroz(this int intval, int length)
		{
			var res = intval.ToString();
			while (res.Length < length)
				res = $"0{res}";
			return res;
		}
	}
}
