/*
 * Inserts one point into an existing 2D takeoff markup, then either writes the changed markup to
 * the database or has the markup manager reload it. AddVertexOnMarkup has to run before
 * EndCommand, because EndCommand works only on the markup it recorded.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D {
    public class AddVertexCommand : Takeoff2DCommand {
        private Takeoff2DMarkup m_markup = null;
        public AddVertexCommand(Takeoff2DToolHandle handle, TakeoffMarkupManager manager) : base(handle, manager) {
        }

        /// <summary>
        /// Index 0 is ignored, so nothing can be put before the first vertex. An index inside the
        /// list inserts before the point at that index: with 4 points, index 2 lands between points
        /// 1 and 2, and index 4 or more appends.
        /// </summary>
        public void AddVertexOnMarkup(Takeoff2DMarkup markup, int index, Point2D pt) {
            if(index > 0) {
                m_markup = markup;
                if(index < markup.PointListSize) {
                    markup.InsertPoint(index, pt);
                }else {
                    markup.AddPoint(pt);
                }
            }
        }

        public override bool EndCommand(bool complete) {
            m_handle.RemoveCommand();
            if(complete) {
                // Completing saves the edited markup in one committed transaction, labelled with
                // the add-vertex text for undo.
                DatabaseUtilities.DBExecute(delegate (PelvotorConnection connection) {
                    Takeoff2DMarkup.Update(this.m_markup);
                    return EndTransactionType.Commit;
                }, Application.Resources.TryGetString("TakeoffPlugin_Markup_Add_Vertex"),DatabaseChangedAction.Reset);
            } else {
                // On cancel, reloading through the manager drops the in-memory insert.
                this.m_manager.Reload(m_markup);
            }
            return false;
        }
    }
}
