using PelvoTor.Gui.Interface;
using PelvoTor.OdViewDll;

namespace PelvoTor.RoamerGUI
{
    /// <summary>
    /// Every handler here only forwards to Bridge.DoUpdateCmdUI with the matching command id, so
    /// the bridge decides the enabled and checked state.
    /// </summary>
    public class StatusDisplayCommands : PelvoTor.Gui.Command.NWCommandHandler
    {
        /// <summary>
        /// The method name carries the command id and the OnCmdUI suffix that the handler base
        /// class binds to, so renaming it detaches the handler.
        /// </summary>
        public void RoamerGUI_OM_STATS_FRAME_AVG_OnCmdUI( PelvoTor.Gui.Interface.ICommand command )
        {
            Bridge.DoUpdateCmdUI( Bridge.ECmdId.OM_STATS_FRAME_AVG, command );
        }

        public void RoamerGUI_OM_STATS_TIME_AVG_OnCmdUI( PelvoTor.Gui.Interface.ICommand command )
        {
            Bridge.DoUpdateCmdUI( Bridge.ECmdId.OM_STATS_TIME_AVG, command );
        }

        public void RoamerGUI_OM_STATS_RATE_AVG_OnCmdUI( PelvoTor.Gui.Interface.ICommand command )
        {
            Bridge.DoUpdateCmdUI( Bridge.ECmdId.OM_STATS_RATE_AVG, command );
        }

        public void RoamerGUI_OM_STATS_TIME_GRAPH_OnCmdUI( PelvoTor.Gui.Interface.ICommand command )
        {
            Bridge.DoUpdateCmdUI( Bridge.ECmdId.OM_STATS_TIME_GRAPH, command );
        }

        public void RoamerGUI_OM_STATS_RATE_GRAPH_OnCmdUI( PelvoTor.Gui.Interface.ICommand command )
        {
            Bridge.DoUpdateCmdUI( Bridge.ECmdId.OM_STATS_RATE_GRAPH, command );
        }

        public void RoamerGUI_OM_STATS_MEM_ALLOC_CALC_OnCmdUI( PelvoTor.Gui.Interface.ICommand command )
        {
            Bridge.DoUpdateCmdUI( Bridge.ECmdId.OM_STATS_MEM_ALLOC_CALC, command );
        }

        public void RoamerGUI_OM_STATS_MEM_ALLOC_GRAPH_OnCmdUI( PelvoTor.Gui.Interface.ICommand command )
        {
            Bridge.DoUpdateCmdUI( Bridge.ECmdId.OM_STATS_MEM_ALLOC_GRAPH, command );
        }

        public void RoamerGUI_OM_STATS_MEM_USAGE_CALC_OnCmdUI( PelvoTor.Gui.Interface.ICommand command )
        {
            Bridge.DoUpdateCmdUI( Bridge.ECmdId.OM_STATS_MEM_USAGE_CALC, command );
        }

        public void RoamerGUI_OM_STATS_MEM_USAGE_GRAPH_OnCmdUI( PelvoTor.Gui.Interface.ICommand command )
        {
            Bridge.DoUpdateCmdUI( Bridge.ECmdId.OM_STATS_MEM_USAGE_GRAPH, command );
        }
    }

}
