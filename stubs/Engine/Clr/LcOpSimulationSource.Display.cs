// Engine stand-in: the animator interface (PelvoTor.clr.LcOpAnimatorInterface, partial), the one
// simulation source the Scripter asks what it displays, and the display kinds it reports
// (PelvoTor.clr.LcOpSimulationSource.DisplayType, the bits of its Display flags). Nothing here plays a
// simulation: the display is what was last set, at first all of it (Display.eDISPLAY_ALL: the
// animator's own player, live).
namespace PelvoTor.clr
{
    public partial class LcOpSimulationSource
    {
        [System.Flags]
        public enum DisplayType
        {
            ePLAYER = 0x01,
            eOPTIMIZATION = 0x02
        }

        public unsafe DisplayType GetDisplay()
        {
            return (DisplayType)EngineBag.Get(m_nwi_ptr, "display", (int)Display.eDISPLAY_ALL);
        }

        public unsafe void SetDisplay(DisplayType display)
        {
            EngineBag.Set(m_nwi_ptr, "display", (int)display);
        }
    }

    public partial class LcOpAnimatorInterface
    {
        public static unsafe LcOpAnimatorInterface GetAnimatorInterface()
        {
            return new LcOpAnimatorInterface(new NWInit(EngineBag.Singleton<global::LcOpAnimatorInterface>("LcOpAnimatorInterface"), NWInit.EPtrType.eDOES_NOT_OWN, null));
        }
    }
}
