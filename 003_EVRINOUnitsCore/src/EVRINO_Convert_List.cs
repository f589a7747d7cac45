using System.Collections.Generic;

namespace EVRINO.Units_Core
{
	public static class EVRINO_Convert_List
	{
		/// <summary>
		/// Конвертация строки в список типа Int32 при помощи метода Split
		/// </summary>
		/// <param name="ValueToConvert"></param>
		/// <param name="Separator"></param>
		/// <returns></returns>
		public static List<int> ToListInt(string ValueToConvert, char Separator)
		{
			var res = new List<int>();
			// Empty pieces are dropped, so "1,,2" gives [1, 2]. Pieces that are not integers, or
			// are out of Int32 range, are skipped silently. A null ValueToConvert throws.
			foreach (var str_conv in ValueToConvert.Split(Separator, System.StringSplitOptions.RemoveEmptyEntries))
			{
				var int_conv = EVRINO_Convert.ToInt_Nullable(str_conv);
				if (int_conv.HasValue)
					res.Add(int_conv.Value);
			}
			return res;
		}
	}
}
