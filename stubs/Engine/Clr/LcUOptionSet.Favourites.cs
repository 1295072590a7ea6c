// Engine stand-in: PelvoTor.clr.LcUOptionSet (partial): the newer reads the favourites use: the sub-set at
// an index, and a name option of a set by path (read from the option store).
namespace PelvoTor.clr
{
    public partial class LcUOptionSet
    {
        public LcUOptionSet GetValue(int index)
        {
            return GetValue(index, null);
        }

        public unsafe LcUName GetName(string path)
        {
            EngineOption option = EngineOptions.Find(StoreSet, path);
            System.IntPtr name = option != null && option.Value is System.IntPtr ? (System.IntPtr)option.Value : System.IntPtr.Zero;
            return new LcUName(new NWInit(name.ToPointer(), NWInit.EPtrType.eDOES_NOT_OWN, null));
        }
    }
}
