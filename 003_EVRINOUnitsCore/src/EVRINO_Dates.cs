using System;

namespace EVRINO.Units_Core
{
	/// <summary>
	/// Day and month helpers that work on the calendar parts of a DateTime.
	/// </summary>
	public static class EVRINO_Dates
	{
		/// <summary>
		/// Получить дату
		/// </summary>
		/// <param name="date"></param>
		/// <returns></returns>
		public static DateTime GetDate(DateTime date) => new DateTime(date.Year, date.Month, date.Day);
		/// <summary>
		/// Начальная точка дня
		/// </summary>
		/// <param name="date"></param>
		/// <returns></returns>
		public static DateTime GetDate_Start(DateTime date) => new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
		/// <summary>
		/// Конечная точка дня
		/// </summary>
		/// <param name="date"></param>
		/// <returns></returns>
		public static DateTime GetDate_End(DateTime date) => new DateTime(date.Year, date.Month, date.Day, 23, 59, 59, 999);
		/// <summary>
		/// Получить время
		/// </summary>
		/// <param name="date"></param>
		/// <returns></returns>
		public static TimeSpan GetTime(DateTime date) => date.TimeOfDay;
		/// <summary>
		/// Получить возраст
		/// </summary>
		/// <param name="date_from"></param>
		/// <param name="date_to"></param>
		/// <returns></returns>
		public static int GetAge(DateTime date_from, DateTime date_to)
		{
			// Counts whole years only. For example, from 2000-05-20 to 2024-05-19 gives 24 - 1 =
			// 23.
			var age = date_to.Year - date_from.Year;

			// The year is not complete until the month and day of date_from are reached. A 29
			// February start therefore counts the next year on 1 March in non-leap years. A
			// date_to earlier than date_from gives a negative age.
			if (date_to.Month < date_from.Month || (date_to.Month == date_from.Month && date_to.Day < date_from.Day))
				age--;

			return age;
		}
		/// <summary>
		/// Имя месяца по его номеру
		/// </summary>
		/// <param name="MonthNum"></param>
		/// <returns></returns>
		public static string GetMonthName(int MonthNum) => MonthNum switch
		{
			1 => "Январь",
			2 => "Февраль",
			3 => "Март",
			4 => "Апрель",
			5 => "Май",
			6 => "Июнь",
			7 => "Июль",
			8 => "Август",
			9 => "Сентябрь",
			10 => "Октябрь",
			11 => "Ноябрь",
			12 => "Декабрь",
			_ => "Месяц задан неверно",
		};

		/// <summary>
		/// Проверка даты на Null
		/// </summary>
		/// <param name="date"></param>
		/// <returns></returns>
		public static bool Check_Null(DateTime? date) => !date.HasValue;
		/// <summary>
		/// Проверка даты на Null или минимальную
		/// </summary>
		/// <param name="date"></param>
		/// <returns></returns>
		public static bool Check_NullOrMin(DateTime? date) => !date.HasValue || (date.HasValue && date.Value == DateTime.MinValue);
	}
}
