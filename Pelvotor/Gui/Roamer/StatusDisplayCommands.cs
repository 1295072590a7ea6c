/*
 * Command-UI update handlers for the statistics display toggles. Each handler passes its
 * ToggleCommand to Bridge.DoUpdateCmdUI together with the one ECmdId that matches its name, so
 * Bridge decides the toggle's state. The class keeps no state of its own, and the handlers do not
 * depend on each other or on call order.
 */
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.OdViewDll;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    public class StatusDisplayCommands : Autodesk.Pelvotor.Gui.Command.NWCommandHandler
    {
        /// <summary>
        /// The method name carries the command id and the CanExecute suffix that the handler base
        /// class binds to, so renaming it detaches the handler.
        /// </summary>
        public void RoamerGUI_OM_STATS_FRAME_AVG_CanExecute( Autodesk.Pelvotor.Gui.Command.ToggleCommand command )
        {
            // The ECmdId passed must match the id in the method name. A mismatch would show one
            // statistic's state on another statistic's toggle.
            Bridge.DoUpdateCmdUI( Bridge.ECmdId.OM_STATS_FRAME_AVG, command );
        }

        public void RoamerGUI_OM_STATS_TIME_AVG_CanExecute( Autodesk.Pelvotor.Gui.Command.ToggleCommand command )
        {
            Bridge.DoUpdateCmdUI( Bridge.ECmdId.OM_STATS_TIME_AVG, command );
        }

        public void RoamerGUI_OM_STATS_RATE_AVG_CanExecute( Autodesk.Pelvotor.Gui.Command.ToggleCommand command )
        {
            Bridge.DoUpdateCmdUI( Bridge.ECmdId.OM_STATS_RATE_AVG, command );
        }

        /// <summary>
        /// The graph toggles use their own ids, separate from the average readouts above, so each
        /// is updated on its own.
        /// </summary>
        public void RoamerGUI_OM_STATS_TIME_GRAPH_CanExecute( Autodesk.Pelvotor.Gui.Command.ToggleCommand command )
        {
            Bridge.DoUpdateCmdUI( Bridge.ECmdId.OM_STATS_TIME_GRAPH, command );
        }

        public void RoamerGUI_OM_STATS_RATE_GRAPH_CanExecute( Autodesk.Pelvotor.Gui.Command.ToggleCommand command )
        {
            Bridge.DoUpdateCmdUI( Bridge.ECmdId.OM_STATS_RATE_GRAPH, command );
        }

        /// <summary>
        /// Memory statistics come as calc and graph pairs for allocation and for usage, and each
        /// member of a pair has a distinct id.
        /// </summary>
        public void RoamerGUI_OM_STATS_MEM_ALLOC_CALC_CanExecute( Autodesk.Pelvotor.Gui.Command.ToggleCommand command )
        {
            Bridge.DoUpdateCmdUI( Bridge.ECmdId.OM_STATS_MEM_ALLOC_CALC, command );
        }

        public void RoamerGUI_OM_STATS_MEM_ALLOC_GRAPH_CanExecute( Autodesk.Pelvotor.Gui.Command.ToggleCommand command )
        {
            Bridge.DoUpdateCmdUI( Bridge.ECmdId.OM_STATS_MEM_ALLOC_GRAPH, command );
        }

        public void RoamerGUI_OM_STATS_MEM_USAGE_CALC_CanExecute( Autodesk.Pelvotor.Gui.Command.ToggleCommand command )
        {
            Bridge.DoUpdateCmdUI( Bridge.ECmdId.OM_STATS_MEM_USAGE_CALC, command );
        }

        public void RoamerGUI_OM_STATS_MEM_USAGE_GRAPH_CanExecute( Autodesk.Pelvotor.Gui.Command.ToggleCommand command )
        {
            Bridge.DoUpdateCmdUI( Bridge.ECmdId.OM_STATS_MEM_USAGE_GRAPH, command );
        }
    }

}
