// Stand-in for Syncfusion's string extension (Syncfusion.Windows.Shared) that 010's about box calls.
namespace Syncfusion.Windows.Shared
{
    public static class StringExtensions
    {
        public static bool IsNullOrWhiteSpace(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }
    }
}
