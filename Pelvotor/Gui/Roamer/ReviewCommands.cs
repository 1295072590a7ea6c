using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Roamer.UI;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Common;
using System.Collections.Generic;
using Autodesk.Pelvotor.OdViewDll;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    
    ///<summary><para>Command handlers for Review commands</para></summary>
    public class ReviewCommands : NWCommandHandler
    {
    	private CommandHandlerPlugin m_appearance_profiler_commmand_handler;
    	
    	/////<summary>
    	/////   The command handler for command RoamerGUI_REVIEW_LINKS_ADDLINKS
    	/////</summary>
    	/////<param name="command">The static command class</param>
    	/////<remarks>Available in: Roamer</remarks>
    	public void RoamerGUI_REVIEW_LINKS_ADDLINKS_OnExecute(ToggleCommand cmd)
    	{
    		// The link dialog is built for every currently selected item, so an empty selection
    		// still opens it.
    		EditLink dialog = Autodesk.Pelvotor.Roamer.UI.EditLink.ForNew(Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection.SelectedItems);
			Autodesk.Pelvotor.Gui.Common.DialogHelper.ShowModal(dialog);
    	}
    	
    	/////<summary>
    	/////   Determines whether command RoamerGUI_REVIEW_LINKS_ADDLINKS should be enabled
    	/////</summary>
    	/////<param name="command">The static command class</param>
    	/////<remarks>Available in: Roamer</remarks>
    	public void RoamerGUI_REVIEW_LINKS_ADDLINKS_CanExecute(ToggleCommand cmd)
    	{
    		cmd.Enabled = true;
    	}
    	
    	/////<summary>
    	/////   The command handler for command RoamerGUI_OM_HYPERLINKS_EDIT_CTXT
    	/////</summary>
    	/////<param name="command">The static command class</param>
    	/////<remarks>Available in: Roamer</remarks>
    	public void RoamerGUI_OM_HYPERLINKS_EDIT_CTXT_OnExecute(ToggleCommand cmd)
    	{
    		System.Windows.Window window = EditLinks.EditCurrentHyperlink();
    		// EditCurrentHyperlink may return no window, in which case nothing is shown.
    		if (window != null)
    		{
    			Autodesk.Pelvotor.Gui.Common.DialogHelper.ShowModal(window);
    		}
    	}
    	
    	/////<summary>
    	/////   Determines whether command RoamerGUI_OM_HYPERLINKS_EDIT_CTXT should be enabled
    	/////</summary>
    	/////<param name="command">The static command class</param>
    	/////<remarks>Available in: Roamer</remarks>
    	public void RoamerGUI_OM_HYPERLINKS_EDIT_CTXT_CanExecute(ToggleCommand cmd)
    	{
    		cmd.Enabled = true;
    	}

    	/////<summary>
    	/////   The command handler for command RoamerGUI_OM_HYPERLINKS_EDIT
    	/////</summary>
    	/////<param name="command">The static command class</param>
    	/////<remarks>Available in: Roamer</remarks>
    	public void RoamerGUI_OM_HYPERLINKS_EDIT_OnExecute(ToggleCommand cmd)
    	{
    		System.Windows.Window window = EditLinks.EditCurrentSelected();
    		if (window != null)
    		{
    			Autodesk.Pelvotor.Gui.Common.DialogHelper.ShowModal(window);
    		}
    	}
    	
    	/////<summary>
    	/////   Determines whether command RoamerGUI_OM_HYPERLINKS_EDIT should be enabled
    	/////</summary>
    	/////<param name="command">The static command class</param>
    	/////<remarks>Available in: Roamer</remarks>
    	public void RoamerGUI_OM_HYPERLINKS_EDIT_CanExecute(ToggleCommand cmd)
    	{
    		// Editing links from this command works on exactly one selected item, so zero or
    		// several selected items disable it.
    		cmd.Enabled = Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection.SelectedItems.Count == 1;
    	}
    	
    	
    	///<summary> Hook for plugin </summary>    	
        public void RoamerGUI_AppearanceProfiler_Play_OnExecute(ToggleCommand cmd) 
        {
        	Autodesk.Pelvotor.Api.Plugins.PluginRecord plg = Autodesk.Pelvotor.Api.Application.Plugins.FindPlugin("AppearanceProfilerCommandHandler.Pelvotor");
        	// Unlike the other plugin hooks, this looks the plugin up every time and does not
        	// check the record for null before loading it.
        	CommandHandlerPlugin commander = plg.TryLoadPlugin() as CommandHandlerPlugin;
        	
        	if (commander != null)
        	{
        		commander.ExecuteCommand("AppearanceProfiler_Play");
        	}
        }
        
        public CommandHandlerPlugin GetAppearanceProfilerCommandHandler()
        {
        	// The loaded handler is cached, so the plugin lookup and load happen once after the
        	// first successful load.
        	if (m_appearance_profiler_commmand_handler != null)
        	{
        		return m_appearance_profiler_commmand_handler;
       		}
       			
        	PluginRecord plugin_record = Autodesk.Pelvotor.Api.Application.Plugins.FindPlugin("AppearanceProfilerCommandHandler.Pelvotor");
       		if (plugin_record == null)
       		{
       			return null;
       		}

       		// A failed load caches null, so the next call searches and tries to load the plugin
       		// again.
       		m_appearance_profiler_commmand_handler = plugin_record.TryLoadPlugin() as CommandHandlerPlugin;
       		return m_appearance_profiler_commmand_handler;
        }

		///<summary> Hook for plugin</summary>    	
        public void RoamerGUI_AppearanceProfiler_Play_CanExecute(ToggleCommand command) 
        {
        	CommandHandlerPlugin plugin = GetAppearanceProfilerCommandHandler();
        	// A missing plugin leaves state null and the command disabled.
        	CommandState state = plugin?.CanExecuteCommand("AppearanceProfiler_Play");
        	command.Enabled = state != null && state.IsEnabled;
        }
        
        ///<summary> Hook for plugin </summary>    	
        public void RoamerGUI_AppearanceProfilerCombo_OnExecute(ComboCommand command, ComboCommandEventArgs e)
        {
        
        	CommandHandlerPlugin plugin = GetAppearanceProfilerCommandHandler();
        	
        	// The combo's new value is passed to the plugin as its string form.
        	plugin.ExecuteCommand("AppearanceProfiler_Combo", e.NewValue.ToString());
        }
        
        ///<summary> Hook for plugin </summary>
        public void RoamerGUI_AppearanceProfilerCombo_CanExecute(ComboCommand command)
        {
        			
        	CommandHandlerPlugin plugin = GetAppearanceProfilerCommandHandler();
        	// The combo is enabled by the state of the Play command, so both controls are enabled
        	// and disabled together.
        	CommandState state = plugin?.CanExecuteCommand("AppearanceProfiler_Play");
        	command.Enabled = state != null && state.IsEnabled;
        }

        
        
        ///<summary> Hyperlinks Popup Callback  (triggers when menu is opened)</summary>
        public void RoamerGUI_HyperlinksMenu_PopupOpening(PopupMenu menu)
        {
        	// Commands are rebuilt on every opening so the menu shows the links of the item
        	// selected at that moment.
        	CreateDynamicHyperlinksCommands();
        	
        	foreach ( ToggleCommand cmd in m_hyperlink_commands)
        	{
        		// An index of -1 appends each link after the menu's existing entries, in
        		// collection order.
        		menu.InsertContextCommand(cmd, -1);
        	}
        }
        
        ///<summary> Hyperlinks Popup Closed Callback</summary>
        public void RoamerGUI_HyperlinksMenu_PopupClosed(PopupMenu menu)
        {
        	// Only the menu entries are removed here; the commands stay registered until the next
        	// opening clears them.
        	foreach (ToggleCommand cmd in m_hyperlink_commands)
        	{
        		menu.RemoveContextCommand(cmd.CommandId);
        	}        	
        }
        
        
        //////<summary>	Create or update the HyperLinks commands </summary>
        private void CreateDynamicHyperlinksCommands()
		{
			// Earlier commands must be unregistered first, because the ids below restart at
			// HYPERLINK_0 on each build and would clash.
			ClearDynamicHyperlinkCommands();

        	Autodesk.Pelvotor.Api.Document doc = Autodesk.Pelvotor.Api.Application.MainDocument;
        	ModelItem item = doc.CurrentSelection.SelectedItems.First;
        	// Only the first selected item's links are listed; with nothing selected the menu gets
        	// no link entries.
        	if (null == item)
				return;  // no hyperlinks

        	Autodesk.Pelvotor.Api.HyperlinkCollection hyperlinks = doc.Hyperlinks.GetHyperlinks(item);
        	
        	string cmdCategory = "RoamerGUI_ReviewCategory";

        	int count = hyperlinks.Count;
        	for (int ndx = 0; ndx < count; ++ndx)
        	{
        		Hyperlink hyp = hyperlinks[ndx];
        		
        		
        		// Ids are positional, so the link at index 2 becomes HYPERLINK_2 regardless of its
        		// name.
        		string id = "HYPERLINK_" + ndx.ToString();
        		
        		ToggleCommandDefinition def = new ToggleCommandDefinition(id);
               	ToggleCommand cmd = CommandManager.AddCommand(cmdCategory, def) as ToggleCommand;
               	cmd.CIPCommandId = "RoamerGUI_OpenHyperlink";
               	cmd.Text = hyp.Name; 
               	cmd.HelpID = ((NamedHelpIds)108819).ToString();
               	// The hyperlink travels with the command so the shared static handler knows which
               	// link was clicked.
               	cmd.Data = hyp;
               	
        		CommandManager.AddCommandHandler(cmd.CommandId, new CommandExecuteHandler(hyperlinkCmd_OnExecute));

        		m_hyperlink_commands.Add(cmd);
        	}        	
		}
        
        ///<summary> Clears the currently generated hyperlink commands from the menu </summary>
        private void ClearDynamicHyperlinkCommands()
		{
        	foreach (ToggleCommand cmd in m_hyperlink_commands)
        	{     		
        		CommandManager.RemoveCommand(cmd.CommandId);
        	}

        	m_hyperlink_commands.Clear();
        	
		}
        
        ///<summary> Activates the hyperlink once the menu item is clicked</summary>
        static void hyperlinkCmd_OnExecute(ToggleCommand cmd)
        {
        	Hyperlink hyper  = cmd.Data as Hyperlink;
        	if (hyper != null)
        	{
	        	Document doc = Autodesk.Pelvotor.Api.Application.MainDocument;
	        	ModelItem item = doc.CurrentSelection.SelectedItems.First;
	        	// The link is opened against the current first selected item, so an empty
	        	// selection at click time does nothing.
	        	if (null == item)
					return;  // no hyperlinks
	        	
        		doc.State.ShellExecuteCmd(hyper.URL, item);
        	}
   		
        }

        
        ///<summary>Collection of current hyperlinks commands</summary>
        private List<ToggleCommand> m_hyperlink_commands = new List<ToggleCommand>();

    }
    
}
