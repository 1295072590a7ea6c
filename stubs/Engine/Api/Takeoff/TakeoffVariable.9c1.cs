// Host API stand-in: TakeoffVariable (partial), the formula the row takes from the row it inherits from (null
// when it inherits none; nothing here stores one, so it is null).
namespace Autodesk.Pelvotor.Api.Takeoff
{
    public partial class TakeoffVariable
    {
        public string InheritedFormula { get; }
        public bool IsInheritedFormulaNull { get { return InheritedFormula == null; } }
    }
}
