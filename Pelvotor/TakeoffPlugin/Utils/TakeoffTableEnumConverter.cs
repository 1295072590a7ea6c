/*
 * Converts between the two takeoff table enums by numeric value, so each member must have the same
 * underlying value as its counterpart.
 */
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.TakeoffPlugin.Utils {
    internal class TakeoffTableEnumConverter {

        public static LcTkTableEnum Convert(LcTkConfigTableEnum e) {
            return (LcTkTableEnum)e;
        }

        public static LcTkConfigTableEnum Convert(LcTkTableEnum e) {
            return (LcTkConfigTableEnum)e;
        }
    }
}
