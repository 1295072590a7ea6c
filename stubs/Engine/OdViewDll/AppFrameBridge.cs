// Engine stand-in: Autodesk.Pelvotor.OdViewDll.AppFrameBridge, the native application frame: its colour
// themes and the heartbeat the idle monitor sends. No part holds it; called members only.
namespace Autodesk.Pelvotor.OdViewDll
{
    public static partial class AppFrameBridge
    {
        public enum ColorTheme
        {
            dark,
            light,
        }

        /// <summary>The last heartbeat: whether the user was active.</summary>
        public static bool LastHeartBeat { get; private set; }

        public static void HeartBeat(bool active)
        {
            LastHeartBeat = active;
        }
    }
}
