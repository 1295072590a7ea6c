/*
 * Base class for handles that own a list of child control handles inside a container control.
 * AddControl, usually reached through MakeControl, wraps a child's control with a lock icon when
 * one applies. It also adds a separate label unless the child shows its text inline, and records a
 * ControlHandleLayout. Refresh, option retargeting, selection and label sizing all walk that list
 * in the order children were added. During Refresh, each child not flagged invalid gets a fresh
 * RefreshState seeded with its label text, and every label is collected into settings.Labels.
 */
namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    using Autodesk.Pelvotor.Api;
    using Autodesk.Pelvotor.Api.Interop;
    using Autodesk.Pelvotor.Gui.Common;
    using Autodesk.Pelvotor.Gui.Logic;
    using System;
    using System.Collections.Generic;

    public abstract class SetControlHandle<ControlType> : ControlHandleT<ControlType> where ControlType: LogContainer
    {
        /// <summary>
        /// Holds the children in the order they were added. ControlEnumerator walks this list by
        /// default.
        /// </summary>
        private List<ControlHandleLayout> m_child_controls = new List<ControlHandleLayout>();

        public SetControlHandle(Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option optSet, CreateSettings fromSettings) : base(optSet, fromSettings)
        {
        }

        public SetControlHandle(Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option optSet, CreateSettings fromSettings, string controlId) : base(optSet, fromSettings, controlId)
        {
        }

        public virtual ControlHandleLayout AddControl(ControlHandle controlHandle, CreateSettings settings)
        {
            // A child with no control is skipped and yields null, which MakeControl passes on to
            // its caller.
            if (controlHandle.Control == null)
            {
                return null;
            }
            LogContainer myControl = base.MyControl;
            LogControl lockedControl = this.CreateLockedControl(controlHandle, settings);
            // The container receives the possibly lock-wrapped control, which is not always the
            // child's own control.
            myControl.AddControl(lockedControl);
            LogLabel label = null;
            LcUOptionSet parentSet = controlHandle.Option.GetParentSet(settings.Lock);
            // Flag 0x10 in the parent set marks an inline label. The text is put into the control
            // itself when it is a labeled control, and no separate label is made.
            if ((parentSet != null) && ((parentSet.GetFlags(controlHandle.Option.Index) & 0x10L) != 0L))
            {
                LogLabeledControl labeledControl = controlHandle.Control as LogLabeledControl;
                if (labeledControl != null)
                {
                    labeledControl.Text = controlHandle.LabelText;
                }
            }
            else if (!string.IsNullOrEmpty(controlHandle.LabelText))
            {
                // A separate label is only made when the label text is not empty.
                label = new LogLabel();
                label.Text = controlHandle.LabelText;
                myControl.AddControl(label);
            }
            ControlHandleLayout layout = new ControlHandleLayout(controlHandle, lockedControl, label);
            this.m_child_controls.Add(layout);
            return layout;
        }

        private LogControl CreateLockedControl(ControlHandle ctrlHandle, CreateSettings settings)
        {
            LogControl control = ctrlHandle.Control;
            // When a lock icon applies, the control and the icon are paired into one control.
            LogImageControl lockIcon = LockIcon.TryCreateLockIconControl(ctrlHandle, settings);
            if (lockIcon != null)
            {
                control = new LogControlPair(ctrlHandle.Control, lockIcon);
            }
            return control;
        }

        /// <summary>
        /// Measures each of this handle's own labels in the dialog font and returns the widest, in
        /// pixels. It returns 0 when there are no labels.
        /// </summary>
        public virtual int FindWidestLabel()
        {
            int val = 0;
            IEnumerator<ControlHandleLayout> enumerator = this.ControlEnumerator;
            enumerator.Reset();
            while (enumerator.MoveNext())
            {
                ControlHandleLayout current = enumerator.Current;
                if (current.Label != null)
                {
                    int width = System.Windows.Forms.TextRenderer.MeasureText(current.Label.Text, DisplaySettings.DialogFont).Width;
                    if (width > val)
                    {
                        val = width;
                    }
                }
            }
            return val;
        }

        protected ControlHandleLayout MakeControl(Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option opt, CreateSettings settings)
        {
            // The factory is asked for a control at within-pane level. Null means the option gets
            // no control.
            Autodesk.Pelvotor.Gui.Common.OptionsEditor.ControlHandle controlHandle = settings.CreateControl(opt, ControlFactory.eLevel.eWITHIN_PANE);
            if (controlHandle == null)
            {
                return null;
            }
            return this.AddControl(controlHandle, settings);
        }

        protected Autodesk.Pelvotor.Api.Interop.LcUOptionSet MySet(LcUOptionLock olock)
        {
            return base.Option.GetAsSet(olock);
        }

        /// <summary>
        /// After this handle moves to a new option, each child is moved to the option with the same
        /// index under the new owner path and index. For example, a child at index 3 follows to
        /// index 3 of the new set.
        /// </summary>
        protected override void SetNewOptionDerived()
        {
            base.SetNewOptionDerived();
            int index = this.Option.Index;
            string ownerPath = this.Option.OwnerPath;
            IEnumerator<ControlHandleLayout> enumerator = this.ControlEnumerator;
            enumerator.Reset();
            while (enumerator.MoveNext())
            {
                Autodesk.Pelvotor.Gui.Common.OptionsEditor.ControlHandle controlHandle = enumerator.Current.ControlHandle;
                Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option option = controlHandle.Option;
                Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option opt = Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option.CreateHandle(ownerPath, index, option.Index, this.Option.Root);
                controlHandle.SetNewOption(opt);
            }
        }

        public virtual void SetLabelWidth(int width)
        {
            IEnumerator<ControlHandleLayout> enumerator = this.ControlEnumerator;
            enumerator.Reset();
            while (enumerator.MoveNext())
            {
                ControlHandleLayout current = enumerator.Current;
                if (current.Label != null)
                {
                    current.Label.Size = new System.Drawing.Size(width, current.Label.Size.Height);
                }
            }
        }

        /// <summary>
        /// Tries this handle first, then each child in order, and stops at the first that accepts.
        /// </summary>
        public override bool TrySelectOption(Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option opt)
        {
            if (base.TrySelectOption(opt))
            {
                return true;
            }
            int count = this.m_child_controls.Count;
            for (int i = 0; i != count; i++)
            {
                if (this.m_child_controls[i].ControlHandle.TrySelectOption(opt))
                {
                    return true;
                }
            }
            return false;
        }

        public override void Refresh(CreateSettings settings, RefreshState stateSettings)
        {
            int count = this.m_child_controls.Count;
            this.Option.GetAsSet(settings.Lock);
            for (int i = 0; i != count; i++)
            {
                ControlHandleLayout layout = this.m_child_controls[i];
                LogLabel label = layout.Label;
                // Children flagged invalid are not refreshed, so their control keeps its current
                // content. Their label is still collected below.
                if (!base.ChangeManager.GetIsInvalid(layout.ControlHandle))
                {
                    RefreshState state = new RefreshState();
                    if (label != null)
                    {
                        state.Label = label.Text;
                    }
                    // The child may rewrite the label text and the enabled flag in state.
                    layout.ControlHandle.Refresh(settings, state);
                    // Clears any error display once the child has refreshed.
                    layout.ControlHandle.Control.ShowError = false;
                    string newLabel = state.Label;
                    // The label text is only reassigned when it actually changed.
                    if ((label != null) && (newLabel != label.Text))
                    {
                        label.Text = newLabel;
                    }
                    layout.ControlHandle.Control.Enabled = state.Enabled;
                    if (layout.Label != null)
                    {
                        layout.Label.Enabled = state.Enabled;
                    }
                }
                if (label != null)
                {
                    settings.Labels.Add(label);
                }
            }
        }

        /// <summary>
        /// Each call returns a new enumerator over the child list. Overrides can change what the
        /// label and option walks visit.
        /// </summary>
        public virtual IEnumerator<ControlHandleLayout> ControlEnumerator
        {
            get
            {
                return this.m_child_controls.GetEnumerator();
            }
        }
    }
}
