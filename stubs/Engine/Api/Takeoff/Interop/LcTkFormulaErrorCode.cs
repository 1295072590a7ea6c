// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcTkFormulaErrorCode, the result of parsing a takeoff
// formula (0 = no error; the callers name "no error" several ways).
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcTkFormulaErrorCode
    {
        eNO_ERROR = 0,
        cNoError = eNO_ERROR,
        eFE_NoError = eNO_ERROR,
        eFE_Ok = eNO_ERROR,
        kLcTkFormulaOk = eNO_ERROR,
        LcTkFormulaErrorCodeNone = eNO_ERROR,
        eLcTkFormulaErrorCode = 1,
        eSYNTAX_ERROR = eLcTkFormulaErrorCode
    }
}
