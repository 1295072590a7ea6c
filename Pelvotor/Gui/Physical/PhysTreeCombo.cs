using System;
using System.Windows.Forms;
using System.ComponentModel;

using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.WinformsWrappers;

namespace Autodesk.Pelvotor.Gui.Physical
{
    /// <summary>
    /// Implements a physical tree combo box.
    /// </summary>
    public class PhysTreeCombo : PhysControl
    {
        #region Create event handlers

        /// <summary>
        /// Define the basic behavior of the physical control. This is the
        /// underlying tree combo control.
        /// </summary>
        protected override void SetBaseControl()
        {
            // The events below are hooked here rather than in ConnectBaseControl, so they are
            // attached as soon as the control is created.
            NWTreeCombo tree_combo = new NWTreeCombo();
            this.baseControl = tree_combo;

            // Connect to events.
            tree_combo.BeforeDropDown +=
                new CancelEventHandler(this.OnBeforeDropDown);
            tree_combo.DropDown += new EventHandler(this.OnDropDown);
            tree_combo.NullSelection += new EventHandler(this.OnNullSelection);
        }

        /// <summary>
        /// Connect the base control so that it can send relevant events on.
        /// </summary>
        protected override void ConnectBaseControl()
        {
            // The tree combo adds nothing beyond the base connection; its own events are wired in
            // SetBaseControl.
            base.ConnectBaseControl();
        }

        #endregion

        #region Interface

        /// <summary>
        /// Called to set-up the control.
        /// </summary>
        public override void Init(ILogicalControl logic)
        {
            base.Init(logic);

            // Specialise for the tree combo box
            if (logic != null)
            {
                // Logical controls of any other type get only the base setup.
                LogTreeCombo logCombo = logic as LogTreeCombo;
                if (logCombo != null)
                {
                    NWTreeCombo phyCombo = this.baseControl as NWTreeCombo;

                    phyCombo.Text = logCombo.Text;

                    // A width of zero or less from the logical side means keep the physical
                    // default; either way the logical side is then given the width that is
                    // actually in effect.
                    if (logCombo.DropDownWidth > 0)
                    {
                        phyCombo.DropDownWidth = logCombo.DropDownWidth;
                    }
                    logCombo.DropDownWidth = phyCombo.DropDownWidth;

                    // As with the width, only a positive height overrides the default, and the
                    // height in effect is written back to the logical control.
                    if (logCombo.DropDownHeight > 0)
                    {
                        phyCombo.DropDownHeight = logCombo.DropDownHeight;
                    }
                    logCombo.DropDownHeight = phyCombo.DropDownHeight;

                    // The logical tree builds its own physical control, which the combo then shows
                    // as its drop-down.
                    TreeView nwTree = logCombo.TreeControl.InitializeControl() as TreeView;
                    phyCombo.TreeView = nwTree;
                }
            }
        }

        /// <summary>
        /// Entry point for event messages.
        /// </summary>
        /// <param name="sender">
        /// The sender of the event message.
        /// </param>
        /// <param name="e">
        /// The event arguments. This must be or derive from our NWEvents
        /// argument type.
        /// </param>
        public override void EventReceiver(object sender, EventArgs e)
        {
            // Check parameters
            if (e == null)
            {
                // Null arguments are rejected here, before any type checks run.
                throw new ArgumentNullException("e");
            }

            NWTreeCombo tree_combo = this.baseControl as NWTreeCombo;

            TreeComboArgs control_args = e as TreeComboArgs;
            if (control_args != null)
            {
                switch (control_args.Type)
                {
                    case TreeComboArgs.EventType.TreeChange:
                        {
                            // The value is not null-checked; a TreeChange event must carry a
                            // LogTreeControl.
                            LogTreeControl newTree = control_args.Value as LogTreeControl;
                            TreeView nwTree = newTree.InitializeControl() as TreeView;
                            tree_combo.TreeView = nwTree;
                        }
                        break;
                    case TreeComboArgs.EventType.DropDownWidth:
                        // Zero or negative sizes are ignored, which matches the rule used in Init.
                        if ((int)control_args.Value > 0)
                        {
                            tree_combo.DropDownWidth = (int)control_args.Value;
                        }
                        break;
                    case TreeComboArgs.EventType.DropDownHeight:
                        if ((int)control_args.Value > 0)
                        {
                            tree_combo.DropDownHeight = (int)control_args.Value;
                        }
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Plain text changes are applied straight to the combo's text.
                TextChangeArgs textChange = e as TextChangeArgs;
                if (textChange != null)
                {
                    tree_combo.Text = textChange.Text;
                }
                else
                {
                    // Pass all other messages to the base!
                    base.EventReceiver(sender, e);
                }
            }
        }

        #endregion

        #region Event summaries

        /// <summary>
        /// Before Drop Down event handler.
        /// </summary>
        /// <param name="sender">
        /// The sender of the event.
        /// </param>
        /// <param name="e">
        /// Event arguments.
        /// </param>
        private void OnBeforeDropDown(object sender, CancelEventArgs e)
        {
            // The current cancel state is passed to the logical layer, and whatever it sets is
            // copied back, so the logical side can stop the drop-down from opening.
            DropDownArgs nwArgs = new DropDownArgs(DropDownArgs.EventType.BeforeDropDown,
                e.Cancel);
            this.OnBaseControlEvent(this, nwArgs);
            e.Cancel = nwArgs.Cancel;
        }

        /// <summary>
        /// Drop Down event receiver. Squirt on to pelvotor for it to sort
        /// out.
        /// </summary>
        /// <param name="sender">
        /// The sender of the event.
        /// </param>
        /// <param name="e">
        /// Event arguments.
        /// </param>
        private void OnDropDown(object sender, EventArgs e)
        {
            this.OnBaseControlEvent(this, new DropDownArgs());
        }

        /// <summary>
        /// Tells the logical layer that the drop-down closed with nothing selected.
        /// </summary>
        private void OnNullSelection(object sender, EventArgs e)
        {
            this.OnBaseControlEvent(this, new DropDownArgs(DropDownArgs.EventType.NullSelection));
        }

        #endregion
    }
}
