/*
 * Drags copies of the selected 2D markups across the sheet, and when the drag ends saves them as
 * new markups under the items their originals belong to. The constructor clones the selection
 * grouped by item id, marks the clones selected and starts an undo-disable period, which
 * EndCommand ends. BeginDragPoint sets the anchor, SetCurrentDragPoint shifts the clones and their
 * backouts by each movement, and GetRenderMarkups gives them out for drawing. EndCommand saves
 * only if the pointer moved and the command completed. All item batches are saved in one
 * transaction, which a progress cancel rolls back.
 */
using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D {
    public class DragCopyMarkupCommand : Takeoff2DCommand {
        /// <summary>
        /// Set once the pointer has moved away from the anchor; without it EndCommand saves
        /// nothing.
        /// </summary>
        private bool m_edit;
        private Point2D m_begin_point;
        private Point2D m_end_point;
        /// <summary>
        /// The clones keyed by item id, used for saving. m_render_markups holds the same clones in
        /// one flat list, used for drawing and moving.
        /// </summary>
        private Dictionary<long, List<Takeoff2DMarkup>> m_markups;
        private List<Takeoff2DMarkup> m_render_markups;
        private DelayAction m_delay_action;

        public DragCopyMarkupCommand(Takeoff2DToolHandle handle, TakeoffMarkupManager manager) : base(handle, manager) {
            this.m_markups = new Dictionary<long, List<Takeoff2DMarkup>>();
            this.m_render_markups = new List<Takeoff2DMarkup>();
            foreach (long id in manager.SelectedMarkupCollection) {
                var markup = manager.GetMarkup(id);
                var itemId = TakeoffUtilities.GetItemIDbyObjectID(markup.ObjectId);

                var copied = markup.Clone();
                if (!m_markups.ContainsKey(itemId)) {
                    this.m_markups.Add(itemId, new List<Takeoff2DMarkup>());
                }
                this.m_markups[itemId].Add(copied);
                this.m_render_markups.Add(copied);
                // Clones are flagged as selected so the dragged copies are drawn as selected.
                copied.Selected = true;

                if (markup.Type == MarkupType.Area) {
                    var source = markup as TakeoffPolygonMarkup;
                    var target = copied as TakeoffPolygonMarkup;

                    foreach (var back in source.Backouts) {
                        var clone_back = back.Clone() as TakeoffPolygonBackoutMarkup;
                        clone_back.Selected = true;
                        target.AddBackout(clone_back);
                    }
                }
            }
            
            // Undo stays off while the unsaved clones exist; EndCommand raises the matching end
            // event on every path.
            TakeoffEvents.Instance.RaiseRequestStartDisableUndoEvent(null, EventArgs.Empty);
        }

        public void BeginDragPoint(Point2D point) {
            this.m_begin_point = point;
        }

        public void EndDragPoint(Point2D point) {
            this.m_end_point = point;
        }

        public override List<Takeoff2DMarkup> GetRenderMarkups() {
            return this.m_render_markups;
        }

        public void SetCurrentDragPoint(Point2D point) {
            // There is nothing to move when the selection was empty when the command was built.
            if (this.m_markups.Count == 0) {
                return;
            }

            // A point exactly equal to the anchor means no movement, so nothing is done and the
            // edit flag stays unset.
            if (point.X != this.m_begin_point.X || point.Y != this.m_begin_point.Y) {
                // Clearing the selection on the first move leaves only the copies highlighted.
                this.m_manager.ClearSelection();
                m_edit = true;
                foreach (var markup in this.m_render_markups) {
                    List<Point2D> points = new List<Point2D>();
                    // Deltas are measured from the previous drag point, not from the start. From
                    // anchor (10,10), moving to (12,15) shifts by (2,5); moving on to (13,15) then
                    // shifts by (1,0).
                    double deltaX = point.X - this.m_begin_point.X;
                    double deltaY = point.Y - this.m_begin_point.Y;
                    foreach (var old in markup.PointList) {
                        Point2D newValue = new Point2D(old.X + deltaX, old.Y + deltaY);
                        points.Add(newValue);
                    }
                    markup.ReplacePoints(points);

                    // Backouts move with their area, so the cut-outs keep their place inside it.
                    if (markup.Type == MarkupType.Area) {
                        var source = markup as TakeoffPolygonMarkup;

                        foreach (var back in source.Backouts) {
                            points = new List<Point2D>();
                            foreach (var old in back.PointList) {
                                Point2D newValue = new Point2D(old.X + deltaX, old.Y + deltaY);
                                points.Add(newValue);
                            }
                            back.ReplacePoints(points);
                        }
                    }
                }
                // Resetting the anchor makes the next call apply only the new movement.
                m_begin_point = point;
            }
        }

        public override bool EndCommand(bool complete) {
            m_handle.RemoveCommand();
            TakeoffEvents.Instance.RaiseRequestEndDisableUndoEvent(null, EventArgs.Empty);

            // A drag that never moved, or a cancelled command, saves nothing and returns false.
            if (this.m_edit) {
                if (complete) {
                    TakeoffEvents.Instance.RaiseTakeoff2DBeginMarkupCreationEvent(null, EventArgs.Empty);

                    bool cancel = false;
                    List<long> copied_ids = new List<long>();

                    var tooltip = Application.Resources.TryGetString("TakeoffPlugin_Markup_Drag_Copy");
                    using (var prg = ProgressHelper.BeginProgress(tooltip, tooltip)) {
                        // create a new markups
                        DatabaseExecuteResult result = DatabaseUtilities.DBExecute(delegate (PelvotorConnection connection) {
                            using (var progress = ProgressHelper.BeginProgress(tooltip, tooltip)) {
                                var count = this.m_markups.Count;
                                int i = 0;
                                foreach (var k in this.m_markups) {
                                    // leftCount counts this item and the ones after it, so with
                                    // three items the shares passed are 1/3, 1/2 and 1.
                                    var leftCount = this.m_markups.Count - i;
                                    var shareProgress = 1d;
                                    if (leftCount != 0)
                                        shareProgress = 1d / leftCount;
                                    using (var subProgress = ProgressHelper.BeginSubProgress(progress.Progress, shareProgress)) {
                                        List<Takeoff2DMarkup> saveMarkups = new List<Takeoff2DMarkup>();
                                        // Each area markup is followed by its backouts in the
                                        // batch, so they are saved under the same item.
                                        foreach (var markup in k.Value) {
                                            saveMarkups.Add(markup);
                                            if (markup.Type == MarkupType.Area) {
                                                var paint = markup as TakeoffPolygonMarkup;

                                                foreach (var backout in paint.Backouts) {
                                                    saveMarkups.Add(backout);
                                                }
                                            }
                                        }

                                        subProgress.SubProgress.Update(0.1);
                                        // The batch save reports into the 0.1 to 0.8 span of this
                                        // item's sub-progress, after the 0.1 mark set just above.
                                        List<long> ids = Takeoff2DMarkup.Save(saveMarkups, k.Key, new ProgressVelocity(subProgress.SubProgress, 0.1, 0.8));
                                        copied_ids.AddRange(ids);
                                        subProgress.SubProgress.Update(1.0d);
                                        // Cancel is checked only after an item's batch is saved;
                                        // the rollback then drops all batches, so the ids in
                                        // copied_ids are not selected.
                                        if (subProgress.SubProgress.IsCanceled) {
                                            cancel = true;
                                            break;
                                        }
                                    }
                                    ++i;
                                }

                            }
                            if (cancel) {
                                return EndTransactionType.Rollback;
                            } else {
                                return EndTransactionType.Commit;
                            }
                        }, tooltip, DatabaseChangedAction.Reset);
                    }

                    m_delay_action = new DelayAction(() => {
                        Takeoff2DMarkupUtility.SetFocusOnViewerWindow();
                    }, 1);

                    // Selecting and announcing happen only after a save that was not cancelled and
                    // returned ids.
                    if (!cancel && copied_ids.Count > 0) {
                        List<Takeoff2DMarkup> markups = new List<Takeoff2DMarkup>();
                        foreach (var id in copied_ids) {
                            // Saved markups are read back from the manager by id, so the selection
                            // holds the stored objects.
                            var markup = this.m_manager.GetMarkup(id);
                            markups.Add(markup);
                        }
                        this.m_manager.SetMarkupSelectedExclusive(markups);

                        var evt_args = new Takeoff2DMarkupCreatedEventArgs();
                        foreach (var markup in markups) {
                            evt_args.AddMarkup(markup);
                        }
                        TakeoffEvents.Instance.RaiseTake2DMarkupCreatedEvent(null, evt_args);
                    }

                    // true is returned for any completed drag that moved, even one cancelled
                    // during saving.
                    return true;
                }
            }
            return false;
        }
    }
}
