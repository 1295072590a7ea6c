/*
 * Holds one process-wide static IExecuteCommand slot, null until some code assigns it.
 */
using Autodesk.Pelvotor.Gui.Interface;

internal class Cmd
{
    public static IExecuteCommand s_edit_default_vp_cmd;
}
