using System.Linq;

namespace EVRINO.Units_Core
{
	/// <summary>
	/// Returns true when at least one element is non-null, and false for an empty argument list.
	/// </summary>
	public static class EVRINO_Check
	{
		/// <summary>
		/// Проверка на null всех полей
		/// </summary>
		/// <param name="Elements"></param>
		/// <returns></returns>
		public static bool CheckAll_IsNull(params object[] Elements) => Elements.Any(elem => elem != null);
	}
}
