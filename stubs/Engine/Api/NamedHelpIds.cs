// Engine stand-in: Autodesk.Pelvotor.Api.Interop.NamedHelpIds, the engine's named help topics. Callers
// pass a topic on as its name (ToString), so only the names matter.
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum NamedHelpIds
    {
        MenuHelpF,
        eHelpViewCtxtMenu,
        eHelpEditCtxtMenu,
        LOWER_TASKS_ADD_PLUGIN_DOT_DOT_DOT,
        LOWER_TASKS_HIDE_TRANSLATORS_DOT_DOT_DOT,
        LOWER_TASKS_INTERROGATE_REPORT_NWC,
        RIBBON_EDIT_GROUP_MODEL,
    }
}
