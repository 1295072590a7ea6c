namespace Autodesk.Pelvotor.Roamer.Interop
{
  public partial class DarkSky
  {
    /// <summary>
    /// True when the installation is set to keep the program off the internet altogether.
    /// </summary>
    public static bool ShouldDisableInternetConnectivity() => NativeModule.QueryDisableInternetConnectivity();

    /// <summary>
    /// True when the installation is set to keep the program from sending anything to the
    /// internet.
    /// </summary>
    public static bool ShouldDisableInternetWrites() => NativeModule.QueryDisableInternetWrites();
  }
}
