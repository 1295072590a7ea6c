// The program's own missing enum NamedHelpIds (no file held it; the older roamer GUI names it too), written
// from its callers: the named help topics of the roamer GUI's commands. Callers pass a topic on as its
// name (ToString), so only the names matter.
namespace Autodesk.Pelvotor.Gui.Roamer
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
