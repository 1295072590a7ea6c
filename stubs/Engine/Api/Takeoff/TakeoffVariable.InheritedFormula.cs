// Host API stand-in: TakeoffVariable (partial), the formula the row takes from the row it inherits from (an
// object's from its item; null when it inherits none).
namespace Autodesk.Pelvotor.Api.Takeoff
{
    public partial class TakeoffVariable
    {
        public string InheritedFormula { get; internal set; }
        public bool IsInheritedFormulaNull { get { return InheritedFormula == null; } }
    }
}
