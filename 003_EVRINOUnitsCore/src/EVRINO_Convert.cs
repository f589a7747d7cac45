/*
 * Turns loose input (boxed values or text) into numbers, booleans and dates, with two variants per
 * target type: the plain methods throw ArgumentException for null, blank or unconvertible input,
 * and the _Nullable methods return null in those cases. The plain numeric, boolean and
 * exact-format methods wrap the System.Convert or DateTime call in a catch-all and rethrow
 * ArgumentException, so callers handle one exception type but lose the original cause. Double and
 * string decimal input gets a dot-to-comma swap and ru-RU parsing by default, so either separator
 * is accepted whatever the machine culture. The class keeps no state.
 */
using System;
using System.Globalization;

namespace EVRINO.Units_Core
{
	public static class EVRINO_Convert
	{
		#region Byte
		/// <summary>
		/// System.Convert dispatches on the runtime type: a boxed double is rounded to even (2.5
		/// gives 2, 3.5 gives 4), a string is parsed with the current culture, and out-of-range
		/// values such as 300 raise OverflowException, which the catch turns into
		/// ArgumentException.
		/// </summary>
		public static byte ToByte(object ValueToConvert)
		{
			if (ValueToConvert == null)
				throw new ArgumentException("Не удается привести к Int32, задано пустое значение");
			try
			{
				return Convert.ToByte(ValueToConvert);
			}
			catch
			{
				throw new ArgumentException("Не удается привести к Int32");
			}
		}
		/// <summary>
		/// Whitespace-only text is rejected before parsing, so "   " gets the empty-value message
		/// rather than a format failure.
		/// </summary>
		public static byte ToByte(string ValueToConvert)
		{
			if (string.IsNullOrWhiteSpace(ValueToConvert))
				throw new ArgumentException("Не удается привести к Int32, задано пустое значение");
			try
			{
				return Convert.ToByte(ValueToConvert);
			}
			catch
			{
				throw new ArgumentException("Не удается привести к Int32");
			}
		}
		/// <summary>
		/// Same rules as ToByte(object), but null, unparseable and out-of-range input (for example
		/// 256) all become null, so a caller cannot tell a missing value from a bad one.
		/// </summary>
		public static byte? ToByte_Nullable(object ValueToConvert)
		{
			if (ValueToConvert == null)
				return null;
			try
			{
				return Convert.ToByte(ValueToConvert);
			}
			catch
			{
				return null;
			}
		}
		public static byte? ToByte_Nullable(string ValueToConvert)
		{
			if (string.IsNullOrWhiteSpace(ValueToConvert))
				return null;
			try
			{
				return Convert.ToByte(ValueToConvert);
			}
			catch
			{
				return null;
			}
		}
		#endregion

		#region Short
		/// <summary>
		/// Same pattern as the byte methods with Int16 limits: 40000 overflows and is reported as
		/// ArgumentException.
		/// </summary>
		public static short ToShort(object ValueToConvert)
		{
			if (ValueToConvert == null)
				throw new ArgumentException("Не удается привести к Int32, задано пустое значение");
			try
			{
				return Convert.ToInt16(ValueToConvert);
			}
			catch
			{
				throw new ArgumentException("Не удается привести к Int32");
			}
		}
		public static short ToShort(string ValueToConvert)
		{
			if (string.IsNullOrWhiteSpace(ValueToConvert))
				throw new ArgumentException("Не удается привести к Int32, задано пустое значение");
			try
			{
				return Convert.ToInt16(ValueToConvert);
			}
			catch
			{
				throw new ArgumentException("Не удается привести к Int32");
			}
		}
		public static short? ToShort_Nullable(object ValueToConvert)
		{
			if (ValueToConvert == null)
				return null;
			try
			{
				return Convert.ToInt16(ValueToConvert);
			}
			catch
			{
				return null;
			}
		}
		public static short? ToShort_Nullable(string ValueToConvert)
		{
			if (string.IsNullOrWhiteSpace(ValueToConvert))
				return null;
			try
			{
				return Convert.ToInt16(ValueToConvert);
			}
			catch
			{
				return null;
			}
		}
		#endregion

		#region Int
		public static int ToInt(object ValueToConvert)
		{
			if (ValueToConvert == null)
				throw new ArgumentException("Не удается привести к Int32, задано пустое значение");
			try
			{
				return Convert.ToInt32(ValueToConvert);
			}
			catch
			{
				throw new ArgumentException("Не удается привести к Int32");
			}
		}
		public static int ToInt(string ValueToConvert)
		{
			if (string.IsNullOrWhiteSpace(ValueToConvert))
				throw new ArgumentException("Не удается привести к Int32, задано пустое значение");
			try
			{
				return Convert.ToInt32(ValueToConvert);
			}
			catch
			{
				throw new ArgumentException("Не удается привести к Int32");
			}
		}
		/// <summary>
		/// Declared as an extension on object, so "12".ToInt_Nullable() binds here while a direct
		/// call with a string argument binds to the string overload below; blank text gives null
		/// either way because parsing it fails.
		/// </summary>
		public static int? ToInt_Nullable(this object ValueToConvert)
		{
			if (ValueToConvert == null)
				return null;
			try
			{
				return Convert.ToInt32(ValueToConvert);
			}
			catch
			{
				return null;
			}
		}
		public static int? ToInt_Nullable(string ValueToConvert)
		{
			if (string.IsNullOrWhiteSpace(ValueToConvert))
				return null;
			try
			{
				return Convert.ToInt32(ValueToConvert);
			}
			catch
			{
				return null;
			}
		}
		#endregion

		#region Long
		public static long ToLong(object ValueToConvert)
		{
			if (ValueToConvert == null)
				throw new ArgumentException("Не удается привести к Int32, задано пустое значение");
			try
			{
				return Convert.ToInt64(ValueToConvert);
			}
			catch
			{
				throw new ArgumentException("Не удается привести к Int32");
			}
		}
		public static long ToLong(string ValueToConvert)
		{
			if (string.IsNullOrWhiteSpace(ValueToConvert))
				throw new ArgumentException("Не удается привести к Int32, задано пустое значение");
			try
			{
				return Convert.ToInt64(ValueToConvert);
			}
			catch
			{
				throw new ArgumentException("Не удается привести к Int32");
			}
		}
		public static long? ToLong_Nullable(object ValueToConvert)
		{
			if (ValueToConvert == null)
				return null;
			try
			{
				return Convert.ToInt64(ValueToConvert);
			}
			catch
			{
				return null;
			}
		}
		public static long? ToLong_Nullable(string ValueToConvert)
		{
			if (string.IsNullOrWhiteSpace(ValueToConvert))
				return null;
			try
			{
				return Convert.ToInt64(ValueToConvert);
			}
			catch
			{
				return null;
			}
		}
		#endregion

		#region Double
		/// <summary>
		/// Works on the value's ToString() text rather than its numeric type: dots are swapped for
		/// commas and the text is parsed as ru-RU, where the comma is the decimal separator, so
		/// "3.14" becomes "3,14" and yields 3.14.
		/// </summary>
		public static double ToDouble(object ValueToConvert)
		{
			if (ValueToConvert == null)
				throw new ArgumentException("Не удается привести к Double, задано пустое значение");
			try
			{
				string? Value = ValueToConvert.ToString();
				// This exception is caught by the catch below and replaced by one with the same
				// message.
				if (string.IsNullOrWhiteSpace(Value))
					throw new ArgumentException("Не удается привести к Double");
				return Convert.ToDouble(Value.Replace('.', ','), new CultureInfo("ru-RU"));
			}
			catch
			{
				throw new ArgumentException("Не удается привести к Double");
			}
		}
		public static double ToDouble(string ValueToConvert)
		{
			if (string.IsNullOrWhiteSpace(ValueToConvert))
				throw new ArgumentException("Не удается привести к Double, задано пустое значение");
			try
			{
				return Convert.ToDouble(ValueToConvert.Replace('.', ',') ?? "", new CultureInfo("ru-RU"));
			}
			catch
			{
				throw new ArgumentException("Не удается привести к Double");
			}
		}
		public static double? ToDouble_Nullable(object ValueToConvert)
		{
			if (ValueToConvert == null)
				return null;
			try
			{
				string? Value = ValueToConvert.ToString();
				// An object whose ToString() is blank yields null without reaching the parser.
				if (string.IsNullOrWhiteSpace(Value))
					return null;
				return Convert.ToDouble(Value.Replace('.', ','), new CultureInfo("ru-RU"));
			}
			catch
			{
				return null;
			}
		}
		public static double? ToDouble_Nullable(string ValueToConvert)
		{
			if (string.IsNullOrWhiteSpace(ValueToConvert))
				return null;
			try
			{
				return Convert.ToDouble(ValueToConvert.Replace('.', ','), new CultureInfo("ru-RU"));
			}
			catch
			{
				return null;
			}
		}
		#endregion

		#region Decimal
		/// <summary>
		/// Picks a path by runtime type: strings get the optional dot-to-comma swap and ru-RU
		/// parsing, chars go through a one-character string, and everything else goes straight to
		/// System.Convert.
		/// </summary>
		public static decimal ToDecimal(object ValueToConvert, bool NeedReplaceTochka = true)
		{
			if (ValueToConvert == null)
				throw new ArgumentException("Не удается привести к Double, задано пустое значение");
			// Преобразование строки
			else if (ValueToConvert is string)
			{
				string? Value = ValueToConvert.ToString();
				// With NeedReplaceTochka false the text is parsed under ru-RU as it stands, so it
				// must already use a comma for the decimal separator.
				if (NeedReplaceTochka)
					Value = Value?.Replace('.', ',');
				try
				{
					return Convert.ToDecimal(Value, new CultureInfo("ru-RU"));
				}
				catch
				{
					throw new ArgumentException("Не удается привести к Double");
				}
			}
			// Преобразование char - например для OpenXML
			else if (ValueToConvert is char)
			{
				// System.Convert does not support char-to-decimal, so the char becomes a
				// one-character string first; '7' parses to 7 with the current culture, while a
				// letter fails and is reported as ArgumentException.
				string? Value = ValueToConvert.ToString();
				try
				{
					return Convert.ToDecimal(Value);
				}
				catch
				{
					throw new ArgumentException("Не удается привести к Double");
				}
			}
			else
				try
				{
					// Numbers and other IConvertible values convert directly with no text
					// round-trip, so NeedReplaceTochka has no effect here; a boxed true becomes 1.
					return Convert.ToDecimal(ValueToConvert);
				}
				catch
				{
					throw new ArgumentException("Не удается привести к Double");
				}
		}
		/// <summary>
		/// Получение nullable decimal из object
		/// </summary>
		/// <param name="ValueToConvert"></param>
		/// <param name="NeedReplaceTochka"></param>
		/// <returns></returns>
		public static decimal? ToDecimal_Nullable(object ValueToConvert, bool NeedReplaceTochka = true)
		{
			if (ValueToConvert == null)
				return null;
			else if (ValueToConvert is string)
			{
				string? Value = ValueToConvert.ToString();
				if (NeedReplaceTochka)
					Value = Value?.Replace('.', ',');
				try
				{
					return Convert.ToDecimal(Value, new CultureInfo("ru-RU"));
				}
				catch
				{
					return null;
				}
			}
			else if (ValueToConvert is char)
			{
				string? Value = ValueToConvert.ToString();
				try
				{
					return Convert.ToDecimal(Value);
				}
				catch
				{
					return null;
				}
			}
			else
				try
				{
					return Convert.ToDecimal(ValueToConvert);
				}
				catch
				{
					return null;
				}
		}
		#endregion

		#region Bool
		/// <summary>
		/// Получение bool из Object
		/// </summary>
		/// <param name="ValueToConvert"></param>
		/// <returns></returns>
		public static bool ToBool(object ValueToConvert)
		{
			if (ValueToConvert == null)
				throw new ArgumentException("Не удается привести к Bool, задано пустое значение");
			try
			{
				// A boxed number converts as nonzero true, zero false; a string must read "True"
				// or "False" in any letter case, so "1" or "yes" fails and is reported as
				// ArgumentException.
				return Convert.ToBoolean(ValueToConvert);
			}
			catch
			{
				throw new ArgumentException("Не удается привести к Bool");
			}
		}
		/// <summary>
		/// Получение bool из string
		/// </summary>
		/// <param name="ValueToConvert"></param>
		/// <returns></returns>
		public static bool ToBool(string ValueToConvert)
		{
			if (string.IsNullOrWhiteSpace(ValueToConvert))
				throw new ArgumentException("Не удается привести к Bool, задано пустое значение");
			try
			{
				return Convert.ToBoolean(ValueToConvert);
			}
			catch
			{
				throw new ArgumentException("Не удается привести к Bool");
			}
		}
		/// <summary>
		/// Получение nullable Bool из Object
		/// </summary>
		/// <param name="ValueToConvert"></param>
		/// <returns></returns>
		public static bool? ToBool_Nullable(object ValueToConvert)
		{
			if (ValueToConvert == null)
				return null;
			try
			{
				return Convert.ToBoolean(ValueToConvert);
			}
			catch
			{
				return null;
			}
		}
		/// <summary>
		/// Получение nullable Bool из string
		/// </summary>
		/// <param name="ValueToConvert"></param>
		/// <returns></returns>
		public static bool? ToBool_Nullable(string ValueToConvert)
		{
			if (string.IsNullOrWhiteSpace(ValueToConvert))
				return null;
			try
			{
				return Convert.ToBoolean(ValueToConvert);
			}
			catch
			{
				return null;
			}
		}
		#endregion

		#region DateTimes
		/// <summary>
		/// Получение Nullable DateTime из строки
		/// </summary>
		/// <param name="ValueToConvert"></param>
		/// <returns></returns>
		public static DateTime? ToDateTime_Nullable(string ValueToConvert)
		{
			if (string.IsNullOrWhiteSpace(ValueToConvert))
				return null;
			DateTime? DateToReturn = null;
			// Text made only of dots and spaces, such as " . . ", returns null without parsing;
			// otherwise TryParse uses the current culture, and a result equal to DateTime.MinValue
			// is also dropped as null.
			if (ValueToConvert.Replace(".", "").Trim() != "")
				if (DateTime.TryParse(ValueToConvert, out DateTime dt) && dt != DateTime.MinValue)
					DateToReturn = dt;
			return DateToReturn;
		}

		/// <summary>
		/// Получение Nullable DateTime из строки
		/// </summary>
		/// <param name="Value"></param>
		/// <param name="Format"></param>
		/// <returns></returns>
		public static DateTime? ToDateTime_Nullable(string Value, string Format)
		{
			if (string.IsNullOrWhiteSpace(Value))
				return null;
			DateTime? DateToReturn = null;
			// After the same dots-only guard, ParseExact with the invariant culture needs the
			// whole text to match Format, so "12:30:15" fails against "HH:mm"; any failure leaves
			// the result null.
			if (Value.Replace(".", "").Trim() != "")
				try
				{
					DateToReturn = DateTime.ParseExact(Value, Format, CultureInfo.InvariantCulture);
				}
				catch { }
			return DateToReturn;
		}

		/// <summary>
		/// Получение DateTime из строки. Если ничто не передано или произошла ошибка при преобразовании, то выбрасывается ArgumentException
		/// </summary>
		/// <param name="ValueToConvert"></param>
		/// <returns></returns>
		public static DateTime ToDateTime(string ValueToConvert)
		{
			if (string.IsNullOrWhiteSpace(ValueToConvert))
				throw new ArgumentException("Не удается привести к DateTime, задано пустое значение");
			// Two messages: dots-and-spaces-only text is reported as empty, while unparseable text
			// and DateTime.MinValue both get the minimum-date message.
			if (ValueToConvert.Replace(".", "").Trim() != "")
				if (DateTime.TryParse(ValueToConvert, out DateTime dt) && dt != DateTime.MinValue)
					return dt;
				else
					throw new ArgumentException("Не удается привести к DateTime, задано минимальное значение даты");
			else
				throw new ArgumentException("Не удается привести к DateTime, задано пустое значение");
		}

		/// <summary>
		/// Получение DateTime из строки по задданному формату
		/// </summary>
		/// <param name="Value"></param>
		/// <param name="Format"></param>
		/// <returns></returns>
		public static DateTime ToDateTime(string Value, string Format)
		{
			if (string.IsNullOrWhiteSpace(Value))
				throw new ArgumentException("Не удается привести к DateTime, задано пустое значение");
			try
			{
				// There is no dots-only guard here, so such text simply fails ParseExact and is
				// reported as ArgumentException.
				return DateTime.ParseExact(Value, Format, CultureInfo.InvariantCulture);
			}
			catch
			{
				throw new ArgumentException("Не удается привести к DateTime");
			}
		}
		#endregion
	}
}
