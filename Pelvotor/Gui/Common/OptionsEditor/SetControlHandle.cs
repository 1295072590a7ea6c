/*
 * Handles an option set whose control is a LogContainer. Each child option becomes a ControlHandle
 * through settings.CreateControl at pane level. That control may be paired with a lock icon, is
 * added to the container with an optional label, and is recorded in m_child_controls as a
 * ControlHandleLayout. The list then drives all later work. Refresh updates valid children and
 * gathers labels into settings.Labels, and SetNewOptionDerived rebinds children when the set's
 * option changes. FindWidestLabel and SetLabelWidth align labels, and TrySelectOption searches
 * children after the set itself. Children take part in these only if they were added through
 * AddControl.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using System.Collections.Generic;
using Autodesk.Pelvotor.Gui.Common.OptionsEditor;
using Autodesk.Pelvotor.Api.Controls;
using Autodesk.Pelvotor.Gui.Logic;
using System.Windows.Forms;
namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
	using PelvoTor.clr;
	public abstract class SetControlHandle<ControlType> : ControlHandleT<ControlType>
		where ControlType : LogContainer
	{
		/// <summary>
		/// Child layouts in the order they were added. Refresh, the enumerator and TrySelectOption
		/// all walk this list, and nothing here removes entries.
		/// </summary>
		List<ControlHandleLayout> m_child_controls = new List<ControlHandleLayout>();
		public SetControlHandle(Option optSet, CreateSettings fromSettings) : base(optSet, fromSettings) { }
		public SetControlHandle(Option optSet, CreateSettings fromSettings, string controlId) : base(optSet, fromSettings, controlId) { }

		protected LcUOptionSet MySet(LcUOptionLock olock)
		{
			return Option.GetAsSet(olock);
		}

		/// <summary>
		/// Returns null when the factory gives no control for the option at pane level, so callers
		/// must allow for a null layout.
		/// </summary>
		protected ControlHandleLayout MakeControl(Option opt, CreateSettings settings)
		{
			ControlHandle handle = settings.CreateControl(opt, ControlFactory.eLevel.eWITHIN_PANE);
			if (handle == null)
			{
				return null;
			}
			else
			{
				return AddControl(handle, settings);
			}
		}

		public virtual ControlHandleLayout AddControl(ControlHandle controlHandle, CreateSettings settings)
		{
			// A handle without a control is neither added to the container nor recorded in the
			// child list.
			if (controlHandle.Control == null)
				return null;
			LogContainer parentContainer = (LogContainer)MyControl;
			LogControl logicalControl = CreateLockedControl(controlHandle, settings);
			// The control goes into the container before any label, so a label created below comes
			// after its control in the container's order.
			parentContainer.AddControl(logicalControl);
			LogLabel labelControl = null;

			// Only show a LogLabel if there is an actual label to be had in the option and if 
			// there isn't one already...
			LcUOptionSet optionParent = controlHandle.Option.GetParentSet(settings.Lock);
			// When the parent set flags the option with eOPTF_PARENT_PROV_LABEL, no separate
			// LogLabel is made; a labeled control shows the text itself. Otherwise a LogLabel is
			// added only for non-empty label text.
			if (optionParent != null && (optionParent.GetFlags(controlHandle.Option.Index) & LcUOptionFlags.eOPTF_PARENT_PROV_LABEL) != 0)
			{
				LogLabeledControl LabeledControl = controlHandle.Control as LogLabeledControl;
				if (LabeledControl != null)
				{
					LabeledControl.Text = controlHandle.LabelText;
				}
			}
			else if (!string.IsNullOrEmpty(controlHandle.LabelText))
			{
				labelControl = new LogLabel();
				labelControl.Text = controlHandle.LabelText;
				parentContainer.AddControl(labelControl);
			}

			ControlHandleLayout layout_control = new ControlHandleLayout(controlHandle, logicalControl, labelControl);
			m_child_controls.Add(layout_control);
			return layout_control;
		}

		LogControl CreateLockedControl(ControlHandle ctrlHandle, CreateSettings settings)
		{
			// Without a lock icon the handle's own control is used; with one, the control and icon
			// are paired so they are added as one unit.
			LogControl LockedControl = ctrlHandle.Control;
			LogImageControl IconControl = LockIcon.TryCreateLockIconControl(ctrlHandle, settings);
			if (IconControl != null)
			{
				LockedControl = new LogControlPair(ctrlHandle.Control, IconControl);
			}
			return LockedControl;
		}

		protected override void SetNewOptionDerived()
		{
			base.SetNewOptionDerived();
			// Each child option is rebuilt from the set's new owner path and index, the child's
			// previous index and the root. Children keep their place in the set but point at the
			// new set.
			int newOptionIndex = Option.Index;
			string newOptionOwnerPath = Option.OwnerPath;

			IEnumerator<ControlHandleLayout> enumerator = ControlEnumerator;
			enumerator.Reset();
			while (enumerator.MoveNext())
			{
				ControlHandle handle = enumerator.Current.ControlHandle;
				Option oldOption = handle.Option;
				Option newOption = Option.CreateHandle(newOptionOwnerPath, newOptionIndex, oldOption.Index, Option.Root);
				handle.SetNewOption(newOption);
			}
		}

		public override void Refresh(CreateSettings settings, RefreshState stateSettings)
		{
			int num_handles = m_child_controls.Count;
			LcUOptionSet set = Option.GetAsSet(settings.Lock);
			for (int i = 0; i != num_handles; ++i)
			{
				ControlHandleLayout layout = m_child_controls[i];
				LogLabel label = layout.Label;
				// Children the ChangeManager marks invalid are skipped, so their enabled and error
				// display is left as it is; their labels are still collected below.
				if (!ChangeManager.GetIsInvalid(layout.ControlHandle))
				{
					// Fresh state is seeded with the current label text so the child can rewrite
					// it, as the spinner does when it appends units; the label is reassigned only
					// when the text changed.
					RefreshState state = new RefreshState();
					if (label != null)
					{
						state.Label = label.Text;
					}
					layout.ControlHandle.Refresh(settings, state);
					layout.ControlHandle.Control.ShowError = false;
					string refreshed_label = state.Label;
					if (label != null && refreshed_label != label.Text)
					{
						label.Text = refreshed_label;
					}
					layout.ControlHandle.Control.Enabled = state.Enabled;
					if (layout.Label != null)
					{
						layout.Label.Enabled = state.Enabled;
					}
				}
				if (label != null)
				{
					// Every label, including those of invalid children, is added to
					// settings.Labels.
					settings.Labels.Add(label);
				}
			}
		}

		/// <summary>
		/// Returns the widest label text in pixels, measured with the dialog font, or 0 when no
		/// child has a label.
		/// </summary>
		public virtual int FindWidestLabel()
		{
			int retVal = 0;
			IEnumerator<ControlHandleLayout> enumerator = ControlEnumerator;
			enumerator.Reset();
			while (enumerator.MoveNext())
			{
				ControlHandleLayout layout = enumerator.Current;
				if (layout.Label != null)
				{
					int w = TextRenderer.MeasureText(layout.Label.Text, DisplaySettings.DialogFont).Width;
					if (w > retVal)
					{
						retVal = w;
					}
				}
			}
			return retVal;
		}

		public virtual void SetLabelWidth(int width)
		{
			IEnumerator<ControlHandleLayout> enumerator = ControlEnumerator;
			enumerator.Reset();
			while (enumerator.MoveNext())
			{
				ControlHandleLayout layout = enumerator.Current;
				if (layout.Label != null)
				{
					// Only the width changes; each label keeps its height.
					layout.Label.Size = new System.Drawing.Size(width, layout.Label.Size.Height);
				}
			}
		}

		public virtual IEnumerator<ControlHandleLayout> ControlEnumerator
		{
			get
			{
				return m_child_controls.GetEnumerator();
			}
		}

		/// <summary>
		/// Tries this handle first, then each child in order, and stops at the first one that
		/// accepts the option.
		/// </summary>
		public override bool TrySelectOption(Option opt)
		{
			if (base.TrySelectOption(opt))
			{
				return true;
			}
			else
			{
				int n = m_child_controls.Count;
				for (int x = 0; x != n; ++x)
				{
					if (m_child_controls[x].ControlHandle.TrySelectOption(opt))
					{
						return true;
					}
				}
				return false;
			}
		}
	}

	/// <summary>
	/// Holds a child's handle, the control actually placed in the container (perhaps paired with a
	/// lock icon), and its separate label, which is null when none was made.
	/// </summary>
	public class ControlHandleLayout
	{
		private ControlHandle m_ctrl_handle;
		private LogControl m_locked_control;
		private LogLabel m_label;

		public ControlHandleLayout(ControlHandle ctrlHandle, LogControl layoutControl, LogLabel label)
		{
			ControlHandle = ctrlHandle;
			Control = layoutControl;
			Label = label;
		}

		public ControlHandle ControlHandle
		{
			get
			{
				return m_ctrl_handle;
			}
			set
			{
				m_ctrl_handle = value;
			}
		}

		public LogControl Control
		{
			get
			{
				return m_locked_control;
			}
			set
			{
				m_locked_control = value;
			}
		}

		public LogLabel Label
		{
			get
			{
				return m_label;
			}
			set
			{
				m_label = value;
			}
		}
	}
}
