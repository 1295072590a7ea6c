using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Logic;

namespace Autodesk.Pelvotor.Scripter
{
    using Autodesk.Pelvotor.Api.Interop;
    /// <summary>
    /// Group box with the scripts grid and add-script, add-folder and delete buttons. It raises
    /// events for its owner and does no edits itself.
    /// </summary>
    public class ScriptsPane : LogGroupBox
    {
        public event EventHandler AddScriptClicked;
        public event EventHandler AddFolderClicked;
        public event EventHandler DeleteScriptClicked;
        public event EventHandler SelectionChanged;
        private ScriptsGrid m_script_list;
        private LogButton m_addscript_button;
        private LogButton m_addfolder_button;
        private LogButton m_delete_button;


        public ScriptsPane(string caption) :
            base(caption)
        {
            Init();
        }

        /// <summary>
        /// Initialises the interface for this control.
        /// This method is called by the constructor.
        /// </summary>
        private void Init()
        {
            this.Contents.Name = "ScriptsPane";
                
            // The order of these names fixes bmp[0], bmp[1] and bmp[2], which the three buttons
            // use below.
            Image[] bmp = null;
            bmp = ImageUtils.LoadImages(new string[] {"ScripterAddScript.PNG", "ScripterAddFolder.PNG", "ListRemove.png"});

            // a script list
            m_script_list = new ScriptsGrid();
            this.Contents.AddControl(m_script_list);

            // selection 
            m_script_list.SelectionChanged += new EventHandler(OnScriptSelectionChanged);

            //handling right clicking
            m_script_list.MouseUp += new NWMouseArgs.Handler(OnScriptListMouseUp);

            // The Delete key raises the same DeleteScriptClicked event as the delete button.
            m_script_list.DeleteKeyPressed += new EventHandler(DeleteScript_Clicked);

            // An add button 
            m_addscript_button = new LogButton();
            m_addscript_button.ExternalSpacing = false;
            this.Contents.AddControl(m_addscript_button);

            m_addscript_button.Image = bmp[0];
            m_addscript_button.Clicked += new EventHandler(AddScript_Clicked);
            m_addscript_button.ToolTip = Application.Resources.GetStringSafe(ScripterPlugin.Prefix + "AddNewScript");


            // a fold button 
            m_addfolder_button = new LogButton();
            m_addfolder_button.ExternalSpacing = false;
            this.Contents.AddControl(m_addfolder_button);

            m_addfolder_button.Image = bmp[1];
            m_addfolder_button.Clicked += new EventHandler(AddFolder_Clicked);
            m_addfolder_button.ToolTip = Application.Resources.GetStringSafe(ScripterPlugin.Prefix + "AddNewFolder");

            // And a delete button  
            m_delete_button = new LogButton();
            m_delete_button.ExternalSpacing = false;
            this.Contents.AddControl(m_delete_button);

            m_delete_button.Image = bmp[2];
            m_delete_button.Clicked += new EventHandler(DeleteScript_Clicked);
            m_delete_button.ToolTip = Application.Resources.GetStringSafe(ScripterPlugin.Prefix + "DeleteScriptItem");



            // Create the layout for the controls

            // Put the grid into the top part of the group box
            this.Contents.Layout.AddControl(m_script_list).LayoutProperties.Dock = DockPosition.Fill;


            // bottom row for buttons in flow panel
            IFlowLayout flow = this.Contents.Layout.AddFlowPanel(LayoutDirection.LeftToRight, false);
            // The buttons sit in a row along the bottom, and the grid fills the space above.
            flow.LayoutProperties.Dock = DockPosition.Bottom;

            flow.AddControl(m_addscript_button);
            flow.AddControl(m_addfolder_button);
            // Separates the delete button from the two add buttons.
            flow.AddSpacer();
            flow.AddControl(m_delete_button);


            // Keeps the delete button's enabled state in step with the grid selection.
            this.Contents.Idle += new EventHandler(OnIdle);
        }



        /// <summary>
        /// Focus goes to the grid, not the pane, so the grid receives the shortcut keys.
        /// </summary>
        public override void SetFocus()
        {
            // force focus onto the list, so our shortcut buttons work

            m_script_list.SetFocus();
        }


        /// <summary>
        /// Idle task updates the enabledness of the delete button
        /// </summary>
        private void OnIdle( Object sender, EventArgs e )
        {
            // disable delete button if no selection

            m_delete_button.Enabled = (SelectedItem != null);
        }



        /// <summary>
        /// Pops up editting mode for selected item.
        /// </summary>
        public void PromptRename()
        {
            m_script_list.EditName();
        }



        /// <summary>
        /// The context menu is looked up and set only on the first right-click. Later clicks reuse
        /// the same menu.
        /// </summary>
        private void OnScriptListMouseUp(Object sender, NWMouseArgs e)
        {
            // check if we should make/show a context menu

            if ( (e.Button == NWMouseButton.Right) &&
                 (m_script_list.ContextMenu == null)  )
            {
                // pop up the scripts context menu

                m_script_list.ContextMenu = CommandManager.FindMenu(ScripterPlugin.Prefix + "ScriptsContextMenu");
            }

        }



        /// <summary>
        /// In all three forwarders the sender is the pane, not the button or grid. With no
        /// subscriber nothing happens.
        /// </summary>
        private void AddScript_Clicked(Object sender, EventArgs e)
        {
            if (AddScriptClicked != null)
            {
                AddScriptClicked(this, new EventArgs());
            }
        }


        private void AddFolder_Clicked(Object sender, EventArgs e)
        {
            if (AddFolderClicked != null)
            {
                AddFolderClicked(this, new EventArgs());
            }
        }


        private void DeleteScript_Clicked(Object sender, EventArgs e)
        {
            if (DeleteScriptClicked != null)
            {
                DeleteScriptClicked(this, new EventArgs());
            }
        }


        /// <summary>
        /// The event is forwarded first, then focus is pulled back to the grid.
        /// </summary>
        protected virtual void OnScriptSelectionChanged(Object sender, EventArgs e)
        {
            // pass the event up to the interested client
            if (SelectionChanged != null)
            {
                SelectionChanged(this, e);
            }

            // force the focus to stay on the ScriptsGrid
            // so that our shortcut keys work -- when the user clicked on a field,
            // the focus moved to that field, and we didn't get our shortcuts
            SetFocus();
        }



        /// <summary>
        /// Reads and writes pass straight through to the grid's selection. Null means nothing is
        /// selected.
        /// </summary>
        public SavedItem SelectedItem
        {
            get
            {
                return m_script_list.Selection;
            }

            set
            {
                m_script_list.Selection = value;
            }
        }



        /// <summary>
        /// After a rebuild, an empty selection moves to the first root item.
        /// </summary>
        internal void Rebuild()
        {
            // rebuild the GUI contents
            m_script_list.Rebuild();

            if (SelectedItem == null)
            {
                // no item selected, select first

                IEnumerator<SavedItem> root_items = m_script_list.Interface.GetRootItems();
                // With no root items MoveNext is false and the selection stays null.
                if (root_items.MoveNext())
                {
                    SelectedItem = root_items.Current;
                }
            }

        }



        /// <summary>
        /// Same fallback as Rebuild, but after a plain update of the grid.
        /// </summary>
        internal void Update()
        {
            // update grid
            m_script_list.Update();

            if (SelectedItem == null)
            {
                // no item selected, select first

                IEnumerator<SavedItem> root_items = m_script_list.Interface.GetRootItems();
                // An empty list leaves SelectedItem null.
                if (root_items.MoveNext())
                {
                    SelectedItem = root_items.Current;
                }
            }
        }


    }
}
