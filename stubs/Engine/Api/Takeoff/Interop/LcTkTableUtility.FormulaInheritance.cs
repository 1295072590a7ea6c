// Engine stand-in: LcTkTableUtility (partial), the table whose row a row takes its formulas from (an object
// from its item, an object step from its step, an object resource from its step resource, a step resource
// from its resource); INVALID for the others.
namespace Autodesk.Pelvotor.Api.Interop
{
    public static partial class LcTkTableUtility
    {
        public static LcTkTableEnum GetFormulaInheritanceParentTableNameEnum(LcTkTableEnum table)
        {
            switch (table)
            {
                case LcTkTableEnum.eOBJECTS: return LcTkTableEnum.eITEMS;
                case LcTkTableEnum.LCTKTABLE_OBJECT_STEP: return LcTkTableEnum.LcTkTableStep;
                case LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE: return LcTkTableEnum.StepResource;
                case LcTkTableEnum.StepResource: return LcTkTableEnum.eRESOURCES;
            }
            return LcTkTableEnum.INVALID;
        }
    }
}
