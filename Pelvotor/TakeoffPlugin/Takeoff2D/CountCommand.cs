/*
 * Holds an unsaved count markup while the count tool is active. As soon as a point is placed, the
 * markup is saved under the current takeoff item, then selected and announced, and the count
 * status text is posted. A new item is created in the current group when none is current.
 */
using System;
using System.Collections.Generic;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using System.Windows;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D {
    using Application = Autodesk.Pelvotor.Api.Application;
    public class CountCommand : Takeoff2DCommand {
        private TakeoffCountMarkup m_markup;
        public CountCommand(Takeoff2DToolHandle handle, TakeoffMarkupManager manager) : base(handle, manager) {
            // -1 marks the markup as not yet stored.
            this.m_markup = new TakeoffCountMarkup(-1);
        }

        /// <summary>
        /// One click both adds the point and ends the command, so the count markup is saved with
        /// the point placed here.
        /// </summary>
        public void AddPoint(Point2D pt) {
            this.m_markup.AddPoint(pt);
            EndCommand(true);
        }

        public override bool EndCommand(bool complete) {
            m_handle.RemoveCommand();

            if (complete && this.m_markup != null) {
                bool createItem = false;
                long? itemId = -1;
                // id stays -1 unless the save inside the delegate runs, and that value decides
                // whether the selection and the event below happen.
                long id = -1;
                DatabaseUtilities.DBExecute(delegate (PelvotorConnection connection) {
                    itemId = Takeoff2DMarkup.GetCurrentItem();
                    if (!itemId.HasValue) {
                        createItem = true;
                        itemId = TakeoffUtilities.CreateTakeoffItem(connection, String.Empty, String.Empty, Takeoff2DMarkup.GetCurrentGroup());
                    }

                    id = Takeoff2DMarkup.Save(this.m_markup, itemId.Value);
                    
                    return EndTransactionType.Commit;
                }, Application.Resources.TryGetString("TakeoffPlugin_Markup_Create_Count"), DatabaseChangedAction.Reset);

                if (id != -1) {
                    if (createItem) {
                        SelectItem(itemId.Value);
                    }
                    var markup = this.m_manager.GetMarkup(id);
                    this.m_manager.SetMarkupSelectedExclusive(new Takeoff2DMarkup[] { markup });

                    var evt_args = new Takeoff2DMarkupCreatedEventArgs();
                    evt_args.AddMarkup(markup);

                    TakeoffEvents.Instance.RaiseTake2DMarkupCreatedEvent(null, evt_args);
                }
            }

            // The status text is posted even when the command is cancelled.
            var str = Application.Resources.TryGetString("TakeoffPlugin_Count_Status");
            TakeoffEvents.Instance.RaiseTakeoff2DMarkupAddTextToStatusBarEvent(this, new Takeoff2DMarkupAddTextToStatusBarEventArgs(str));

            return true;
        }

        /// <summary>
        /// The pending markup is offered for drawing while the tool is active.
        /// </summary>
        public override List<Takeoff2DMarkup> GetRenderMarkups() {
            var list = new List<Takeoff2DMarkup>();
            if(m_markup != null) {
                list.Add(m_markup);
            }

            return list;
        }

        public override Takeoff2DMarkup GetRenderMarkup() {
            return this.m_markup;
        }
    }
}
