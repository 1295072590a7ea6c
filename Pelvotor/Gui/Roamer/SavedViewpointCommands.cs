using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.OdViewDll;
using System;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Common;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    using PelvoTor.clr;
    using Autodesk.Pelvotor.Api.Interop;
	
    ///<summary>Command handlers for the saved viewpoint commands</summary>	
    public class SavedViewpointCommands : NWCommandHandler
    {

        ///<summary>Saved item type of an animation cut</summary>
        private const int AnimationCutItemType = 2;

#region Saved Viewpoint Callbacks and Handlers

		///<summary>Constructs the saved view data</summary>
		public SavedViewpointCommands()
		{
			((System.Windows.Forms.Form)NWForm.ApplicationMainWnd).Load += MainWindowLoading;
		}
	
        ///<summary> Saved Item Popup Open Callback  
        ///   This is for "on-the-fly" building of saved view menu</summary>
        public void RoamerGUI_SavedViewpointsMenu_PopupOpening(PopupMenu menu)
        {
        	// A second opening while the menu is already open is ignored, so commands are not
        	// added twice.
        	if (m_viewpoints_context_open)
        		return;
        	
        	SavedItemCommands.BuildDynamicMenu(LcOpSavedItemTypesType.eTYPE_VIEW, menu);

			m_viewpoints_context_open = true;       	
        }
        
        ///<summary> Saved Item Popup Closed Callback</summary>
        public void RoamerGUI_SavedViewpointsMenu_PopupClosed(PopupMenu menu)
        {
        	SavedItemCommands.DynamicMenuClosed(menu);
        	
			// Resetting the flag lets the next opening rebuild the menu from the current saved
			// views.
			m_viewpoints_context_open = false;        	
        }

        ///<summary> This command is executed when the 'go to' type combo box is 
        ///   changed, or is executed from a keyboard shortcut</summary>
        public void RoamerGUI_Viewpoints_TreeCombo_OnExecute(TreeComboCommand cmd, TreeComboCommandEventArgs e)
        {
        	if (cmd == null)
        		return;
        	
        	if (cmd.TreeIterator == null)
        		return;
        		
        	SavedItemTreeIterator iter = e.NewValue as SavedItemTreeIterator;
        	// Picking the view that is already current does nothing.
        	if (iter != null && iter.SavedItem != m_current_view.Get())
        	{
	
        		// something has changed
        		// clear, then set
                m_current_view.Set(null);
        		// Clearing before setting makes the new view be applied as a change.
        		m_current_view.Set(iter.SavedItem);

        	}
        }

        ///<summary> This is called to determine if the "go to" type 
        ///   combo box, usually on the main toolbar, should be enabled</summary>
        public void RoamerGUI_Viewpoints_TreeCombo_CanExecute(TreeComboCommand cmd)
        {
      		if (cmd == null)
        		return;
        	
        	string unsaved = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("RoamerGUI_UnsavedViewpoint");
        	
        	if (cmd.TreeIterator == null)
        	{
        		cmd.DisplayText = unsaved;
        		return;
        	}        	

        	ViewpointTreeIterator iter = cmd.TreeIterator as ViewpointTreeIterator;
        	if (iter != null)
        	{
        		// get the currently active saved viewpoint
        		SavedItem saved_item = m_current_view.Get();
        		// With no current saved view, the current animation item is used.
        		if (saved_item == null)
        			saved_item = m_current_view.GetAnim();
        			
        		if (saved_item != null)
        		{        			
	        		SavedViewpointAnimation anim = saved_item.Parent as SavedViewpointAnimation;
	        		// Views and cuts inside an animation select the animation node in the combo,
	        		// not the item itself.
	        		if (anim != null && ((LcOpSavedItem.GetSavedItemType(saved_item) == (int)LcOpSavedItemTypesType.eTYPE_VIEW) ||
	        		                     (LcOpSavedItem.GetSavedItemType(saved_item) == AnimationCutItemType)))
	        		{
	        			cmd.SelectedItem = iter.GetTreeIterator(anim);
	        		}
	        		else if (LcOpSavedItem.GetSavedItemType(saved_item) != AnimationCutItemType)
	        		{
	        			cmd.SelectedItem = iter.GetTreeIterator(saved_item);
	        		}
	        		else
	        		{
	        			// An animation cut without a parent animation has no combo entry.
	        			cmd.SelectedItem = null;
	        		}
        		}
        		else
        		{
        			cmd.SelectedItem = null;
        		}
        		
        	}
        	
			// Any case that leaves no selection shows the unsaved-viewpoint text.
			if (cmd.SelectedItem == null)
			{
			    // wild card, some combination didnt work out.
				cmd.DisplayText = unsaved;
			}
        
        }

          
        


        ///<summary> At this point, doc loaded and R&D is initialized</summary>
        private void MainWindowLoading(object sender, EventArgs e)
        {
        	// Watching starts only once the main window loads, when the main document exists.
        	BeginWatch();       	
        }

        ///<summary> Hook up the events in which we need notification.</summary>
        void BeginWatch()
        {

            Application.MainDocument.SavedViewpoints.Changed += SavedViewpoints_Changed;
            Application.MainDocument.Models.CollectionChanged += Models_CollectionChanged;
            
            
            // The current-view tracker is created here, so tree combo handlers used before the
            // main window loads find it null.
            m_current_view = new LcOpCurrentSavedView(Application.MainDocument.State);
            

            ((System.Windows.Forms.Form)NWForm.ApplicationMainWnd).Load -= MainWindowLoading;
            ((System.Windows.Forms.Form)NWForm.ApplicationMainWnd).Closed += MainWindowClosed;
        }
        
        ///<summary> At this point the main window has closed</summary> 
        void MainWindowClosed(object sender, EventArgs e)
        {       
        	EndWatch();
        }
        
        ///<summary> Stop watching for events</summary>
        void EndWatch()
        {
			// The two events hooked in BeginWatch are unhooked here, each exactly once, when the
			// main window closes.
			Application.MainDocument.Models.CollectionChanged -= Models_CollectionChanged;

            Application.MainDocument.SavedViewpoints.Changed -= SavedViewpoints_Changed;
        }
        

        ///<summary> A collection of models has been added/removed/reset </summary> 
        private void Models_CollectionChanged(object sender, EventArgs e)
        {
        	RebuildTreeIterator();
        }

        ///<summary> Saved Viewpoints have changed</summary>
        private void SavedViewpoints_Changed(object sender, SavedItemChangedEventArgs e)
        {
			RebuildTreeIterator();        	
        }
        
        
        
        ///<summary>Rebuilds the tree combo's source</summary>
        private void RebuildTreeIterator()
        {
        	TreeComboCommand command =
				CommandManager.FindCommand("RoamerGUI_Viewpoints_TreeCombo") as TreeComboCommand;
			if (command != null)
			{			
				// A fresh iterator is built and the selection cleared, so stale tree entries are
				// never kept selected.
				command.TreeIterator = new ViewpointTreeIterator(ViewpointTreeIterator.SavedViewsItem);										
				command.SelectedItem = null;		
			}    	
        }

#endregion
       
        
        private LcOpCurrentSavedView m_current_view;
		private bool m_viewpoints_context_open = false;   // indicates if we are in context menu					
    }
	

}
