// Stand-in (see VlessKernel.cs): the string extension the program uses from the wrapper.
namespace VlessCore.Common
{
    public static class StringExtensions
    {
        public static bool IsNullOrWhiteSpace(this string? value) => string.IsNullOrWhiteSpace(value);
    }
}
