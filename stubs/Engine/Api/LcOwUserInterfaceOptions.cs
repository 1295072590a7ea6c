// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOwUserInterfaceOptions, the user-interface options
// (theme, InfoCenter, home screen at start), read from the option store by path.
namespace Autodesk.Pelvotor.Api.Interop
{
    public static class LcOwUserInterfaceOptions
    {
        public enum ThemeType
        {
            Dark = 0,
            Light = 1,
        }

        public static ThemeType GetThemeType()
        {
            return PelvoTor.clr.LcUOption.GetBoolean("interface.theme.light") ? ThemeType.Light : ThemeType.Dark;
        }

        public static bool InfoCenterEnabled()
        {
            return PelvoTor.clr.LcUOption.GetBoolean("interface.infocenter.enabled");
        }

        public static bool ShowAppHomeOnStartup()
        {
            return PelvoTor.clr.LcUOption.GetBoolean("interface.home_screen.show_on_startup");
        }
    }
}
