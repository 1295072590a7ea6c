// Engine stand-in: the plug-in database's plug-in by index (PelvoTor.clr.LcOpDB, partial). The engine
// stand-in registers no native plug-ins (GetNumPlugins is 0), so there is none to give.
namespace PelvoTor.clr
{
    public partial class LcOpDB
    {
        public static LcOpPlugin GetPlugin(int index)
        {
            if (index < 0 || index >= GetNumPlugins())
                throw new System.ArgumentOutOfRangeException(nameof(index));
            return null;
        }
    }
}
