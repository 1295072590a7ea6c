/*
 * Hosts an NWTreeCombo for a logical tree combo. Init copies the text, the drop-down size and the
 * tree view from the logical side, EventReceiver applies later changes, and native drop-down
 * events go upward as DropDownArgs through OnBaseControlEvent. The tree view comes from the
 * logical tree control's InitializeControl, so replacing the tree means building a new native
 * view.
 */
using System;

using System.Windows.Forms;

using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Events;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.WinformsWrappers;

namespace PelvoTor.Gui.Physical {
    public class PhysTreeCombo : PhysControl {
        protected override void SetBaseControl() {
            NWTreeCombo combo = new NWTreeCombo();
            baseControl = combo;
            // Handlers are attached as the control is created, before Init runs.
            combo.BeforeDropDown += OnBeforeDropDown;
            combo.DropDown += OnDropDown;
            combo.DropDownClosed += OnDropDownClosed;
            combo.NullSelection += OnNullSelection;
        }

        protected override void ConnectBaseControl() {
            base.ConnectBaseControl();
        }

        public override void Init(ILogicalControl logic) {
            base.Init (logic);

            if (logic != null) {
                LogTreeCombo combo_logic = logic as LogTreeCombo;

                if (combo_logic != null) {
                    NWTreeCombo combo = baseControl as NWTreeCombo;

                    combo.Text = combo_logic.Text;

                    // Only a positive logical width overrides the control, and the result is
                    // written back so both sides agree. For example, a logical width of 0 keeps
                    // the combo's own width and copies it into the logic; height works the same
                    // way.
                    if (combo_logic.DropDownWidth > 0) {
                        combo.DropDownWidth = combo_logic.DropDownWidth;
                    }

                    combo_logic.DropDownWidth = combo.DropDownWidth;

                    if (combo_logic.DropDownHeight > 0) {
                        combo.DropDownHeight = combo_logic.DropDownHeight;
                    }

                    combo_logic.DropDownHeight = combo.DropDownHeight;

                    // Create the native tree view.
                    //--------------------------------
                    TreeView treeView = combo_logic.TreeControl.InitializeControl() as TreeView;

                    combo.TreeView = treeView;
                }
            }
        }

        public override void EventReceiver(object sender, EventArgs e) {
            if (e == null) {
                throw new ArgumentNullException("e");
            }

            NWTreeCombo combo = baseControl as NWTreeCombo;
            if (e is TreeComboArgs) {
                TreeComboArgs combo_event = e as TreeComboArgs;

                switch (combo_event.Type) {
                    case TreeComboArgs.EventType.TreeChange: {
                        LogTreeControl tree_control = combo_event.Value as LogTreeControl;

                        // Create the native tree view.
                        //--------------------------------
                        TreeView treeView = tree_control.InitializeControl() as TreeView;

                        combo.TreeView = treeView;
                        break;
                    }

                    case TreeComboArgs.EventType.DropDownWidth: {
                        // Non-positive sizes are ignored, which keeps the last valid width or
                        // height. Unlike Init, the value is not written back to the logic.
                        if ((int)combo_event.Value > 0) {
                            combo.DropDownWidth = (int)combo_event.Value;
                        }

                        break;
                    }

                    case TreeComboArgs.EventType.DropDownHeight: {
                        if ((int)combo_event.Value > 0) {
                            combo.DropDownHeight = (int)combo_event.Value;
                        }

                        break;
                    }
                }
            } else if (e is TextChangeArgs) {
                TextChangeArgs text_args = e as TextChangeArgs;

                combo.Text = text_args.Text;
            } else {
                base.EventReceiver(sender, e);
            }
        }

        void OnBeforeDropDown(object sender, System.ComponentModel.CancelEventArgs e) {
            // The current Cancel flag goes out with the event, and whatever the listener leaves in
            // args.Cancel is copied back, so the logical side can stop the drop-down from opening.
            DropDownArgs args = new DropDownArgs(DropDownArgs.EventType.BeforeDropDown, e.Cancel);

            OnBaseControlEvent(this, args);
            e.Cancel = args.Cancel;
        }

        void OnDropDown(object sender, EventArgs e) {
            // The parameterless DropDownArgs is used for the opening notice.
            OnBaseControlEvent(this, new DropDownArgs());
        }

        void OnDropDownClosed(object sender, EventArgs e) {
        }

        void OnNullSelection(object sender, EventArgs e) {
            // A null selection in the native combo is reported with its own DropDownArgs type.
            OnBaseControlEvent(this, new DropDownArgs(DropDownArgs.EventType.NullSelection));
        }
    }
}
