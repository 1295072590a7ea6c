using System;
using System.Windows.Forms;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Events;
using PelvoTor.Gui.Interface;

namespace PelvoTor.Gui.Physical
{
    /// <summary>
    ///          A Radio button that can be linked to a logical radio button.
    /// 
    /// Remarks
    ///          
    ///          A radio button is similar to a normal check box (where the user can 
    ///          turn multiple options on/off) except that only one item can be 
    ///          checked in each group of radio buttons.
    /// </summary>
    public class PhysRadioButton : PhysButton
    {
        #region Physical Control Implementation Methods

        /// <summary>
        ///          Creates a new RadioButton to serve as the base class.
        /// </summary>
        protected override void SetBaseControl()
        {
            // Every cast of baseControl to RadioButton in this class depends on this override
            // having created it.
            baseControl = new RadioButton();
        }

        /// <summary>
        ///          Connects the base control so it sends event notifications.
        /// </summary>
        protected override void ConnectBaseControl()
        {
            // Set up the event naming.
            RadioButton button = baseControl as RadioButton;
            // Subscribes before base.ConnectBaseControl so radio-button check changes reach
            // OnChecked.
            button.CheckedChanged += OnChecked;            
            base.ConnectBaseControl();
        }

        /// <summary>
        ///          Physically initializes the control with the correct contents etc.
        /// </summary>
        /// <param name="logic">
        ///          The logic control that sets up the initialization.
        /// </param>
        public override void Init(ILogicalControl logic)
        {
            // When logic is not a LogRadioButton, Style and Checked keep the control's own values
            // and only the base initialization runs.
            LogRadioButton lButton = logic as LogRadioButton;
            if (lButton != null)
            {
                // Style is applied before base.Init connects the button to its options group.
                Style = lButton.Style;
            }

            // Checked is set only after the button is connected to its group, so checking it can
            // affect the group.
            base.Init(logic); // will connect to options group

            if (lButton != null)
            {
                // Setting Checked raises CheckedChanged, which calls OnChecked and sends a
                // CheckArgs event back out.
                Checked = lButton.Checked;
            }
        }

        /// <summary>
        ///          Receives an event from the logical control and then reflects it 
        ///          in the physical controller.
        /// 
        /// Remarks
        ///          
        ///          This only handles the events the logic control handles.
        /// </summary>
        /// <param name="sender">The object sending the event.</param>
        /// <param name="e">The event arguments.</param>
        public override void EventReceiver(object sender, EventArgs e)
        {
            // A null argument throws here rather than being passed on to the base class.
            if (e == null)
                throw new ArgumentNullException("e");

            // Check the argument type.
            CheckArgs checkArg = e as CheckArgs;

            // Is this a checked events?
            if (checkArg != null)
            {
                // Yes - so just inverse-reflect it.
                Checked = (checkArg.CheckState == NWCheckState.Checked);
            }
            else
            {
                // check if the event was to change the apearance of the button
                NWButtonStyleArgs styleArgs = e as NWButtonStyleArgs;
                // Anything other than a check or style event goes to the base class.
                if (styleArgs != null)
                {
                    Style = styleArgs.Style;
                }
                else
                {
                    // Let the base class deal with anything else.
                    base.EventReceiver(sender, e);
                }
            }
        }

        #endregion

        #region Specific Radio Button Methods

        /// <summary>
        ///          Gets or sets the applied button style.
        /// </summary>
        public ButtonStyle Style
        {
            get
            {
                RadioButton radioButton = (baseControl as RadioButton);
                // Only Appearance.Normal maps to Normal; every other appearance reports Button.
                if (radioButton.Appearance == Appearance.Normal)
                    return ButtonStyle.Normal;
                return ButtonStyle.Button;
            }
            protected set
            {
                RadioButton radioButton = (baseControl as RadioButton);
                // Any value other than Button, including values outside the enum, gives the normal
                // appearance.
                if (value == ButtonStyle.Button)
                    radioButton.Appearance = Appearance.Button;
                else
                    radioButton.Appearance = Appearance.Normal;
            }
        }

        /// <summary>
        ///          Gets or sets whether the radio button is checked.
        /// 
        /// Remarks
        ///          
        ///          This is the central thing in a radio button's appearance. When 
        ///          set to true it indicates that the user has picked this choice.
        /// </summary>
        public bool Checked
        {
            get
            {
                RadioButton button = baseControl as RadioButton;
                return button.Checked;
            }
            set
            {
                RadioButton button = baseControl as RadioButton;
                button.Checked = value;
            }
        }

        /// <summary>
        /// Runs on both check and uncheck, so when another button in the group is selected the one
        /// losing the check reports Unchecked.
        /// </summary>
        protected virtual void OnChecked(object sender, EventArgs e)
        {
            // Propagate the event.
            RadioButton button = baseControl as RadioButton;
            // A RadioButton has only two states, so Unchecked is the default whenever it is not
            // checked.
            NWCheckState checkState = NWCheckState.Unchecked;
            if (button.Checked)
            {
                checkState = NWCheckState.Checked;
            }
            OnBaseControlEvent(this, new CheckArgs(checkState));
        }

        #endregion
    }
}
