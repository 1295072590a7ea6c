/*
 * Saves a batch of ready-made 2D markups under the current takeoff item in one database
 * transaction, then selects them and announces their creation. The constructor clears the
 * selection and starts an undo-disable period, which EndCommand ends. CreateMarkups stores the
 * batch and ends the command at once. Inside the transaction each markup gets its own value from
 * outside the item's already used set, and a cancel from the progress bar rolls back every save.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Api.Data;

using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using System.Runtime.CompilerServices;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D {
    public class AutoPolyCommand : Takeoff2DCommand {
        private List<Takeoff2DMarkup> m_create_markups;
        private string m_cmd_name;
        private DelayAction m_delay_window_focus_action;

        public AutoPolyCommand(Takeoff2DToolHandle handle, TakeoffMarkupManager manager):base(handle, manager) {
            this.m_manager.ClearSelection();
            TakeoffEvents.Instance.RaiseRequestStartDisableUndoEvent(null, EventArgs.Empty);
        }

        /// <summary>
        /// A null or empty list still ends the command, but nothing is saved and no event is
        /// raised.
        /// </summary>
        public void CreateMarkups(List<Takeoff2DMarkup> markups, string cmdName) {
            this.m_create_markups = markups;
            this.m_cmd_name = cmdName;
            EndCommand(true);
        }

        public override bool EndCommand(bool complete) {
            m_handle.RemoveCommand();
            TakeoffEvents.Instance.RaiseRequestEndDisableUndoEvent(null, EventArgs.Empty);

            if(complete && m_create_markups != null && m_create_markups.Count > 0) {
                TakeoffEvents.Instance.RaiseTakeoff2DBeginMarkupCreationEvent(null, EventArgs.Empty);

                bool createItem = false;
                // The DBExecute delegate sets itemId, createItem and markupIds, and the code reads
                // them after DBExecute returns, so it relies on the delegate having run by then.
                long? itemId = -1;
                var markupIds = new List<long>();
                
                DatabaseExecuteResult result = null;
                using (var prg_name_undo = ProgressHelper.BeginProgress(m_cmd_name, m_cmd_name)) {
                    result = DatabaseUtilities.DBExecute(delegate (PelvotorConnection connection) {
                        itemId = Takeoff2DMarkup.GetCurrentItem();
                        // With no current item the markups would have no owner, so a blank item is
                        // created in the current group and selected afterwards.
                        if (!itemId.HasValue) {
                            createItem = true;
                            itemId = TakeoffUtilities.CreateTakeoffItem(connection, String.Empty, String.Empty, Takeoff2DMarkup.GetCurrentGroup());
                        }

                        // The item's used values are collected once, so each new markup can get a
                        // value outside that set; the search starts at 1.
                        HashSet<long> reservedIds = CommonUtilities.GetBSValueList(itemId, LcTkTableEnum.eBS);
                        long bsValueId = CommonUtilities.GetNextAvailableBSValue(reservedIds, 1);

                        Takeoff2DMarkup.NameAndColorAndTransparency extraValues = Takeoff2DMarkup.GetItemNameandColorAndTransparency(itemId.Value); // used to copy color and name to new markup
                        
                        var prgName = Application.Resources.TryGetString("TakeoffPlugin_Auto_Takeoff_Creating_Markups_Text");
                        using (var prg = ProgressHelper.BeginProgress(prgName, prgName)) {
                            using (var subProgress = ProgressHelper.BeginSubProgress(prg.Progress, 1d, null)) {
                                bool cancel = false;
                                for (int i = 0; i < this.m_create_markups.Count; i++) {
                                    // Progress is reported before each save: with 4 markups it
                                    // moves through 0.25, 0.5, 0.75 and 1.0. A cancel seen at any
                                    // step stops before that markup is saved.
                                    subProgress.SubProgress.Update((i + 1) / (double)this.m_create_markups.Count);
                                    if (subProgress.SubProgress.IsCanceled) {
                                        cancel = true;
                                        break;
                                    } else {
                                        var id = Takeoff2DMarkup.Save(this.m_create_markups[i], itemId.Value, bsValueId, extraValues);
                                        // The candidate moves past the value just used before the
                                        // next search, so no two markups in this run share a
                                        // value.
                                        bsValueId = bsValueId + 1;
                                        bsValueId = CommonUtilities.GetNextAvailableBSValue(reservedIds, bsValueId);
                                        markupIds.Add(id);
                                    }
                                }

                                if (cancel) {
                                    // Clearing the ids stops the code after the transaction from
                                    // selecting markups that the rollback removed.
                                    markupIds.Clear();
                                    return EndTransactionType.Rollback;
                                }
                            }
                        }

                        return EndTransactionType.Commit;
                    }, m_cmd_name, DatabaseChangedAction.Reset); 
                }

                // The viewer window gets focus back one delay step later, whether the transaction
                // committed or not.
                m_delay_window_focus_action = new DelayAction(()=> { 
                   Takeoff2DMarkupUtility.SetFocusOnViewerWindow();
                },1);

                // Selecting the markups and raising the created event need a committed, successful
                // transaction with at least one saved markup.
                if (result.Type == EndTransactionType.Commit && result.Succeed && markupIds.Count > 0) {
                    // Only a newly created item is selected; an existing current item is left as
                    // it is.
                    if (createItem) {
                        SelectItem(itemId.Value);
                    }

                    var markups = new List<Takeoff2DMarkup>();
                    var evt_args = new Takeoff2DMarkupCreatedEventArgs();

                    for (int i = 0; i < markupIds.Count; i++) {
                        var id = markupIds[i];
                        var markup = this.m_manager.GetMarkup(id);
                        markups.Add(markup);
                        evt_args.AddMarkup(markup);
                    }

                    // The markups are read back from the manager by id, so the selection holds the
                    // stored objects rather than the input list.
                    this.m_manager.SetMarkupSelectedExclusive(markups);

                   TakeoffEvents.Instance.RaiseTake2DMarkupCreatedEvent(null, evt_args);
                }
            }

            // true is returned on every path, including cancel and empty input.
            return true;
        }
    }
}
