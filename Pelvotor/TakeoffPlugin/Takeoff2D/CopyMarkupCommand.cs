/*
 * Takes a snapshot of the selected 2D markups as clones, grouped by the id of the item each
 * belongs to. On completion it hands the groups to the markup manager, which copies them onto the
 * active sheet. The snapshot is taken when the command is built, so a selection change after that
 * does not change what is copied.
 */
using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D {
    public class CopyMarkupCommand : Takeoff2DCommand {

        private Dictionary<long, List<Takeoff2DMarkup>> m_markups;
        public CopyMarkupCommand(Takeoff2DToolHandle handle, TakeoffMarkupManager manager) : base(handle, manager) {
            // With nothing selected the dictionary stays null, and EndCommand returns false.
            if (manager.SelectedMarkupCount > 0) {
                m_markups = new Dictionary<long, List<Takeoff2DMarkup>>();

                foreach (long id in manager.SelectedMarkupCollection) {
                    var markup = manager.GetMarkup(id);
                    var itemId = TakeoffUtilities.GetItemIDbyObjectID(markup.ObjectId);

                    var copied = markup.Clone();
                    if (!m_markups.ContainsKey(itemId)) {
                        m_markups.Add(itemId, new List<Takeoff2DMarkup>());
                    }
                    m_markups[itemId].Add(copied);

                    if (markup.Type == MarkupType.Area) {
                        var source = markup as TakeoffPolygonMarkup;
                        var target = copied as TakeoffPolygonMarkup;

                        // The backouts of an area markup are cloned one by one and attached to its
                        // copy, so the copied area keeps its cut-outs.
                        foreach (var back in source.Backouts) {
                            var clone_back = back.Clone() as TakeoffPolygonBackoutMarkup;
                            target.AddBackout(clone_back);
                        }
                    }
                }
            }
        }

        public override bool EndCommand(bool complete) {
            this.m_handle.RemoveCommand();
            if (complete && this.m_markups != null && this.m_markups.Count > 0) {
                // The active sheet's guid is turned into its row id, which is the target of the
                // copy.
                Guid activeSheetGuid = Application.MainDocument.ActiveSheet.Guid;
                long sheetId = LcTkConfigManager.Instance.GetSheetId().GetRowId(activeSheetGuid);
                m_manager.Copy(this.m_markups, sheetId);
                // true only when markups were handed over for copying.
                return true;
            }
            return false;
        }
    }
}
