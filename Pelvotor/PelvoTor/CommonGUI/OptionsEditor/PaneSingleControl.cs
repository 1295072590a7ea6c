using PelvoTor.clr;
using PelvoTor.Gui;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Logic;
using System;
namespace PelvoTor.CommonGUI.OptionsEditor {
	/// <summary>
	/// Wraps a single option into a set control handle, depending on
	/// the instanceability of that option this permits selection over the content of the arrayset
	/// to select which content to show
	/// </summary>
	public class PaneSingleControl : SetControlHandle<LogContainer>, ArrayControl.IArrayPanel {

		# region private members

		PanelHandle m_child_control;				// the only child of this instanceable
		/// <summary>
		/// An index of 0 or below is treated as the first entry.
		/// </summary>
		int m_rolled_index = -1;				// the option index defined as the 'shown' widget in this pane

		# endregion
		# region Generic editing methods

		/// <summary>
		/// Constructs the widgets
		/// </summary>
		public PaneSingleControl(Option optSet, CreateSettings fromSettings)
			: base(optSet, fromSettings) {
			m_rolled_index = 0;
			DoLayout(fromSettings);
		}

		/// <summary>
		/// Refreshes the control's value (according to the current settings in the composition chain)
		/// </summary>
		public override void Refresh(CreateSettings fromSettings, RefreshState stateSettings) {
			// The child is refreshed with a fresh RefreshState, not the incoming one, so the outer
			// state is not passed down to the child pane.
			using(CreateSettings nestSettings = new CreateSettings(fromSettings, MyControl)) {
				RefreshState rolledSettings = new RefreshState();
				if (m_child_control != null)
					m_child_control.Refresh(nestSettings, rolledSettings);
			}
		}

		/// <summary>
		/// Creates the subpanel as a child of this component
		/// </summary>
		private void CreateSubPanel(Option subopt, CreateSettings nestSettings, int arrayPos, IControlLayout layout) {
			LcUOptionSet nestSet = subopt.GetAsSet(nestSettings.Lock);
			PanelHandle panel = PanelHandle.CreatePanelHandle(subopt, nestSettings, PanelHandle.eSpacer.eDONT_ADD_SPACER);
			if (panel != null) {
				// Only a successfully created panel is stored; if creation returned null,
				// m_child_control stays null and Refresh and Selection skip the child.
				m_child_control = panel;

				// Show the border for this
				panel.MyControl.ShowBorder = true;
				layout.AddControl(panel.Control).LayoutProperties.Dock = DockPosition.Top;
			}
		}
		# endregion
        
		# region ArrayControl.IArrayPanel members

		/// <summary>
		/// Do the layout for the switch-control as if it is an instanceable
		/// </summary>
		private void DoLayout(CreateSettings fromSettings) {

			if (m_rolled_index <= 0)
				m_rolled_index = 0;

			LogContainer panel = MyControl;

			using (CreateSettings nestSettings = new CreateSettings(fromSettings, panel)) {
				// Create a phoney 'gadget' handle, containing the options as we selected them
				// (we can do this as the gadget index is always zero)
				Option tmp = Option.CreateHandle(this.Option.OwnerPath, this.Option.Index, m_rolled_index, this.Option.Root);
				CreateSubPanel(tmp, nestSettings, 0, panel.Layout);
			}
		}

		/// <summary>
		/// Shows the new page in this view only
		/// (call from an enclosing flipped control)
		/// </summary>
		public int Selection {
			get { return m_rolled_index; }
            set {
                // Negative selections are ignored. An index past the end is not checked here;
                // TrySelectOption checks the bound before setting it.
                if (value < 0)
                    return;

				m_rolled_index = value;
				
				// Create a phoney 'gadget' handle, containing the options as we selected them
				// (we can do this as the gadget index is always zero)
				Option tmp = Option.CreateHandle(this.Option.OwnerPath, this.Option.Index, m_rolled_index, this.Option.Root);
				// The existing child panel is pointed at the new entry instead of being rebuilt,
				// so the layout stays as it is.
				if (m_child_control != null)
					m_child_control.SetNewOption(tmp);
            }
		}
		
		public bool LoseFocus() {
			return true;
		}

		public ControlHandle Panel {
			get { return this; }
		}

		/// <summary>
		/// Try to select the correct option to edit in this control, bubbling upwards down other sets
		/// </summary>
		public override bool TrySelectOption(Option opt) {
			using(LcUOptionLock olock = new LcUOptionLock()) {
				// Only options owned by this set are handled; otherwise false lets the caller try
				// its other sets.
				if (opt.OwnerPath == this.Option.GetFullyQualifiedName(olock)) {

					// Get the target index
					int target = opt.ParentIndex;

					// Check the value does exist (the caller should scope this but do it anyway)
					if (target < this.Option.GetAsSet(olock).GetNumOptions()) {
						// The selection must change before the child is asked, so the child is
						// already showing the entry that contains opt.
						this.Selection = target;
						return m_child_control != null && m_child_control.TrySelectOption(opt);
					}
				}
				return false;
			}
		}

		# endregion ///ArrayControl.IArrayPanel
	}

}
