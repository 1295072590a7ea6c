/*
 * Drives a ColorButtonBase toolkit control from a LogColorButton logic object and reports its
 * changes back. Init copies the logic's color and automatic-button settings into the control;
 * EventReceiver applies incoming ColorChangeArgs and ColorButtonArgs to it; the control's
 * SelectedColorChanged event goes out through OnColorChanged as a new ColorChangeArgs. Any
 * arguments not handled here are passed to the base class.
 */
using System;
using System.Drawing;
using PelvoTor.Gui.Events;
namespace PelvoTor.Gui.Physical
{
    public class PhysColorButton : PhysControl
    {
        protected override void SetBaseControl()
        {
            ToolkitWrappers.ColorButtonBase colBtn = new PelvoTor.Gui.ToolkitWrappers.ColorButtonBase();
            colBtn.UseColorName = false;

            baseControl = colBtn;
        }

        protected override void SetControlStyle()
        {
            // Locks the current size as the minimum, so layout cannot shrink the button below the
            // size it was created with.
            BaseCtrl.MinimumSize = BaseCtrl.Size;
        }

        protected override void ConnectBaseControl()
        {
            ToolkitWrappers.ColorButtonBase colBtn = baseControl as ToolkitWrappers.ColorButtonBase;

            // The handler is attached before the base class connects its own handlers.
            colBtn.SelectedColorChanged += new EventHandler(this.OnColorChanged);

            // let base do the rest
            base.ConnectBaseControl();
        }

        public override void Init(Interface.ILogicalControl logic)
        {
            base.Init(logic);

            if (logic != null)
            {
                ToolkitWrappers.ColorButtonBase colBtn = baseControl as ToolkitWrappers.ColorButtonBase;
                Logic.LogColorButton logColBtn = logic as Logic.LogColorButton;
                // A logic object that is not a LogColorButton leaves the control at its defaults
                // after the base Init.
                if (logColBtn != null)
                {
                    colBtn.SelectedColor = logColBtn.SelectedColor;
                    colBtn.ColorPicker.ShowAutomaticButton = logColBtn.ShowAutomaticButton;
                    // A null or empty text keeps the picker's existing automatic button text
                    // instead of clearing it.
                    if (!string.IsNullOrEmpty(logColBtn.AutomaticButtonText))
                    {
                        colBtn.ColorPicker.AutomaticButtonText = logColBtn.AutomaticButtonText;
                    }
                    colBtn.ColorPicker.AutomaticColor = logColBtn.AutomaticColor;
                }
            }
        }

        public override void EventReceiver(object sender, EventArgs e)
        {
            if (e == null)
                throw (new ArgumentNullException("e"));

            // button color
            ToolkitWrappers.ColorButtonBase colBtn = baseControl as ToolkitWrappers.ColorButtonBase;
            // color change event
            ColorChangeArgs evColor = e as ColorChangeArgs;
            // A color equal to the current one is not reapplied; it falls through, fails the
            // ColorButtonArgs cast and ends in base.EventReceiver.
            if (evColor != null && colBtn.SelectedColor != evColor.Color)
            {
                colBtn.SelectedColor = evColor.Color;
                return;
            }

            // color button args event
            ColorButtonArgs evColorBtn = e as ColorButtonArgs;
            if (evColorBtn != null)
            {
                switch (evColorBtn.Type)
                {
                    case PelvoTor.Gui.Events.ColorButtonArgs.EventType.ShowAutomaticButton:
                        // Value must hold the type that matches Type (bool, string or Color here),
                        // or the cast throws.
                        colBtn.ColorPicker.ShowAutomaticButton = (bool)evColorBtn.Value;
                        return;
                    case PelvoTor.Gui.Events.ColorButtonArgs.EventType.AutomaticButtonText:
                        colBtn.ColorPicker.AutomaticButtonText = (string)evColorBtn.Value;
                        return;
                    case PelvoTor.Gui.Events.ColorButtonArgs.EventType.AutomaticButtonColor:
                        colBtn.ColorPicker.AutomaticColor = (Color)evColorBtn.Value;
                        return;
                }
            }
            // Reached by other argument types and by ColorButtonArgs whose Type matches none of
            // the cases.
            base.EventReceiver(sender, e);
        }
        #region PhysColorButton Members
        /// <summary>
        /// Reads the control's current color, so listeners get the new value rather than the old
        /// one.
        /// </summary>
        public void OnColorChanged(object o, EventArgs e)
        {
            ToolkitWrappers.ColorButtonBase colBtn = baseControl as ToolkitWrappers.ColorButtonBase;
            // send out color change
            OnBaseControlEvent(this, new ColorChangeArgs(colBtn.SelectedColor));
        }
        #endregion
    }
}
