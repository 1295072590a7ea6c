// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcTkPropertyMapManager, which model items the takeoff
// treats as groups of takeoff objects: collections (layers, files, groups without an object of their own).
namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcTkPropertyMapManager
    {
        public static LcTkPropertyMapManager Instance { get; } = new LcTkPropertyMapManager();

        public bool IsTakeoffableGroup(ModelItem item)
        {
            return item != null && (item.IsCollection || item.IsLayer);
        }
    }
}
