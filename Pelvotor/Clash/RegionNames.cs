/*
 * Collects region name constants; each value spells its field name exactly, so code and markup can
 * refer to the same region by one string.
 */
namespace Autodesk.Pelvotor.Clash
{
  public static class RegionNames
  {
    public const string CurrentTestRegion = "CurrentTestRegion";
    public const string TestsRegion = "TestsRegion";
    public const string TestDetailsRegion = "TestDetailsRegion";
    public const string DisplayOptionsRegion = "DisplayOptionsRegion";
    public const string ItemDetailsRegion = "ItemDetailsRegion";
  }
}
