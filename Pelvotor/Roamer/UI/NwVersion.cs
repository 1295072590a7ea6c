/*
 * Compile-time version constants: prerelease flag, major and minor numbers, release and changelist
 * strings, and the full version text.
 */
namespace Autodesk.Pelvotor.Roamer.UI
{
    /// <summary>
    /// Application version string values
    /// </summary>
    public static class NwVersion
    {
        public const bool IsPrerelease = false;
        public const uint Major = 24;
        public const uint Minor = 0;
        public const string Release = "2027";
        public const string Changelist = "145324";
        public const string Full = "24.0.1453.24";
    }
}
