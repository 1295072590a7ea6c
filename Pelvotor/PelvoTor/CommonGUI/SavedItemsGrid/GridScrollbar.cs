using System.Windows.Forms;
using PelvoTor.Gui;
using PelvoTor.Gui.WinformsWrappers;
using System.Runtime.CompilerServices;

namespace PelvoTor.CommonGUI.SavedItemsGrid
{
    public partial class Grid<SavedType>
    {
        class GridScrollbar : VScrollBar
        {
            /// <summary>
            /// Make sure the parent has the keyboard focus (so that the keyboard shortcuts are
            /// processed appropriately). At the moment, the list should be keyboard driven
            /// and mouse only permits expanding / collapsing and moving the selection...
            /// </summary>
            public override bool PreProcessMessage(ref Message msg)
            {
                // Intercepts messages so that the owning grid keeps keyboard focus.
                switch (msg.Msg)
                {
                    case (int)WMessages.WM_NCLBUTTONUP:
                        {
                            // Hand the focus back to the parent and swallow the message.
                            Parent.Focus();
                            // Returning true marks the message as handled, so the scroll bar does
                            // not process it any further.
                            return true;
                        }
                    case (int)WMessages.WM_KEYUP:
                        {
                            Parent.Focus();
                            // Key releases on the scroll bar are forwarded to the grid's key
                            // handling, so navigation keys still work after the scroll bar is
                            // clicked.
                            Keys key = (Keys)(msg.WParam.ToInt32());
                            // Throws if no handler is attached. The grid constructor always
                            // attaches one.
                            KeyUpEvent(this, new KeyEventArgs(key));
                            return true;
                        }
                    default:
                        {
                            break;
                        }
                }

                return base.PreProcessMessage(ref msg);
            }

            public event System.Windows.Forms.KeyEventHandler KeyUpEvent;
        }
    }
}
