/*
 * Deletes the selected 2D markups in one database transaction with a progress bar that can be
 * cancelled, then gives focus back to the viewer window. Text markups in the selection are left in
 * place. A cancel rolls back every deletion made so far, and EndCommand returns false on every
 * path.
 */
using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D {
    public class DeleteSelectCommand : Takeoff2DCommand {
        private DelayAction m_delay_action;
        public DeleteSelectCommand(Takeoff2DToolHandle handle, TakeoffMarkupManager manager) : base(handle, manager) {

        }

        public override bool EndCommand(bool complete) {
            this.m_handle.RemoveCommand();

            // With nothing selected the command ends without a transaction, even when complete is
            // true.
            if (this.m_manager.SelectedMarkupCount == 0) {
                return false;
            }

            if (complete) {
                var tooltip = Application.Resources.TryGetString("TakeoffPlugin_Markup_Delete_Markup");
                using (var prg_name_undo = ProgressHelper.BeginProgress(tooltip, tooltip)) {
                    DatabaseUtilities.DBExecute(delegate (PelvotorConnection connection){
                        bool cancel = false;
                        using (var prg_undo = ProgressHelper.BeginProgress(tooltip, tooltip)) {
                            using (var subprogress = ProgressHelper.BeginSubProgress(prg_undo.Progress, 1.0))
                            {
                                // delete markup
                                double count = this.m_manager.MarkupCount;
                                int i = 0;
                                foreach (long id in this.m_manager.SelectedMarkupCollection) {
                                    ++i;
                                    var markup = this.m_manager.GetMarkup(id);
                                    if (markup.Type != MarkupType.Text) {
                                        Takeoff2DMarkup.DeleteMarkup(markup);
                                        // Progress and cancel are checked only when the running
                                        // position is a multiple of 10 and the markup there is not
                                        // text. With 25 non-text markups, the checks fall at 10
                                        // and 20.
                                        if (i % 10 == 0) {
                                            subprogress.SubProgress.Update(i / count);
                                            if (subprogress.SubProgress.IsCanceled) {
                                                cancel = true;
                                                break;
                                            }
                                        }
                                    }
                                }

                            }
                        }

                        if (cancel) {
                            // The rollback restores every markup deleted before the cancel.
                            return EndTransactionType.Rollback;
                        } else {
                            return EndTransactionType.Commit;
                        }
                    }, tooltip, DatabaseChangedAction.Reset);
                } 

                // Focus returns to the viewer one delay step later, after either commit or
                // rollback.
                m_delay_action = new DelayAction(() => {
                    Takeoff2DMarkupUtility.SetFocusOnViewerWindow();
                }, 1);
            }

            return false;
        }
    }
}
