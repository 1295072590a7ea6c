namespace Autodesk.Pelvotor.Gui.Physical
{
    using System;
    using System.Windows;

    using Autodesk.Pelvotor.Gui.Logic;
    using Autodesk.Pelvotor.Gui.Events;
    using Autodesk.Pelvotor.Gui.Interface;

    /// <summary>
    /// Bridges a logical colour button to the toolkit colour button and forwards chosen colours
    /// back.
    /// </summary>
    public class PhysColorButton : PhysControl
    {
        #region Protected Methods
        /// <summary>
        /// Assemles all components of the basic controls.
        /// </summary>
        protected override void SetBaseControl()
        {
            ToolkitWrappers.ColorButtonBase cb = new ToolkitWrappers.ColorButtonBase();
            this.baseControl = cb;
        }

        /// <summary>
        /// Applies the control-style.
        /// </summary>
        protected override void SetControlStyle()
        {
            // The size at this point becomes the minimum, so layout can grow the button but never
            // shrink it.
            this.BaseCtrl.MinimumSize = this.BaseCtrl.Size;
        }

        /// <summary>
        /// Connects all components of the basic controls.
        /// </summary>
        protected override void ConnectBaseControl()
        {
            ToolkitWrappers.ColorButtonBase cb = baseControl as ToolkitWrappers.ColorButtonBase;
            cb.ColorSelected += new EventHandler(OnColorChanged);

            base.ConnectBaseControl();
        }

        /// <summary>
        /// Initializes the control with the corresponding logical control.
        /// </summary>
        /// <param name="logic">the associated logical control object.</param>
        public override void Init(ILogicalControl logic)
        {
            // Base initialisation runs first, then the logical colour is copied across.
            base.Init(logic);
            
            if (logic != null)
            {
                ToolkitWrappers.ColorButtonBase cb = baseControl as ToolkitWrappers.ColorButtonBase;
                LogColorButton ib = logic as LogColorButton;
                if (ib != null)
                    cb.SelectedColor = ib.SelectedColor;
            }
        }

        /// <summary>
        /// An event of the logical counterpart of this control is processed.
        /// </summary>
        /// <param name="sender">the source sending the event.</param>
        /// <param name="e">information about the changed setting.</param>
        public override void EventReceiver(object sender, EventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException("e");

            ToolkitWrappers.ColorButtonBase cb = baseControl as ToolkitWrappers.ColorButtonBase;

            ColorChangeArgs ca = e as ColorChangeArgs;
            if (ca != null)
            {
                // An equal colour is not written back, so no echo is raised; the event then falls
                // through to the base class instead of returning.
                if (cb.SelectedColor != ca.Color)
                {
                    cb.SelectedColor = ca.Color;
                    return;
                }
            }

            // let the base class deal with all other cases
            base.EventReceiver(sender, e);
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// Callback for the ColorChanged event.
        /// </summary>
        /// <param name="o">the source of the event.</param>
        /// <param name="e">additional information.</param>
        public void OnColorChanged(object o, EventArgs e)
        {
            ToolkitWrappers.ColorButtonBase colorButton = baseControl as ToolkitWrappers.ColorButtonBase;

            // The colour sent is read from the button after selection, not taken from the event
            // arguments.
            OnBaseControlEvent(this, new ColorChangeArgs(colorButton.SelectedColor));
        }
        #endregion
    }
}
