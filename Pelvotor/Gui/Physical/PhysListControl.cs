/*
 * Base for list-backed controls whose WinForms control derives from ListControl. EventReceiver
 * turns ListSelectionArgs and ListControlArgs from the logic into calls on the abstract list
 * operations that each subclass implements, and passes any other event to its base. Init fills the
 * control from the logical list and applies its selected item. The default selection handler
 * reports only a new selection, not a deselection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Physical 
{
    public abstract class PhysListControl : PhysEditControl
    {
        /// <summary>
        /// Redeclared abstract so each list subclass must create its own base control.
        /// </summary>
        protected abstract override void  SetBaseControl();

        public abstract void InsertItem (IListItem listItem, int pos);
        public abstract void InsertRange(List<IListItem> listItems, int pos);
        public abstract void RemoveItem(IListItem listItem);
        public abstract void RemoveRange(int startPos, int count);
        public abstract void ReplaceItem(IListItem newItem, int pos);
        public abstract void Clear ();

        public abstract void SetSelected(IListItem item, bool selected);

        protected abstract int IndexOf(IListItem itemText);

        protected override void ConnectBaseControl() {
            ListControl lstControl = baseControl as ListControl;
            // Requires baseControl to be a ListControl, so SetBaseControl must already have run.
            lstControl.SelectedValueChanged += OnSelectionChanged;

            base.ConnectBaseControl ();
        }

        public override void Init(ILogicalControl logic) {
            base.Init (logic);

            if (logic != null) {
                LogListControl logicList = logic as LogListControl;

                if (logicList != null) {
                    // Inserting at 0 into an empty control takes the append path in PhysListBox,
                    // so the logical items keep their order; the logical selected item is then
                    // applied.
                    InsertRange(new List<IListItem>(logicList.ListItems), 0);
                    SetSelected(logicList.SelectedItem, true);
                }
            }
        }

        public override void EventReceiver(object sender, EventArgs e) {
            if (e == null) throw new ArgumentNullException("e");

            ListSelectionArgs selArgs = e as ListSelectionArgs;

            if (selArgs != null) {
                SetSelected(selArgs.Item, selArgs.Selected);
            }
            else {
                ListControlArgs lstArgs = e as ListControlArgs;

                if (lstArgs != null) {
                    // The meaning of Value depends on Type: an IListItem for single-item events, a
                    // List<IListItem> for InsertRange, and the item count for RemoveRange, where
                    // Index is the start.
                    switch (lstArgs.Type) {
                        case ListControlArgs.EventType.InsertItem:
                            InsertItem((IListItem)lstArgs.Value, lstArgs.Index);
                            break;
                        case ListControlArgs.EventType.InsertRange:
                            InsertRange((List<IListItem>)lstArgs.Value, lstArgs.Index);
                            break;
                        case ListControlArgs.EventType.RemoveItem:
                            RemoveItem((IListItem)lstArgs.Value);
                            break;
                        case ListControlArgs.EventType.RemoveRange:
                            RemoveRange(lstArgs.Index, (int)lstArgs.Value);
                            break;
                        case ListControlArgs.EventType.ReplaceItem:
                            ReplaceItem((IListItem)lstArgs.Value, lstArgs.Index);
                            break;
                        case ListControlArgs.EventType.Clear:
                            Clear();
                            break;
                        case ListControlArgs.EventType.MoveItem:
                            // MoveItem is accepted but changes nothing.
                            break;
                    }
                }
                else {
                    base.EventReceiver (sender, e);
                }
            }
        }

        protected virtual void OnSelectionChanged(object o, EventArgs args) {
            ListControl lstControl = baseControl as ListControl;

            // SelectedIndex -1 means nothing is selected, so no event is raised.
            if (lstControl.SelectedIndex != -1) {
                IListItem item = (IListItem)lstControl.SelectedValue;

               // Selection event from underlying control is still triggered even without selection
               // Therefore a value change of -1 to -1 will NOT trigger change conditions in the base control
               // Therefore, clearing the box for a Combo list may not fire proper conditions if the logical list
               // condition intended it to be cleared (clear index == 0)

               if (item == null) {
                   item = new NWListItem(lstControl.SelectedValue.ToString());
               }

                OnBaseControlEvent(this, new ListSelectionArgs(item, true));
            }
        }
    }
}
