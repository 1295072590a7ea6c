/*
 * Binds a logical check box to a Windows Forms CheckBox, translating between the toolkit's
 * ButtonStyle and NWCheckState values and the control's Appearance and CheckState. SetBaseControl
 * creates the control, and ConnectBaseControl hooks its CheckStateChanged event, which is
 * forwarded out as CheckArgs through OnBaseControlEvent. Init copies style, tri-state and check
 * state from a LogCheckBox. EventReceiver applies incoming CheckArgs, NWTriStateArgs and
 * NWButtonStyleArgs, and passes any other argument type on to PhysButton.
 */
using System;

using PelvoTor.Gui.Events;
using PelvoTor.Gui.Logic;

using BaseCheckBox = System.Windows.Forms.CheckBox;
using CbCheckState = System.Windows.Forms.CheckState;
using CbAppearance = System.Windows.Forms.Appearance;

namespace PelvoTor.Gui.Physical
{
    public class PhysCheckBox : PhysButton
    {
        #region Public Accessors
        //
        // STYLE
        // 
        public ButtonStyle Style
        {
            get
            {
                // The cast relies on SetBaseControl having stored a CheckBox in baseControl.
                BaseCheckBox cb = (BaseCheckBox)baseControl;
                // Only Appearance.Normal maps to Normal; any other appearance reads back as
                // Button.
                return (cb.Appearance == CbAppearance.Normal ? ButtonStyle.Normal : ButtonStyle.Button);
            }

            protected set
            {
                BaseCheckBox cb = (BaseCheckBox)baseControl;
                // Only ButtonStyle.Button gives the button look; every other style value becomes
                // Normal.
                cb.Appearance = (value == ButtonStyle.Button ? CbAppearance.Button : CbAppearance.Normal);
            }
        }

        // 
        // TRI-STATE
        // 
        public bool TriState
        {
            get
            {
                BaseCheckBox cb = (BaseCheckBox)baseControl;
                return cb.ThreeState;
            }

            protected set
            {
                BaseCheckBox cb = (BaseCheckBox)baseControl;
                cb.ThreeState = value;
            }
        }

        // 
        // CHECK STATE
        // 
        public NWCheckState CheckState
        {
            get
            {
                BaseCheckBox cb = (BaseCheckBox)baseControl;

                // Checked and Indeterminate map across directly; any other state reads as
                // Unchecked.
                switch (cb.CheckState)
                {
                    case CbCheckState.Checked: return NWCheckState.Checked;
                    case CbCheckState.Indeterminate: return NWCheckState.Indeterminate;
                    default: return NWCheckState.Unchecked;
                }
            }
            
            set
            {
                // Convert from abstract to base (Microsoft) class
                BaseCheckBox cb = (BaseCheckBox)baseControl;
                CbCheckState cbCheckState;

                switch (value)
                {
                    case NWCheckState.Checked: cbCheckState = CbCheckState.Checked; break;
                    case NWCheckState.Indeterminate: cbCheckState = CbCheckState.Indeterminate; break;
                    // Any NWCheckState other than Checked or Indeterminate is written to the
                    // control as Unchecked.
                    default: cbCheckState = CbCheckState.Unchecked; break;
                }

                // Only set if we have actually changed the value.
                if (cbCheckState != cb.CheckState)
                {
                    cb.CheckState = cbCheckState;
                }
            }
        }
        #endregion
        

        #region Implementation of BaseControl 
        /******************************************************
         * Implementation of BaseControl 
         ******************************************************/
        protected override void SetBaseControl()
        {
            baseControl = new BaseCheckBox();
        }
        protected override void ConnectBaseControl()
        {
            BaseCheckBox cb = (BaseCheckBox)baseControl;
            // Every change to the control's CheckState, whether made by the user or by the
            // CheckState setter, reaches OnCheckStateChanged.
            cb.CheckStateChanged += new EventHandler(OnCheckStateChanged);
            base.ConnectBaseControl();
        }
        #endregion


        #region Init & Receive
        /******************************************************
         * INIT & RECEIVE
         ******************************************************/
        public override void Init(Interface.ILogicalControl logic)
        {
            // Logic that is not a LogCheckBox gets only the base initialization.
            LogCheckBox lcb = logic as LogCheckBox;

            if (lcb != null)
            {
                //
                // Set immaterial properties first. As a general rule we set style
                // early as this can have the affect of altering borders
                // and resizing the control prior to its initialization.
                //
                Style = lcb.Style;
            }

            // now initialize the base class portions
            base.Init(logic);


            //
            // And now initialize the particular state 
            // Make sure we generate the events LAST!!
            // 
            if (lcb != null)
            {
                // Setting CheckState can raise CheckStateChanged and send CheckArgs out, so it is
                // applied only after base.Init has finished; Style is then written a second time,
                // after the base initialization.
                TriState = lcb.TriState;
                CheckState = lcb.CheckState;
                Style = lcb.Style;
            }
        }


        /// <summary>
        /// The first matching argument type is applied and the method returns, so these three
        /// argument kinds never reach the base receiver; a null argument throws.
        /// </summary>
        public override void EventReceiver(object sender, EventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            // Check State Arguments
            CheckArgs ca = e as CheckArgs;
            if (ca != null)
            {
                // If the value actually changes, the control raises CheckStateChanged, and a
                // CheckArgs is sent back out through OnCheckStateChanged.
                CheckState = ca.CheckState;
                return;
            }

            // TriState Arguments
            NWTriStateArgs tsa = e as NWTriStateArgs;
            if (tsa != null)
            {
                TriState = tsa.TriState;
                return;
            }

            // Style Arguments
            NWButtonStyleArgs bsa = e as NWButtonStyleArgs;
            if (bsa != null)
            {
                Style = bsa.Style;
                return;
            }

            // End of checking for inherited arguments
            base.EventReceiver(sender, e);
        }
        #endregion


        #region Events
        /******************************************************
         * EVENTS
         ******************************************************/
        protected virtual void OnCheckStateChanged(object sender, EventArgs e)
        {
            // The outgoing args carry the state read back from the control after the change,
            // mapped to NWCheckState.
            OnBaseControlEvent(this, new CheckArgs(CheckState));
        }

        #endregion
    }
}
