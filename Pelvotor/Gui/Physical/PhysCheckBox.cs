namespace Autodesk.Pelvotor.Gui.Physical
{
    using System;
    using System.Windows.Forms;

    using Autodesk.Pelvotor.Gui.Logic;
    using Autodesk.Pelvotor.Gui.Interface;
    using Autodesk.Pelvotor.Gui.Events;

    /// <summary>
    /// Implementation of a checkbox.
    /// </summary>
    public class PhysCheckBox : PhysButton
    {
        #region Protected Methods
        /// <summary>
        /// Assemles all components of the basic controls.
        /// </summary>
        protected override void SetBaseControl()
        {
            // The checkbox keeps its default size; unlike the button, no DPI minimum is set.
            baseControl = new CheckBox();
        }

        /// <summary>
        /// Connects all components of the basic controls.
        /// </summary>
        protected override void ConnectBaseControl()
        {
            CheckBox cBox = baseControl as CheckBox;
            cBox.CheckStateChanged += new EventHandler(OnCheckStateChanged);

            base.ConnectBaseControl();
        }

        /// <summary>
        /// Initializes the control with the corresponding logical control.
        /// </summary>
        /// <param name="logic">the associated logical control object.</param>
        public override void Init(ILogicalControl logic)
        {
            // Style is applied before base initialisation so the base sizing runs against the
            // right appearance, and applied again after it in case base initialisation changed it.
            LogCheckBox lCheckBox = logic as LogCheckBox;

            if (lCheckBox != null)
                Style = lCheckBox.Style;

            base.Init(logic);

            if (lCheckBox != null)
            {
                // TriState is set before CheckState so an Indeterminate state is accepted by a
                // three-state box.
                TriState     = lCheckBox.TriState;
                CheckState   = lCheckBox.CheckState;
                Style        = lCheckBox.Style;
            }
        }

        /// <summary>
        /// A event of the logical counterpart of this control is processed.
        /// </summary>
        /// <param name="sender">the source sending the event.</param>
        /// <param name="e">information about the changed setting.</param>
        public override void EventReceiver(object sender, EventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException("e");

            // Check, tri-state and style events are handled here; everything else falls through to
            // the button, which handles image, position and alignment.
            CheckArgs ca = e as CheckArgs;
            if (ca != null)
            {
                this.CheckState = ca.CheckState;
                return;
            }

            NWTriStateArgs tsa = e as NWTriStateArgs;
            if (tsa != null)
            {
                this.TriState = tsa.TriState;
                return;
            }

            NWButtonStyleArgs ba = e as NWButtonStyleArgs;
            if (ba != null)
            {
                this.Style = ba.Style;
                return;
            }

            // let the base class deal with all other cases
            base.EventReceiver(sender, e);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets/sets the style of the control - either as button or as default-checkbox.
        /// </summary>
        public ButtonStyle Style
        {
            // Any style other than CheckBox draws the control as a toggle button.
            protected set
            {
                CheckBox cBox = baseControl as CheckBox;

                if (value == ButtonStyle.Normal)
                {
                    cBox.Appearance = Appearance.Normal;
                }
                else
                {
                    cBox.Appearance = Appearance.Button;
                }
            }

            get
            {
                CheckBox cBox = baseControl as CheckBox;

                if (cBox.Appearance == Appearance.Normal)
                    return ButtonStyle.Normal;
                else
                    return ButtonStyle.Button;
            }
        }

        /// <summary>
        /// Is this should be a TriState CheckBox
        /// </summary>
        public bool TriState
        {
            protected set
            {
                CheckBox cBox = baseControl as CheckBox;
                cBox.ThreeState = value;
            }
            get
            {
                CheckBox cBox = baseControl as CheckBox;
                return cBox.ThreeState;
            }
        }

        /// <summary>
        /// Get/Set the check state
        /// </summary>
        public NWCheckState CheckState
        {
            set
            {
                CheckBox cBox = baseControl as CheckBox;

                System.Windows.Forms.CheckState chkState;

                // Unknown states fall back to Unchecked.
                switch (value)
                {
                    case NWCheckState.Checked:
                        chkState = System.Windows.Forms.CheckState.Checked;
                        break;
                    case NWCheckState.Indeterminate:
                        chkState = System.Windows.Forms.CheckState.Indeterminate;
                        break;
                    default:
                        chkState = System.Windows.Forms.CheckState.Unchecked;
                        break;
                }

                // Writing only on a real change avoids raising CheckStateChanged, which would echo
                // the state back to the logical control.
                if (chkState != cBox.CheckState)
                    cBox.CheckState = chkState;
            }
            get
            {
                CheckBox cBox = baseControl as CheckBox;

                switch (cBox.CheckState)
                {
                    case System.Windows.Forms.CheckState.Checked:
                        return NWCheckState.Checked;
                    case System.Windows.Forms.CheckState.Indeterminate:
                        return NWCheckState.Indeterminate;
                    default:
                        return NWCheckState.Unchecked;
                }
            }
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// Callback for the CheckStateChanged event.
        /// </summary>
        /// <param name="o">the source of the event.</param>
        /// <param name="e">additional information.</param>
        protected virtual void OnCheckStateChanged(object o, EventArgs e)
        {
            // Fires for changes from either side; the value sent is read back through the mapped
            // getter.
            OnBaseControlEvent(this, new CheckArgs(this.CheckState));
        }
        #endregion
    }
}
