using System;

namespace EVRINO.Units_Core
{
	public static class EVRINO_Time
	{
		/// <summary>
		/// Get TimeSpan on string like XX:XX:XX
		/// </summary>
		/// <param name="Inp"></param>
		/// <returns></returns>
		public static TimeSpan? GetTime(string Inp) => TimeSpan.TryParse(Inp, out TimeSpan tm) ? tm : null;
	}
}
