/*
 * Builds a custom options-editor panel for the auto-save file location setting. Inside a group box
 * it lays out, on a grid, two radio buttons bound to one folder_mode child option, plus controls
 * for the folder, manage_disk_space and mem_limit child options. CreateCustomLayout stores the
 * group box contents in m_ctrl_parent, and the AddControl override then uses that container as the
 * logical parent for controls the base class creates. Refresh forwards to the base and then to the
 * two radio controls held in fields, while the label-width methods report no width and ignore any
 * width they are given.
 */
namespace Autodesk.Pelvotor.Gui.Roamer.AutoRecover
{
	public class AutoSaveFileLocationOptions : Autodesk.Pelvotor.Gui.Common.OptionsEditor.CustomLayoutPanel
	{
		public AutoSaveFileLocationOptions(Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option optSet,Autodesk.Pelvotor.Gui.Common.OptionsEditor.CreateSettings fromSettings) : base(optSet, fromSettings)
		{
		}

		public override void CreateCustomLayout(Autodesk.Pelvotor.Gui.Common.OptionsEditor.CreateSettings settings)
		{
			// The option set fetched under the settings lock is not used further in this method.
			global::PelvoTor.clr.LcUOptionSet base_ = base.MySet(settings.Lock);
			Autodesk.Pelvotor.Gui.Logic.LogContainer logcontainer = base.MyControl;
			Autodesk.Pelvotor.Gui.Logic.LogGroupBox logicalgroupbox = new Autodesk.Pelvotor.Gui.Logic.LogGroupBox();
			logcontainer.AddControl(logicalgroupbox);
			// The group box is registered twice: as a logical child of the container and as a
			// layout item docked to fill the whole panel.
			logcontainer.Layout.AddControl(logicalgroupbox).LayoutProperties.Dock = Autodesk.Pelvotor.Gui.Interface.DockPosition.Fill;
			logicalgroupbox.Text = base.Option.GetUserName(settings.Lock);
			// This must be set before anything reaches the AddControl override, which dereferences
			// m_ctrl_parent; it is assigned here ahead of the MakeControl calls below.
			m_ctrl_parent = logicalgroupbox.Contents;
			Autodesk.Pelvotor.Gui.Interface.IControlLayout grid_layout = logicalgroupbox.Contents.Layout.AddGridPanel();
			grid_layout.LayoutProperties.Dock = Autodesk.Pelvotor.Gui.Interface.DockPosition.Fill;
			string option_path = base.Option.GetFullyQualifiedName(settings.Lock);
			// Child option paths are built from this option's fully qualified name, so all four
			// controls edit options nested under it.
			string folder_mode_path = Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option.MakeFullPath(option_path,"folder_mode");
			Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option folder_mode_opt = Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option.CreateHandle(folder_mode_path,base.Option.Root);
			// Both radio controls share folder_mode_opt and differ only in the value they stand
			// for: this one is bound to true, the next one to false.
			this.m_radioButton_0 = new Autodesk.Pelvotor.Gui.Common.OptionsEditor.RadioControl(folder_mode_opt,settings,new Autodesk.Pelvotor.Api.VariantData(true));
			((Autodesk.Pelvotor.Gui.Common.OptionsEditor.ControlHandleT<Autodesk.Pelvotor.Gui.Logic.LogRadioButton>)this.m_radioButton_0).MyControl.Text = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe(AutoSaveFileLocationOptions.s_path_prefix + option_path + ".folder_mode:0");
			// Each radio button is added as a logical child of the group box contents here; its
			// place on the grid is set separately further down.
			this.m_ctrl_parent.AddControl(((Autodesk.Pelvotor.Gui.Common.OptionsEditor.ControlHandleT<Autodesk.Pelvotor.Gui.Logic.LogRadioButton>)this.m_radioButton_0).MyControl);
			this.m_radioButton_1 = new Autodesk.Pelvotor.Gui.Common.OptionsEditor.RadioControl(folder_mode_opt,settings,new Autodesk.Pelvotor.Api.VariantData(false));
			((Autodesk.Pelvotor.Gui.Common.OptionsEditor.ControlHandleT<Autodesk.Pelvotor.Gui.Logic.LogRadioButton>)this.m_radioButton_1).MyControl.Text = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe(AutoSaveFileLocationOptions.s_path_prefix + option_path + ".folder_mode:1");
			this.m_ctrl_parent.AddControl(((Autodesk.Pelvotor.Gui.Common.OptionsEditor.ControlHandleT<Autodesk.Pelvotor.Gui.Logic.LogRadioButton>)this.m_radioButton_1).MyControl);
			string folder_path = Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option.MakeFullPath(option_path,"folder");
			Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option folder_opt = Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option.CreateHandle(folder_path,base.Option.Root);
			// MakeControl returns a handle whose Control, and for the size option also its Label,
			// are placed into grid cells below.
			Autodesk.Pelvotor.Gui.Common.OptionsEditor.ControlHandleLayout folder_c_h_l = base.MakeControl(folder_opt,settings);
			string limit_path = Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option.MakeFullPath(option_path,"manage_disk_space");
			Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option limit_opt = Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option.CreateHandle(limit_path,base.Option.Root);
			Autodesk.Pelvotor.Gui.Common.OptionsEditor.ControlHandleLayout limit_c_h_l = base.MakeControl(limit_opt,settings);
			string size_path = Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option.MakeFullPath(option_path,"mem_limit");
			Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option size_opt = Autodesk.Pelvotor.Gui.Common.OptionsEditor.Option.CreateHandle(size_path,base.Option.Root);
			Autodesk.Pelvotor.Gui.Common.OptionsEditor.ControlHandleLayout size_c_h_l = base.MakeControl(size_opt,settings);
			Autodesk.Pelvotor.Gui.Interface.IControlLayoutItem first_radio_item = grid_layout.AddControl(((Autodesk.Pelvotor.Gui.Common.OptionsEditor.ControlHandleT<Autodesk.Pelvotor.Gui.Logic.LogRadioButton>)this.m_radioButton_0).MyControl);
			// The second argument of CellProperties grows from 0 to 4 across the items added to
			// this grid. This radio item and the second one both use 0 for the first argument and
			// span 3.
			first_radio_item.CellProperties = new Autodesk.Pelvotor.Gui.Interface.CellProperties(0, 0, 3, 1, Autodesk.Pelvotor.Gui.Interface.AlignH.Left, Autodesk.Pelvotor.Gui.Interface.AlignV.Top, Autodesk.Pelvotor.Gui.Interface.NWDirection.Horizontal);
			Autodesk.Pelvotor.Gui.Logic.LogLabel logicallabel = new Autodesk.Pelvotor.Gui.Logic.LogLabel();
			this.m_ctrl_parent.AddControl(logicallabel);
			// A label of four spaces takes first value 0 beside the folder control at 1 on the
			// same second value, indenting the controls below the first radio button.
			logicallabel.Text = "    ";
			Autodesk.Pelvotor.Gui.Interface.IControlLayoutItem spacer_item = grid_layout.AddControl(logicallabel);
			spacer_item.CellProperties = new Autodesk.Pelvotor.Gui.Interface.CellProperties(0, 1, 1, 1, Autodesk.Pelvotor.Gui.Interface.AlignH.Left, Autodesk.Pelvotor.Gui.Interface.AlignV.Top, Autodesk.Pelvotor.Gui.Interface.NWDirection.Horizontal);
			Autodesk.Pelvotor.Gui.Interface.IControlLayoutItem folder_item = grid_layout.AddControl(folder_c_h_l.Control);
			folder_item.CellProperties = new Autodesk.Pelvotor.Gui.Interface.CellProperties(1, 1, 2, 1, Autodesk.Pelvotor.Gui.Interface.AlignH.Fill, Autodesk.Pelvotor.Gui.Interface.AlignV.Top, Autodesk.Pelvotor.Gui.Interface.NWDirection.Vertical);
			// The limit and size controls each get their own horizontal flow panel placed in a
			// grid cell rather than being added to the grid directly.
			Autodesk.Pelvotor.Gui.Interface.IControlLayout limit_row = grid_layout.AddFlowPanel(Autodesk.Pelvotor.Gui.Interface.LayoutDirection.Horizontal, false);
			limit_row.CellProperties = new Autodesk.Pelvotor.Gui.Interface.CellProperties(1, 2, 2, 1, Autodesk.Pelvotor.Gui.Interface.AlignH.Left, Autodesk.Pelvotor.Gui.Interface.AlignV.Top, Autodesk.Pelvotor.Gui.Interface.NWDirection.Horizontal);
			limit_row.AddControl(limit_c_h_l.Control);
			Autodesk.Pelvotor.Gui.Interface.IControlLayout size_row = grid_layout.AddFlowPanel(Autodesk.Pelvotor.Gui.Interface.LayoutDirection.Horizontal, false);
			size_row.CellProperties = new Autodesk.Pelvotor.Gui.Interface.CellProperties(2, 3, 1, 1, Autodesk.Pelvotor.Gui.Interface.AlignH.Left, Autodesk.Pelvotor.Gui.Interface.AlignV.Top, Autodesk.Pelvotor.Gui.Interface.NWDirection.Vertical);
			// Only the size option shows its label; for folder and limit, only the control is
			// placed.
			size_row.AddControl(size_c_h_l.Label);
			size_row.AddControl(size_c_h_l.Control);
			Autodesk.Pelvotor.Gui.Interface.IControlLayoutItem second_radio_item = grid_layout.AddControl(((Autodesk.Pelvotor.Gui.Common.OptionsEditor.ControlHandleT<Autodesk.Pelvotor.Gui.Logic.LogRadioButton>)this.m_radioButton_1).MyControl);
			second_radio_item.CellProperties = new Autodesk.Pelvotor.Gui.Interface.CellProperties(0, 4, 3, 1, Autodesk.Pelvotor.Gui.Interface.AlignH.Left, Autodesk.Pelvotor.Gui.Interface.AlignV.Top, Autodesk.Pelvotor.Gui.Interface.NWDirection.Horizontal);
		}

		public override Autodesk.Pelvotor.Gui.Common.OptionsEditor.ControlHandleLayout AddControl(Autodesk.Pelvotor.Gui.Common.OptionsEditor.ControlHandle controlHandle,Autodesk.Pelvotor.Gui.Common.OptionsEditor.CreateSettings settings)
		{
			// Adds the handle's label, when present, and then its control to the group box
			// contents, so they become children of the group box rather than of the panel itself.
			Autodesk.Pelvotor.Gui.Common.OptionsEditor.ControlHandleLayout handle_layout = base.AddControl(controlHandle,settings);
			if (handle_layout.Label != null)
			{
				this.m_ctrl_parent.AddControl(handle_layout.Label);
			}
			this.m_ctrl_parent.AddControl(handle_layout.Control);
			return handle_layout;
		}

		public override void Refresh(Autodesk.Pelvotor.Gui.Common.OptionsEditor.CreateSettings settings,Autodesk.Pelvotor.Gui.Common.OptionsEditor.RefreshState stateSettings)
		{
			base.Refresh(settings,stateSettings);
			// The two radio controls were created here with new and are kept only in this class's
			// fields, so they are refreshed explicitly after the base refresh.
			this.m_radioButton_0.Refresh(settings,stateSettings);
			this.m_radioButton_1.Refresh(settings,stateSettings);
		}

		public override int FindWidestLabel()
		{
			// Reports zero so that this panel contributes no width when label widths are compared.
			return 0;
		}

		/// <summary>
		/// Ignores the given width, which leaves this panel's labels as laid out by its own grid.
		/// </summary>
		public override void SetLabelWidth(int width)
		{
		}

		private Autodesk.Pelvotor.Gui.Logic.LogContainer m_ctrl_parent;

		private Autodesk.Pelvotor.Gui.Common.OptionsEditor.RadioControl m_radioButton_0;

		private Autodesk.Pelvotor.Gui.Common.OptionsEditor.RadioControl m_radioButton_1;

		/// <summary>
		/// Prepended to the option path to form the resource keys for the radio button texts.
		/// </summary>
		private static string s_path_prefix = "lcuopt.";
	}
}
