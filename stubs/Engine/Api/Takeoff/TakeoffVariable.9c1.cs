// Host API stand-in: TakeoffVariable (partial), the formula the row takes from the row it inherits from (null
// when it inherits none).
namespace Autodesk.Pelvotor.Api.Takeoff
{
    public partial class TakeoffVariable
    {
        public string InheritedFormula { get; set; }
        public bool IsInheritedFormulaNull { get { return InheritedFormula == null; } }
    }
}
