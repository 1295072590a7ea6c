// Engine stand-in: the native takeoff table kinds (LcTkTableEnum) as the takeoff code names them: the
// document's takeoff tables, the configuration tables, and the kinds of rows the workbook grid shows.
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcTkTableEnum
    {
        INVALID = 0,
        eITEM_GROUPS,
        eITEMS,
        LcTkTableStep,
        StepResource,
        eRESOURCE_GROUPS,
        eRESOURCES,
        eOBJECTS,
        LCTKTABLE_OBJECT_STEP,
        LCTKTABLE_OBJECT_RESOURCE,
        Markup,
        LCTKTABLE_CONFIG,
        LCTKTABLE_OBJECTTAG,
        LCTKTABLE_SAVEDVIEWPOINT,
        LCTKTABLE_OBJECT_SAVEDVIEWPOINT,
        LCTKTABLE_OBJECT_MODELITEMVIEWPOINT,
        LCTKTABLE_OBJECT_MODELITEMPAGE,
        lcLctk_ColumnVisibilityTable,
        LCTK_PM_MAPPED_ITEM,
        eBS,
        // rows of the workbook grid
        eTkTableQuantities,
        eModelItemConfiguration,
        eModelLeaf,
        eModelComposite,
        eModelItemComposite,
        eVirtualConfiguration,
        eVirtualLeaf,
        eVirtualComposite,
        eVirtualStepResource,
        eVirtualStepOut,
        TAKEOFF_ASSEMBLY_COMPONENTS,
        TAKEOFF_ASSEMBLY_STEPS,
        TAKEOFF_COMPOSITE_RESOURCE_COMPONENTS,
        // rows of the catalog and override views
        lcTkTableValue,
        cTkTableCategory,
        cTkTableValueSet,
        cTkTableRule,
        cTkTableTag,
        cTkTableWorkSheet
    }
}
