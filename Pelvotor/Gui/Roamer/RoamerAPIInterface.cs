/*
 * Connects the roamer framework to the form's command manager so that context menus requested by
 * id can be shown, and builds a custom panel for communication-center options. FrameworkInterface
 * registers itself through SetImpl when constructed and clears that registration in Dispose.
 * NWCommCenterCustomOptions lays out four child options on a grid: two option rows separated by
 * blank labels, then a group box holding a checkbox and a labelled day-count control.
 * CreateCustomLayout must run before Refresh, because Refresh reads the day label and control that
 * the layout stores.
 */
using System.Drawing;
using PelvoTor.clr;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Common.OptionsEditor;

namespace Autodesk.Pelvotor.Gui.Roamer
{
	class FrameworkInterface : LcRmFrameworkInterface
	{
		/// <summary>
		/// The form whose CommandManager supplies the menus for context-menu requests.
		/// </summary>
		NWForm m_form;
		public FrameworkInterface(NWForm form)
		{
			m_form = form;

			// This will be taken by LcRmFrameworkInterface::SetImpl
			SetImpl(this);
		}

		/// <summary>
		/// Clears this framework interface implementation before base disposal, so it is no longer
		/// reachable once this interface is torn down.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			SetImpl(null);

			base.Dispose(disposing);
		}

		/// <summary>
		/// Looks up the menu by id and shows it at point (x, y) with the given title; an id with no
		/// menu is ignored without error.
		/// </summary>
		public override void DoShowContextMenu(string id, int x, int y, string title)
		{
			ICommandManager command_manager = m_form.CommandManager;
			IMenu menu = command_manager.GetMenu(id);
			if(menu == null) return;

			menu.Show(new Point(x, y), title);
		}
	}

	public class NWCommCenterCustomOptions : CustomLayoutPanel
	{
		/// <summary>
		/// m_Days_label and m_Days_ctrl are assigned in CreateCustomLayout and read in Refresh, so
		/// Refresh depends on the layout having been built first.
		/// </summary>
		LogCheckBox m_hide_content_check;
		LogLabel m_After_label;
		LogLabel m_Days_label;
		LogControl m_Days_ctrl;

		public NWCommCenterCustomOptions(Option optSet, CreateSettings fromSettings)
			: base(optSet, fromSettings) {}

		public override void CreateCustomLayout(CreateSettings settings)
		{
			MySet(settings.Lock);

			LogContainer container = MyControl;
			// Docking the grid panel to all sides makes it fill the container.
			IControlLayout theLayout = container.Layout.AddGridPanel();
			((IControlLayoutItem)theLayout).LayoutProperties.Dock = DockPosition.All;
	
			// Each child option's path is built from this set's fully qualified name plus a fixed
			// leaf name, and its handle is created against Option.Root.
			string path = Option.GetFullyQualifiedName(settings.Lock);
	
			// CellProperties takes the column first and the row second. The main grid puts a
			// spacer at column 0, row 0 and everything else in column 1, rows 0 to 7, with blank
			// labels on rows 0, 3 and 6 as vertical gaps.
			IControlLayoutItem spacerRow = theLayout.AddSpacer();
			 spacerRow.CellProperties = new CellProperties(0,0,NWDirection.LEFT);
	
			LogLabel spacer1 = new LogLabel();
			spacer1.Text = " ";
			// Each control is added to the container first, and then the layout positions it in
			// the grid.
			container.AddControl(spacer1);
			IControlLayoutItem spacerRow1 = theLayout.AddControl(spacer1);	  
			  spacerRow1.CellProperties = new CellProperties(1,0,NWDirection.LEFT);
	
	
			string thath3 = Option.MakeFullPath(path,"country_code");
			Option copt0 = Option.CreateHandle(thath3, Option.Root);		
			ControlHandleLayout curr2 = MakeControl(copt0,settings);
			IControlLayoutItem labelRow2 = theLayout.AddControl(curr2.Label);
			labelRow2.CellProperties = new CellProperties(1,1,NWDirection.LEFT);
			IControlLayoutItem dataRow2 = theLayout.AddControl(curr2.Control);
			dataRow2.CellProperties = new CellProperties(1,2,NWDirection.LEFT);
		
			LogLabel spacer2 = new LogLabel();
			spacer2.Text = " ";
			container.AddControl(spacer2);
			IControlLayoutItem spacerRow2 = theLayout.AddControl(spacer2);
			 spacerRow2.CellProperties = new CellProperties(1,3,NWDirection.LEFT);
			// Check Period
			string thath4 = Option.MakeFullPath(path,"check_period");
			Option copt1 = Option.CreateHandle(thath4, Option.Root);		
			ControlHandleLayout curr3 = MakeControl(copt1,settings);
			IControlLayoutItem labelRow3 = theLayout.AddControl(curr3.Label);
			labelRow3.CellProperties = new CellProperties(1,4,NWDirection.LEFT);
			IControlLayoutItem dataRow3 = theLayout.AddControl(curr3.Control);
			dataRow3.CellProperties = new CellProperties(1,5,NWDirection.LEFT);
		
			LogLabel spacer3 = new LogLabel();
			spacer3.Text = " ";
			container.AddControl(spacer3);
			IControlLayoutItem spacerRow3 = theLayout.AddControl(spacer3);
			 spacerRow3.CellProperties = new CellProperties(1,6,NWDirection.LEFT);
		
			// content filtering group
			LogGroupBox group = new LogGroupBox();
			container.AddControl(group);
			group.Text = NWString.GetResString("RoamerGUI_CommCenter_ContentFiltering");
			IControlLayoutItem groupRow = theLayout.AddControl(group);
			// The group box takes the last row, row 7, of the main grid.
			groupRow.CellProperties = new CellProperties(1,7,NWDirection.RIGHT);
			
			// The group has its own grid, so its cell coordinates restart at column 0, row 0.
			IControlLayout		 groupLayout	= group.Contents.Layout.AddGridPanel();  
			((IControlLayoutItem)groupLayout).LayoutProperties.Dock = DockPosition.All;
			
			// get some options
			string thath5 = Option.MakeFullPath(path,"hide_old_content");
			Option copt2 = Option.CreateHandle(thath5, Option.Root);		
			ControlHandleLayout curr4 = MakeControl(copt2,settings);
			group.Contents.AddControl(curr4.Control);
			IControlLayoutItem dataRow4 = groupLayout.AddControl(curr4.Control);
			// The checkbox sits alone on row 0 with extent 4 by 1, which matches the four cells
			// used on row 1 below.
			dataRow4.CellProperties = new CellProperties(0,0,4,1,AlignH.LEFT,AlignV.CENTER,NWDirection.LEFT);
	
			// The as cast gives null if MakeControl produced something other than a LogCheckBox.
			m_hide_content_check = curr4.Control as LogCheckBox;
			
			string thath6 = Option.MakeFullPath(path,"hide_old_content_after");
			Option copt3 = Option.CreateHandle(thath6, Option.Root);		
			ControlHandleLayout curr5 = MakeControl(copt3,settings);
		
			// Row 1 reads as an indented line: a blank spacer in column 0, the right-aligned label
			// in column 1, the value control in column 2 and the days label in column 3.
			LogLabel	 	spacer4	= new LogLabel();
			group.Contents.AddControl(spacer4);
			((LogLabeledControl)spacer4).Text = "   ";
			IControlLayoutItem spacerRow4 = groupLayout.AddControl(spacer4);
			 spacerRow4.CellProperties = new CellProperties(0,1,1,1,AlignH.LEFT,AlignV.TOP,NWDirection.LEFT);
		
			group.Contents.AddControl(curr5.Label);
			IControlLayoutItem labelRow5 = groupLayout.AddControl(curr5.Label);
			labelRow5.CellProperties = new CellProperties(1,1,1,1,AlignH.RIGHT,AlignV.CENTER,NWDirection.LEFT);
			m_After_label = curr5.Label;
	
			group.Contents.AddControl(curr5.Control);
			IControlLayoutItem dataRow5 = groupLayout.AddControl(curr5.Control);
			dataRow5.CellProperties = new CellProperties(2,1,1,1,AlignH.LEFT,AlignV.TOP,NWDirection.LEFT);
			m_Days_ctrl = curr5.Control;
			
			// This unit label does not come from MakeControl, so Refresh has to copy the control's
			// enabled state onto it.
			m_Days_label = new LogLabel();
			((LogLabeledControl)m_Days_label).Text = NWString.GetResString("RoamerGUI_CommCenter_HideContentAfterDays");
			group.Contents.AddControl(m_Days_label);
			IControlLayoutItem	x		 = groupLayout.AddControl(m_Days_label);
			x.CellProperties = new CellProperties(3,1,1,1,AlignH.LEFT,AlignV.CENTER,NWDirection.LEFT);
		
			
		}
		/// <summary>
		/// Returns the base result unchanged.
		/// </summary>
		public override ControlHandleLayout AddControl(ControlHandle controlHandle, CreateSettings settings)
		{
			ControlHandleLayout rv = base.AddControl(controlHandle,settings);
			
			return rv;
		}

		public override void Refresh(CreateSettings settings, RefreshState stateSettings)
		{
			base.Refresh (settings, stateSettings);
			// This runs after base.Refresh, so the days label copies whatever enabled state that
			// refresh left on the control.
			m_Days_label.Enabled = m_Days_ctrl.Enabled;
		}


		/// <summary>
		/// Reports no label width, and SetLabelWidth below does nothing, so outside label sizing
		/// does not affect this fixed grid.
		/// </summary>
		public override int FindWidestLabel()
		{
			return 0;
		}
		
		public override void SetLabelWidth(int width)
		{
		}	  
	}
}
