// Engine stand-in: PelvoTor.OdViewDll.Bridge's kernel update, which hands changed options to the
// native viewer. The stand-in has no viewer to update.
namespace PelvoTor.OdViewDll
{
    public static partial class Bridge
    {
        public static void DoKernelUpdate()
        {
        }
    }
}
