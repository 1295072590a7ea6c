// Engine stand-in (Autodesk.Pelvotor.OdViewDll.AppFrameBridge, partial): the heartbeat the idle monitor
// sends the native application frame, whether the user was active. Kept; nothing native reads it.
namespace Autodesk.Pelvotor.OdViewDll
{
    public static partial class AppFrameBridge
    {
        /// <summary>The last heartbeat: whether the user was active.</summary>
        public static bool LastHeartBeat { get; private set; }

        public static void HeartBeat(bool active)
        {
            LastHeartBeat = active;
        }
    }
}
