// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcTkFormula's message for a formula error code (the
// workbook's error tooltip): no message for no error, else the code's name.
namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcTkFormula
    {
        public static void GetErrorMessageFromErrorCode(LcTkFormulaErrorCode code, out string message)
        {
            message = code == LcTkFormulaErrorCode.eNO_ERROR ? string.Empty : code.ToString();
        }
    }
}
