// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcTkConfigTableEnum, the engine configuration's name of a
// takeoff table kind: the same value as its LcTkTableEnum (the takeoff converts by value), and the kinds
// only the configuration has.
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcTkConfigTableEnum
    {
        eItem = LcTkTableEnum.eITEMS,
        eStep = LcTkTableEnum.LcTkTableStep,
        eStepResource = LcTkTableEnum.StepResource,
        eObject = LcTkTableEnum.eOBJECTS,
        eBs = LcTkTableEnum.eBS,
        eChildrenBs = 100,
        eChildrenSteps,
        eChildrenSteepResources,
        TK_CONFIG_FILTER
    }
}
