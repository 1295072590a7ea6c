namespace Autodesk.Pelvotor.TakeoffPlugin.Utils
{
    /// <summary>
    /// Escapes text put between single quotes in SQL (a quote is doubled).
    /// </summary>
    public static class EscapeSQLExtension
    {
        public static string EscapeSQL(this string text)
        {
            return text == null ? null : text.Replace("'", "''");
        }
    }
}
