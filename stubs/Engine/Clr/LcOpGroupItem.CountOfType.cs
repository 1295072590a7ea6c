// Engine stand-in: PelvoTor.clr.LcOpGroupItem.GetCountOfType over a host API group (partial): how many of
// its children (and, if asked, their descendants) are of the engine type.
namespace PelvoTor.clr
{
    public partial class LcOpGroupItem
    {
        public static uint GetCountOfType(Autodesk.Pelvotor.Api.GroupItem group, int type, bool recurse)
        {
            uint count = 0;
            foreach (Autodesk.Pelvotor.Api.SavedItem child in group.Children)
            {
                if (child == null)
                    continue;
                if (LcOpSavedItem.GetSavedItemType(child) == type)
                    count++;
                if (recurse && child is Autodesk.Pelvotor.Api.GroupItem sub)
                    count += GetCountOfType(sub, type, true);
            }
            return count;
        }
    }
}
