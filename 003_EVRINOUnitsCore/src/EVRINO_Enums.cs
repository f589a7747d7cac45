/*
 * Maps enum values to display text by reflection: ToEnumString prefers an EnumMember value and
 * GetDescription a Description attribute, each falling back to the member name or ToString().
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.Serialization;

namespace EVRINO.Units_Core
{
	#region Enums
	public static class EVRINO_Enums
	{
		public static string ToEnumString<T>(T type) where T : struct, Enum
		{
			var castType = typeof(T);
			var enumName = System.Enum.GetName(castType, type);
			// Combined flags or undefined numbers have no single name, so e.g. "3" is returned.
			if (string.IsNullOrWhiteSpace(enumName))
				return type.ToString();
			var field = castType.GetField(enumName);
			if (field == null)
				return enumName;
			return field.GetCustomAttribute<EnumMemberAttribute>()?.Value ?? enumName;
		}
		public static string GetDescription(this Enum value)
		{
			var field = value.GetType().GetField(value.ToString());
			if (field == null)
				return value.ToString();
			return field.GetCustomAttribute<DescriptionAttribute>()?.Description ?? value.ToString();
		}
	}
	#endregion
}
