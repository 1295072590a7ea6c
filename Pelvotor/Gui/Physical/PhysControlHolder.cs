/*
 * Shows a logical control inside a holder control. Init copies the scroll setting and the child
 * from a LogControlHolder. Later ControlHolderArgs events swap the child or toggle scrolling. Any
 * other event goes to the base class.
 */
using System;
using System.Windows.Forms;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.WinformsWrappers;

namespace Autodesk.Pelvotor.Gui.Physical
{
    public class PhysControlHolder : PhysControl
    {
        protected override void SetBaseControl()
        {
            this.baseControl = new NWControlHolderBase();
        }

        /// <summary>
        /// Zero padding lets the hosted child use the holder's full area.
        /// </summary>
        protected override void SetControlStyle()
        {
            this.SetPadding(0);
        }

        protected override void ConnectBaseControl()
        {
            base.ConnectBaseControl();
        }

        public override void Init(ILogicalControl logic)
        {
            base.Init(logic);

            NWControlHolderBase ch = this.baseControl as NWControlHolderBase;
            LogControlHolder lch = logic as LogControlHolder;
            if (lch != null)
            {
                ch.AutoScroll = lch.AutoScroll;
                // A null ChildControl leaves the holder's current child in place rather than
                // clearing it.
                if (lch.ChildControl != null)
                {
                    ch.Control = lch.ChildControl;
                }
            }
        }

        /// <summary>
        /// ControlHolderArgs always returns here, even when its Type matches neither case, so such
        /// events never reach the base class.
        /// </summary>
        public override void EventReceiver(object sender, System.EventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException("e");

            NWControlHolderBase ch = this.baseControl as NWControlHolderBase;
            ControlHolderArgs ca = e as ControlHolderArgs;
            if (ca != null)
            {
                switch (ca.Type)
                {
                    case ControlHolderArgs.EventType.ControlChanged:
                    {
                        // A Value that is not a LogControl arrives as null and is assigned as the
                        // child.
                        LogControl child = ca.Value as LogControl;
                        ch.Control = child;
                        break;
                    }
                    case ControlHolderArgs.EventType.AutoScroll:
                    {
                        // Value must be a boxed bool, or this cast throws InvalidCastException.
                        ch.AutoScroll = (bool)ca.Value;
                        break;
                    }
                }
                return;
            }

            // let the base class deal with all other cases
            base.EventReceiver(sender, e);
        }

    }
}
