namespace Autodesk.Pelvotor.Roamer.Interop
{
  public partial class DataTools
  {
    /// <summary>
    /// Has the engine recheck each link's status before the links are copied, so IsUseful and
    /// the has* checks describe the links as they are now.
    /// </summary>
    private unsafe void ResetLinks(LcOdpDBLinks* links)
    {
      NativeLinkList* vector = NativeModule.GetLinkVector(links);
      int count = NativeModule.LinkCount(vector);
      for (int index = 0; index < count; ++index)
        NativeModule.ResetStatus(*NativeModule.LinkAt(vector, index));
    }
  }
}
