// The program's own missing class UnitWatcher (see UnitWatcher.cs), the form 021's section step size
// dialog calls: text typed in display units read as a value in file units, and whether it read as a
// number at all.
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui
{
    public static partial class UnitWatcher
    {
        public static bool StringToValue(string text, UnitType type, out double value)
        {
            switch (type)
            {
                case UnitType.Linear:
                    value = UnitUtils.ReadLocalisedNumber(text, LinearFileUnits, LinearDisplayUnits);
                    break;
                case UnitType.Angular:
                    value = UnitUtils.ReadLocalisedNumber(text, AngularFileUnits, AngularDisplayUnits);
                    break;
                default:
                    value = StringToValue(text);
                    break;
            }
            return !double.IsNaN(value);
        }
    }
}
