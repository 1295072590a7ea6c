// The takeoff code's extension forms of TakeoffUtilities' look-ups and of the table selection's first id
// (called as extensions on row ids and selections; no file held them).
using Autodesk.Pelvotor.Api.Takeoff;

namespace Autodesk.Pelvotor.TakeoffPlugin.Utils
{
    public static class TakeoffExtensions
    {
        public static long GetItemIDbyStepID(this long stepID)
        {
            return TakeoffUtilities.GetItemIDbyStepID(stepID);
        }

        public static long GetItemIDbyStepResourceID(this long stepResourceID)
        {
            return TakeoffUtilities.GetItemIDbyStepResourceID(stepResourceID);
        }

        public static long GetFirstIDInTakeoffTableSelection(this TakeoffTableSelection selection)
        {
            return TakeoffUtilities.GetFirstIDInTakeoffTableSelection(selection);
        }
    }
}
