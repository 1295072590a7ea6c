using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.OdViewDll;
using Autodesk.Pelvotor.Gui.Command;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    using PelvoTor.clr;
    using Autodesk.Pelvotor.Api.Interop;
	
	 ///<summary> Data about a Saved Item, built from the command's Data 
    ///   object in the dynamic menu commands</summary>
    public class SavedItemData
    {
    		    		
    	///<summary>The saved item type</summary>
    	public LcOpSavedItemTypesType m_type;
    	
    	///<summary>The saved item index (of a given type)</summary>
    	public int m_ndx;
    }
    
    ///<summary> Command Handlers for saved items</summary>
   public class SavedItemCommands
    {

    	///<summary> Returns the current commands generated for the 
    	///   saved item type,  null if none here </summary>
    	public static IEnumerable<ToggleCommand> CurrentSavedItemCommands
    	{
    		get 
    		{
    			// An empty list is reported as null rather than an empty sequence, so callers must
    			// check for null.
    			if (s_saveditem_commands.Count > 0)
    				return s_saveditem_commands;
    			
    			return null; 
    		}
    	}
    	/////<summary> Clears the currently generated Saved Item commands from the menu</summary>
        private static void ClearCurrentCommands()
		{
        	foreach (ToggleCommand cmd in s_saveditem_commands)
        	{

        		CommandManager.RemoveCommand(cmd.CommandId);
        	}
        	
        	s_saveditem_commands.Clear();
		}
        
        ///<summary> Saved Item Popup Closed Callback</summary>
        public static void DynamicMenuClosed(PopupMenu menu)
        {
        	// Only menu entries are removed; the commands stay registered until the next build
        	// clears them.
        	foreach (ToggleCommand cmd in s_saveditem_commands)
        	{
        		menu.RemoveContextCommand(cmd.CommandId);
        	}        	
        }
        
      	
    	///<summary> Builds the dynamic menu for the specified saved item type</summary>
        public static void BuildDynamicMenu(LcOpSavedItemTypesType type, PopupMenu menu)
        {
        	
        	CreateDynamicSavedItemCommands(type);
        	
        	for (int i = 0; i < s_saveditem_commands.Count; ++i)
        	{
        		menu.InsertContextCommand(s_saveditem_commands[i], -1);
        	}        	         	
        }
    	
		///<summary>	Create or update the dynamic Saved Item commands</summary>
        private static void CreateDynamicSavedItemCommands(LcOpSavedItemTypesType type)
		{
        	// Ids restart from the same indexes on each build, so old commands must be removed
        	// before new ones are added.
        	ClearCurrentCommands();       	
        	
        	
        	LcOwDocument scene =
        		Autodesk.Pelvotor.Api.Application.MainDocument.State;

            FolderItem folder;
        	string cmdCategory = string.Empty;
        	string cmd = string.Empty;
        	string info = string.Empty;
        	NamedHelpIds helpid = 0;
        	switch (type)
        	{
        		case LcOpSavedItemTypesType.eTYPE_VIEW:
        			{  // saved views
        				LcOpSavedViewsElement svelem =
        					LcOpSavedViewsElement.Get(scene);
        					// A document without a saved-views element gets no entries.
        					if (null == svelem)
        						return;
        					
        				folder = svelem.Get();
        				cmd = "RoamerGUI_ViewpointCategory";
        				cmdCategory = "RoamerGUI_SavedViewpoint";
        				info = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("RoamerGUI_OM_VP_1_info");
        				helpid = NamedHelpIds.eHelpViewCtxtMenu;
        			}
        			break;
        		case LcOpSavedItemTypesType.eTYPE_SELECTION_SET:
        			{  // selection sets
        				folder =
        					Autodesk.Pelvotor.Api.Application.MainDocument.SelectionSets.RootItem;
        					cmd = "RoamerGUI_EditCategory";
        					cmdCategory = "RoamerGUI_SelectionSet";
        					info = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("RoamerGUI_OM_SELECTIONSET_1_info");
        					helpid = NamedHelpIds.eHelpEditCtxtMenu;
        			}
        			break;
        		default:
        			// Other saved item types produce no menu entries.
        			return;
        	}
        	
        	int count = folder.Children.Count;
        	// Only the first 20 children are scanned, so items beyond index 19 never appear even
        	// if earlier ones are skipped.
        	for(int ndx = 0; ndx < count && ndx < 20; ++ndx)
        	{
        		
        		SavedItem item = folder.Children[ndx];
        		// Children of another type are skipped but keep their index, so ids and stored
        		// indexes match the folder position.
        		if ((int)type == LcOpSavedItem.GetSavedItemType(item))
        		{
        			// For example, the view at index 3 gets SAVEDITEM_eSavedItem_View_3.
        			string id = "SAVEDITEM_" + type.ToString() + "_" + ndx.ToString();
        		
        			ToggleCommandDefinition def = new ToggleCommandDefinition(id);
                   	ToggleCommand command = CommandManager.AddCommand(cmd, def) as ToggleCommand;
                   	
        			command.CIPCommandId = cmdCategory;
        			command.Text = item.DisplayName;
        			command.StatusBarInfo = info;

        			
        			SavedItemData data = new SavedItemData();
        			// The folder index is stored, not the item itself, so activation looks it up
        			// again later.
        			data.m_ndx = ndx;
        			data.m_type = type;
        			command.Data = data;
        			
        			command.HelpID = helpid.ToString();

        			CommandManager.AddCommandHandler(command.CommandId, new CommandExecuteHandler(SavedItemCmd_OnExecute));
        			
        			s_saveditem_commands.Add(command);
        		}
        	}
		
		}
		
		 ///<summary> Activates the saved item </summary>
        static void SavedItemCmd_OnExecute(ToggleCommand cmd)
        {
        	SavedItemData data = (SavedItemData)cmd.Data;
        	
        	ActivateSavedItem(data);
        }

        
        
        ///<summary> Activates the saved item associated with the data</summary>
        static void ActivateSavedItem(SavedItemData data)
        {
            Document doc = Autodesk.Pelvotor.Api.Application.MainDocument;
            LcOwDocument scene = doc.State;
            
			switch (data.m_type)
    		{
    			case LcOpSavedItemTypesType.eTYPE_VIEW:
    				{  // saved views
    					LcOpSavedViewsElement svelem =
    						LcOpSavedViewsElement.Get(scene);
        					if (null == svelem)
        						return;
        					
    					FolderItem folder = svelem.Get();

    					// The folder may have changed since the menu was built, so the stored
    					// index is range-checked first.
    					if(data.m_ndx < 0 || data.m_ndx >= folder.Children.Count)
    						return;
    					
				        SavedItem item = folder.Children[data.m_ndx];

	        			if (null == item)
		        			return;

		        		// A type mismatch means the folder was changed since the menu was built,
		        		// and the click is ignored.
		        		if ((int)data.m_type != LcOpSavedItem.GetSavedItemType(item))
		        		    return;  // something changed with saved items,  wrong type at index
		        		    

						
		        		scene.SetCurrentSavedView(item);

    				}
    				break;
    				
    			case LcOpSavedItemTypesType.eTYPE_SELECTION_SET:
    				{  // selection sets
    					
    					FolderItem folder =
        					Autodesk.Pelvotor.Api.Application.MainDocument.SelectionSets.RootItem;
        					
        					if(data.m_ndx < 0 || data.m_ndx >= folder.Children.Count)
    						return;
        				
        				
				        SavedItem item = folder.Children[data.m_ndx];


	        			if (null == item)
		        			return;

		        		if ((int)data.m_type != LcOpSavedItem.GetSavedItemType(item))
		        		    return;  // something changed with saved items,  wrong type at index
		        		    
						SelectionSet set = (SelectionSet)item;
						
						// The current selection is replaced with the set's items, not added to.
						doc.CurrentSelection.CopyFrom(set.GetSelectedItems(doc));
    				}
    				break;
    				
    			
    		}
		
        }        

    

 		
		
       ///<summary>Collection of current Saved Item commands (based on type)</summary>
        private static List<ToggleCommand> s_saveditem_commands = new List<ToggleCommand>();

    }
    
}
