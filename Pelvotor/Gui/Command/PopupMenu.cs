using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui.Command
{
    //
    // Summary:
    //     Popup menu command class
    /// <summary>
    /// Popup menu command class
    /// </summary>
    public class PopupMenu : BaseCommand, Autodesk.Pelvotor.Gui.Interface.IPopupMenu, Autodesk.Pelvotor.Gui.Interface.IBaseCommand, Autodesk.Pelvotor.Gui.Interface.IHelp
    {
        private PopupInitHandler m_init_handler;
        private PopupOpeningHandler m_opening_handler;
        private List<IBaseCommand> m_commands = new List<IBaseCommand>();

        private PopupClosedHandler m_closed_handler;
        private string m_activated_cmd = string.Empty;
        private ContextMenuStrip m_cxtMenu;
        private ToolStripItemCollection m_cxtParent;
        private static ToolStripMenuItem s_currentItem;
        private bool m_tracking;
        private List<PopupMenu> m_submenu_list = new List<PopupMenu>();

        //
        // Summary:
        //     Construct popup command
        //
        // Parameters:
        //   id:
        //     Command Id
        /// <summary>
        /// Construct popup command
        /// </summary>
        /// <param name="id">Command Id</param>
        internal PopupMenu(string id) : base(id)
        {
        }

        //
        // Summary:
        //     Construct popup command
        //
        // Parameters:
        //   itemText:
        //     Command display text
        //
        //   id:
        //     Command Id
        /// <summary>
        /// Construct popup command
        /// </summary>
        /// <param name="id">Command Id</param>
        internal PopupMenu(string itemText, string id) : this(id)
        {
            Text = itemText;
        }

        //
        // Summary:
        //     Sub commands
        /// <summary>
        /// Sub commands
        /// </summary>
        /// <summary>
        /// Sub commands
        /// </summary>
        public IEnumerable<IBaseCommand> Commands
        {
            get
            {
                return m_commands;
            }
        }

        //
        // Summary:
        //     Command icon
        /// <summary>
        /// Icon command
        /// </summary>
        /// <summary>
        /// Command icon
        /// </summary>
        public string Icon { get; set; }

        //
        // Summary:
        //     Accelerator Key
        /// <summary>
        /// Accelerator Key
        /// </summary>
        /// <summary>
        /// Accelerator Key
        /// </summary>
        public char Accelerator { get; set; }

        //
        // Summary:
        //     Display context menu
        //
        // Parameters:
        //   pos:
        //     Menu position
        //
        //   title:
        //     Menu title text
        /// <summary>
        /// Display context menu
        /// </summary>
        /// <param name="pos">Menu position</param>
        /// <param name="title">Menu title text</param>
        /// <returns>Chosen command Id</returns>
        public string TrackPopupMenu(Point pos, string title)
        {
            // In tracking mode a click only records the chosen Id and the caller runs nothing, so
            // the Id is returned to the caller instead.
            m_tracking = true;
            Show(pos, title, false);

            // Blocks the caller until the menu closes or is torn down, pumping messages so clicks
            // are handled; ContextMenuClosed nulls m_cxtMenu, which also ends the loop.
            while (m_cxtMenu != null && m_cxtMenu.Visible)
            {
                Application.DoEvents();
            }
            // Empty when the menu closed without a click, or when Show gave up because no item
            // could be built.
            return m_activated_cmd;
        }

       
        //
        // Summary:
        //     Display context menu
        //
        // Parameters:
        //   pos:
        //     Menu position
        //
        //   title:
        //     Menu title text
        //
        //   snapCursor:
        //     Snap the cursor to the position
        /// <summary>
        /// Display context menu
        /// </summary>
        /// <param name="pos">Menu position</param>
        /// <param name="title">Menu title text</param>
        /// <param name="snapCursor">Snap the cursor to the position</param>
        public void ShowPopupMenu(Point pos, string title, bool snapCursor)
        {
            // Non-tracking mode runs the clicked command directly from OnContextItemClicked.
            m_tracking = false;
            Show(pos, title, snapCursor);

            while (m_cxtMenu != null && m_cxtMenu.Visible)
            {
                Application.DoEvents();
            }
        }



        //
        // Summary:
        //     Display context menu
        //
        // Parameters:
        //   pos:
        //     Menu position
        //
        //   title:
        //     Menu title text
        /// <summary>
        /// Display context menu
        /// </summary>
        /// <param name="pos">Menu position</param>
        /// <param name="title">Menu title text</param>
        public void ShowPopupMenu(Point pos, string title)
        {
            ShowPopupMenu(pos, title, false);
        }

        //
        // Summary:
        //     Get command item at screen position
        //
        // Parameters:
        //   screenPos:
        //     Screen to check screenPosition
        //
        public IBaseCommand CommandAt(Point screenPos)
        {
            // Uses the item last entered by the mouse rather than hit-testing screenPos; the
            // static field is shared by every popup, including submenus, so it reflects whichever
            // item the cursor is over now.
            if (s_currentItem != null)
            {
                string cmdId = s_currentItem.Tag as string;
                return CommandManager.FindCommand(cmdId);
            }
            return null;
        }
        
        //
        // Summary:
        //     Show help for menu item under mouse cursor
        /// <summary>
        /// Show help for menu item under mouse cursor
        /// </summary>
        public bool ShowContextMenuHelp()
        {
            // Stop if not in a popup menu
            if (m_cxtParent == null)
            {
                return false;
            }
            
            // The position is passed along but CommandAt resolves the item through the
            // hovered-item field.
            Point pos = Cursor.Position;
            IBaseCommand item = CommandAt(pos);
            if (item != null)
            {
                // Cleared here so an earlier popup item's suppression does not carry over to this
                // request.
                NWHelp.IgnoreHelpRequest = false;

                if (item is IPopupMenu)
                {
                    // no help for popups
                    NWHelp.IgnoreHelpRequest = true;
                    return true;
                }

                // Check if the command wants to override the help event
                BaseCommand baseCommand = item as BaseCommand;
                if (baseCommand != null && baseCommand.TryOverrideHelpEvent())
                {
                    return true;
                }                

                // With a context "Ctx" and help Id "Open", the topic becomes "Ctx__Open"; with no
                // context the plain help Id is used.
                string helpID = item.HelpID;
                if (!string.IsNullOrEmpty(CommandManager.CurrentContext))
                {
                    helpID = CommandManager.CurrentContext + "__" + helpID;
                }
                NWHelp.ShowHelp(NWHelp.DefaultHelpFile, helpID);                
                return true;
            }
            return false;
        }

        //
        // Summary:
        //     Find command by Id
        //
        public IBaseCommand FindItem(string itemId)
        {
            IBaseCommand item = CommandManager.FindCommand(itemId);
            if (item == null)
            {
                item = CommandManager.FindMenu(itemId);
            }

            // Only direct children count here; RecurseFindItem also searches nested popups.
            if (m_commands.Contains(item))
            {
                return item;
            }

            return null;
        }

        //
        // Summary:
        //     Find position of separator
        //
        // Parameters:
        //   n:
        //     Nth separator occurence
        public int FindSeparator(int n)
        {
            int sep_count = 0;
            int pos = -1;
            // Returns the index of separator number n, counted from 0; for items [A, Sep, B, Sep]
            // n=1 gives 3. Returns -1 when there are fewer separators or n is negative.
            for (int i = 0; i < m_commands.Count; ++i)
            {
                IBaseCommand c = m_commands[i];
                if (c is Separator)
                    ++sep_count;

                // Checked after every item, so for n = -1 the first non-separator item matches at
                // once with sep_count 0.
                if (sep_count == (n + 1))
                {
                    pos = i;
                    break;
                }
            }

            return pos;
        }

        //
        // Summary:
        //     Recursively find command by Id 
        //
        // Parameters:
        //   itemId:
        //     Command Id
        public IBaseCommand RecurseFindItem(string itemId)
        {
            IBaseCommand item = CommandManager.FindCommand(itemId);
            if (item == null)
            {
                item = CommandManager.FindMenu(itemId);
            }

            // Matches only the same object reference registered with the manager, not just an
            // equal Id.
            if (Contains(item))
            {
                return item;
            }

            return null;
        }
        
        private bool Contains(IBaseCommand item)
        {
            if (m_commands.Contains(item))
            {
                return true;
            }

            foreach (IBaseCommand child in m_commands)
            {
                PopupMenu child_menu = child as PopupMenu;
                if (child_menu != null)
                {
                    if (child_menu.Contains(item))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        //
        // Summary:
        //     Insert a command in the context menu
        //
        // Parameters:
        //   command:
        //     command to insert
        //
        //   pos:
        //     position
        public void InsertContextCommand(ToggleCommand command, int pos)
        {
            ToolStripMenuItem item = CreateMenuItem(command);
            if (item == null)
            {
                return;
            }

            // A negative pos appends. These edit the live menu, so m_cxtParent must be set,
            // meaning the menu must be showing; after close it is null.
            if (pos < 0)
            {
                m_cxtParent.Add(item);
            }
            else
            {
                m_cxtParent.Insert(pos, item);
            }
        }
        //
        // Summary:
        //     Insert a separator in the context menu
        //
        // Parameters:
        //   pos:
        //     position
        public void InsertContextSeparator(int pos)
        {
            if (pos < 0)
            {
                m_cxtParent.Add(new ToolStripSeparator());
            }
            else
            {
                m_cxtParent.Insert(pos, new ToolStripSeparator());
            }
        }

        //
        // Summary:
        //     Remove an item from the context menu
        //
        // Parameters:
        //   itemID:
        //     command Id
        public void RemoveContextCommand(string itemID)
        {
            ToolStripMenuItem item = FindContextItem(itemID);
            if (item != null)
            {
                m_cxtParent.Remove(item);
            }
        }

        //
        // Summary:
        //     Update an item in the context menu
        //
        // Parameters:
        //   itemID:
        //     command Id
        //
        //   newText:
        //     new display text
        public void UpdateContextCommand(string itemID, string newText)
        {
            ToolStripMenuItem item = FindContextItem(itemID);
            if (item != null)
            {
                item.Text = newText;
            }
        }
        //
        // Summary:
        //     Add command to menu at the end of the list
        //
        // Parameters:
        //   command:
        //     Command to add
        /// <summary>
        /// Add command to menu at the end of the list
        /// </summary>
        /// <param name="command">Command to add</param>
        public void AddCommand(IBaseCommand command)
        {
            m_commands.Add(command);
        }


        //
        // Summary:
        //     Insert Command at chosen position in the popup menu
        //
        // Parameters:
        //   command:
        //     Command to be inserted
        //
        //   insertPos:
        //     Position in the popup menu
        /// <summary>
        /// Insert Command at chosen position in the popup menu
        /// </summary>
        /// <param name="command">Command to insert</param>
        /// <param name="insertPos">Position the command should be inserted in the popupmenu</param>
        public void InsertCommand(IBaseCommand command, int insertPos)
        {
            // An out-of-range position appends rather than throwing; inserting at Count also
            // appends.
            if (insertPos < 0 || insertPos >= m_commands.Count)
            {
                m_commands.Add(command);
            }
            else
            {
                m_commands.Insert(insertPos, command);
            }
        }

        //
        // Summary:
        //     Remove command from popup menu
        //
        // Parameters:
        //   command:
        //     Command to be removed
        /// <summary>
        /// Remove command from popup menu
        /// </summary>
        /// <param name="command">Command to remove</param>
        public void RemoveCommand(IBaseCommand command)
        {
            // Removes every occurrence, since the same command may have been added more than once.
            while (m_commands.Contains(command))
            {
                m_commands.Remove(command);
            }
        }
       
        private void Show(Point pos, string title, bool snapCursor)
        {
            // Reset so an old choice is not returned if this showing ends without a click.
            m_activated_cmd = string.Empty;
            SetupContextMenu(title);
            if (m_cxtMenu != null && m_cxtMenu.Items.Count > 0)
            {
                // Call the opening event before we show the context menu.
                if (m_opening_handler != null)
                {
                    m_opening_handler(this);
                }

                // Check the last item and remove it if it is a separator (the opening handler may
                // have left none)
                if (m_cxtMenu.Items.Count > 0 && m_cxtMenu.Items[m_cxtMenu.Items.Count - 1] is ToolStripSeparator)
                {
                    m_cxtMenu.Items.RemoveAt(m_cxtMenu.Items.Count - 1);
                }

                // If there is nothing, cancel show context menu
                if (m_cxtMenu.Items.Count == 0)
                {
                    return;
                }

                InvokeContextMenu(pos, snapCursor);
            }
        }
        //
        // Summary:
        //     Initialize context menu items from the commands
        //
        // Parameters:
        //   title:
        //     Menu title text
        private void SetupContextMenu(string title)
        {            
            // A fresh strip is built each showing so items reflect the current CanExecute and
            // check state.
            m_cxtMenu = new ContextMenuStrip();
            m_cxtMenu.RenderMode = ToolStripRenderMode.System;

            // Get the menu font from the user's user interface setting and assign the
            // context menu's font to that.
            m_cxtMenu.Font = DisplaySettings.MenuFont; 
            
            m_cxtParent = m_cxtMenu.Items;
            m_cxtParent.Clear();

            m_submenu_list.Clear();

            IBaseCommand prevItem = null;
            for (int i = 0; i < m_commands.Count; ++i)
            {
                IBaseCommand item = m_commands[i];

                // Prevent adjacent separators
                if (item is Separator && prevItem != null && !(prevItem is Separator))
                {
                    m_cxtParent.Add(new ToolStripSeparator());
                    prevItem = item;
                    continue;
                }

                ToolStripMenuItem menu_item = null;

                PopupMenu subMenu = item as PopupMenu;
                if (subMenu != null)
                {
                    menu_item = CreateSubMenu(subMenu);
                }
                else if (item is ToggleCommand)
                {
                    menu_item = CreateMenuItem(item as ToggleCommand);
                }


                if (menu_item != null)
                {
                    m_cxtParent.Add(menu_item);
                    prevItem = item;

                    // The title replaces the text of the first entry only if command 0 produced an
                    // item; if it was skipped, no title is shown.
                    if (!string.IsNullOrEmpty(title) && i == 0)
                    {
                        string newTitle = title;
                        // Single ampersands are doubled so they display literally instead of
                        // marking a mnemonic, e.g. "A&B" becomes "A&&B"; text with "&&" is taken
                        // as already escaped.
                        if (!title.Contains("&&"))
                            newTitle = title.Replace("&","&&");
                        menu_item.Text = newTitle;
                        menu_item.Font = new Font(SystemFonts.MenuFont, FontStyle.Bold);
                    }
                }
            }
            
            DefineCommandAccelerators(m_cxtParent);
        }
        private void InvokeContextMenu(Point pos, bool snapCursor)
        {
            Point current_pos = Cursor.Position;
            // Empty and (-1,-1) both mean no explicit position, so one is derived from the active
            // dock window or the main window.
            if (pos != Point.Empty && pos != new Point(-1,-1))
            {
                // is there a dock window?
                IDockWindow activeDockWindow = NWForm.ApplicationMainWnd.DockWindowHitTest(pos);
                if (activeDockWindow != null)
                {
                    if (!activeDockWindow.Active)
                    {
                        activeDockWindow.Activate();
                    }

                    // Sets the help context used as the topic prefix in ShowContextMenuHelp.
                    CommandManager.CurrentContext = activeDockWindow.HelpID;
                }
                else
                {
                    CommandManager.CurrentContext = string.Empty;
                }
            }
            else
            {
                // try calculated point based on first command

                // how to determine a point for context menu?
                //  if we have a dock window, then point is in the middle of it
                Rectangle position = Rectangle.Empty;
                IDockWindow activeDockWindow = NWDockWindow.ActiveWindow;
                if (activeDockWindow == null)
                {
                    if (NWForm.ApplicationMainWnd != null)
                    {
                        position = NWForm.ApplicationMainWnd.Bounds;
                    }
                }
                else
                {
                    CommandManager.CurrentContext = activeDockWindow.HelpID;

                    Point scr_pos = new Point(activeDockWindow.ScreenLocation.X + activeDockWindow.ClientRectangle.Location.X, activeDockWindow.ScreenLocation.Y + activeDockWindow.ClientRectangle.Location.Y);
                    Size size = activeDockWindow.ClientRectangle.Size;
                    Rectangle screen_rect = new Rectangle(scr_pos, size);

                    // When the cursor is already inside the active dock window the menu opens
                    // there; otherwise it opens at the centre of that window.
                    if (screen_rect.Contains(current_pos))
                    {
                        pos = current_pos;
                    }
                    else
                    {
                        position = screen_rect;
                    }
                }

                if (position != Rectangle.Empty)
                {
                    // Centre of the chosen rectangle; bounds (100,50,800,600) give (500,350).
                    int x = position.X + position.Width / 2;
                    int y = position.Y + position.Height / 2;
                    pos = new Point(x, y);
                }

                // A derived position always moves the cursor there so the menu appears under it.
                snapCursor = true;
            }

            if (current_pos != pos && snapCursor)
            {
                Cursor.Position = pos;
            }

            CommandManager.SetCurrentContextMenu(this);

            // A new strip is made per showing, so this handler is attached once per strip.
            m_cxtMenu.Closed += new ToolStripDropDownClosedEventHandler(this.ContextMenuClosed);

            Screen screen = Screen.PrimaryScreen;
            if (Screen.FromPoint(pos) != screen)
            {
                screen = Screen.FromPoint(pos);
            }

            // need to determine of the menu would display within the screen
            //  change the point if not
            bool fRight = false;
            bool fDown = false;
            // Flips the menu to the other side of the point when it would cross the right or
            // bottom edge of the screen holding the point. Width and Height are read before the
            // first Show.
            if (screen.Bounds.Right < pos.X + m_cxtMenu.Width)
            {
                fRight = true;
            }

            if (screen.Bounds.Bottom < pos.Y + m_cxtMenu.Height)
            {
                fDown = true;
            }

            if (fRight && fDown)
            {
                pos = new Point(pos.X - m_cxtMenu.Width, pos.Y - m_cxtMenu.Height);
                m_cxtMenu.DefaultDropDownDirection = ToolStripDropDownDirection.AboveLeft;

            }
            else if (fRight)
            {
                pos = new Point(pos.X - m_cxtMenu.Width, pos.Y);
                m_cxtMenu.DefaultDropDownDirection = ToolStripDropDownDirection.AboveLeft;
            }
            else if (fDown)
            {
                pos = new Point(pos.X, pos.Y - m_cxtMenu.Height);

            }


            // Capture is held only around Show and released right after it.
            if (!m_cxtMenu.Capture)
            {
                m_cxtMenu.Capture = true;
            }
            
            m_cxtMenu.Show(pos);
            
            // The strip may already have been closed and nulled while showing, hence the null
            // check.
            if (m_cxtMenu != null && m_cxtMenu.Capture) m_cxtMenu.Capture = false;
        }
        
        private ToolStripMenuItem CreateSubMenu(PopupMenu popupCmd)
        {

            ToolStripMenuItem item = new ToolStripMenuItem();
            
            IBaseCommand prevCmdItem = null;
            // Same separator rule as SetupContextMenu, applied to each nested level by recursion.
            for (int i = 0; i < popupCmd.m_commands.Count; ++i)
            {
                IBaseCommand cmdItem = popupCmd.m_commands[i];

                // Prevent adjacent separators
                if (cmdItem is Separator && prevCmdItem != null && !(prevCmdItem is Separator))
                {
                    item.DropDownItems.Add(new ToolStripSeparator());
                    prevCmdItem = cmdItem;
                    continue;
                }

                ToolStripMenuItem menu_item = null;

                PopupMenu subMenu = cmdItem as PopupMenu;
                if (subMenu != null)
                {
                    menu_item = CreateSubMenu(subMenu);
                }
                else if (cmdItem is ToggleCommand)
                {
                    menu_item = CreateMenuItem(cmdItem as ToggleCommand);
                }


                if (menu_item != null)
                {
                    item.DropDownItems.Add(menu_item);
                    prevCmdItem = cmdItem;
                }
            }

            // A submenu with no runnable items is left out entirely instead of showing as an empty
            // entry.
            if (item.DropDownItems.Count > 0)
            {
                item.Text = popupCmd.Text;
                item.Tag = popupCmd.CommandId;
                item.MouseEnter += new System.EventHandler(OnContextItemMouseEnter);
                item.MouseLeave += new System.EventHandler(OnContextItemMouseLeave);

                // Points the child at its live item list so its opening handler and the
                // InsertContext methods act on this dropdown.
                popupCmd.m_cxtParent = item.DropDownItems;
                UpdateSubMenu(popupCmd);
               
                DefineCommandAccelerators(item.DropDownItems);

                return item;
            }

            return null;
        }
      
        private ToolStripMenuItem CreateMenuItem(ToggleCommand command)
        {
            bool bChecked;
            int bConfigId;
            // Items whose command cannot run are left out, not shown disabled.
            bool canExec = command.CanExecute(null, out bChecked, out bConfigId);
            if (!canExec)
            {
                return null;
            }

            ToolStripMenuItem item = new ToolStripMenuItem();
            string display_string = !string.IsNullOrEmpty(command.DisplayText) ? command.DisplayText : command.Text;
            display_string = AddAccelerator(display_string, command.Accelerator);
            item.Text = display_string;
            item.Checked = bChecked;
            item.Tag = command.CommandId;
            if (command.Shortcut != null)
            {
                item.ShortcutKeyDisplayString = command.Shortcut.ToString();
            }

            item.Click += new System.EventHandler(OnContextItemClicked);
            item.MouseEnter += new System.EventHandler(OnContextItemMouseEnter);
            item.MouseLeave += new System.EventHandler(OnContextItemMouseLeave);

            return item;
        }

        private string AddAccelerator(string commandText, char accelerator)
        {
            // A zero char means no accelerator; text that already has an ampersand keeps its own
            // mnemonic.
            if (accelerator.Equals(Char.MinValue))
                return commandText;
            if (commandText.Contains("&"))
                return commandText;

            if (! String.IsNullOrEmpty(commandText))
            {
                // Marks the first match, trying the other case if needed, e.g. "Save" with 's'
                // becomes "&Save".
                int index = commandText.IndexOf(accelerator);

                // If it doesn't work it might be because of case
                // Workaround: Try looking for the upper case
                if (index < 0)
                {
                    // If it is already an uppercase then look for the lower case instead of the upper
                    if (accelerator.ToString() == accelerator.ToString().ToUpper())
                        index = commandText.IndexOf(accelerator.ToString().ToLower());
                    else
                        index = commandText.IndexOf(accelerator.ToString().ToUpper());
                }
                if (index >= 0)
                    commandText = commandText.Insert(index, "&");

                // If there is already an ampersand, ignore the accelerator provided and return
                if (commandText.Contains("&"))
                    return commandText;

                // Add another underscore if it is required
                string apac_fix_ui = Api.Application.Resources.GetStringSafe("RoamerGUI_APAC_UICulture");
                // When the resource is "1" and the letter is absent from the text, it is appended
                // as " (&X)".
                if (!String.IsNullOrEmpty(apac_fix_ui))
                {
                    // This is the code when there are no accelerator keys found for the APAC support
                    if (apac_fix_ui == "1") // RoamerGUI_APAC_UICulture is '1'
                        commandText = commandText + " (&" + accelerator.ToString().ToUpper() + ")";

                }
            }

            return commandText;
        }

        private void DefineCommandAccelerators(ToolStripItemCollection menu)
        {
            string apac_fix_ui = Api.Application.Resources.GetStringSafe("RoamerGUI_APAC_UICulture");
            if (!String.IsNullOrEmpty(apac_fix_ui))
            {
                // When that resource is "1", automatic mnemonics are skipped and only the appended
                // " (&X)" form is used.
                if (apac_fix_ui == "1") // RoamerGUI_APAC_UICulture is '1'
                    return;
            }

            ToolStripItemCollection items = menu;
            SortedList<char, ToolStripMenuItem> accel_used = new SortedList<char, ToolStripMenuItem>();
            List<ToolStripMenuItem> unused_accel_menu = new List<ToolStripMenuItem>();


            for (int i = 0; i < items.Count; ++i)
            {
                ToolStripMenuItem item = items[i] as ToolStripMenuItem;
                if (item != null)
                {
                    string text = item.Text;
                    if (!string.IsNullOrEmpty(text))
                    {
                        // Escaped "&&" is removed first so a literal ampersand is not taken as a
                        // mnemonic marker.
                        string remove_amp = text.Replace("&&", "");

                        char accel = Char.MinValue;
                        int pos = remove_amp.IndexOf('&');
                        // An ampersand at the very end marks nothing, so the item is treated as
                        // having no mnemonic.
                        if (pos >= 0 && pos < remove_amp.Length - 1)
                        {
                            accel = remove_amp[pos + 1];
                            if (!accel_used.Keys.Contains(accel))
                            {
                                accel_used[accel] = item;
                            }
                        }
                        else
                        {
                            unused_accel_menu.Add(item);
                        }
                    }
                }
            }

            // define constants
            string cannotUse = "aeiouAEIOU";

            // Passes in order: first letter of a word, last letter of a word if not a vowel, inner
            // consonant, then any letter from the second on. Used letters are checked in both
            // cases, and an item stays without a mnemonic if all fail.
            for (int j = 0; j < unused_accel_menu.Count; ++j)
            {
                bool done = false;

                ToolStripMenuItem item = unused_accel_menu[j];

                string text = item.Text;


                // "...", '+', '-' and '_' are not used as word parts, so they never become the
                // mnemonic.
                string preTxt = text.Replace("...", string.Empty);

                // replace +, - and _ with a space
                preTxt = preTxt.Replace("+", " ");
                preTxt = preTxt.Replace("-", " ");
                preTxt = preTxt.Replace("_", " ");

                // split into individual words
                string[] preTxts = preTxt.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                // first pass; look for first character that is not taken
                foreach (string strPretxt in preTxts)
                {
                    // put word into character array
                    char[] method = strPretxt.ToCharArray();

                    // check to see whether accelerator has been used
                    if (!accel_used.ContainsKey(Char.ToUpper(method[0])) && !accel_used.ContainsKey(Char.ToLower(method[0])))
                    {
                        string preString = "&" + strPretxt;

                        // set the text
                        item.Text = text.Replace(strPretxt, preString);

                        accel_used[method[0]] = item;

                        // we're done
                        done = true;
                        break;
                    }
                }

                // second pass; look for non-vowel that is not taken and insert accel before this spot
                if (!done)
                {
                    foreach (string strPretxt in preTxts)
                    {
                        char[] method = strPretxt.ToCharArray();

                        // check whether no vowel
                        if (cannotUse.IndexOf(method[method.Length - 1]) < 0)
                        {
                            if (!accel_used.ContainsKey(Char.ToUpper(method[method.Length - 1])) && !accel_used.ContainsKey(Char.ToLower(method[method.Length - 1])))
                            {
                                string preString = strPretxt.Insert(strPretxt.Length - 1, "&");

                                // put the accel char before
                                item.Text = text.Replace(strPretxt, preString);

                                // register character as used
                                accel_used[method[method.Length - 1]] = item;
                                done = true;
                                break;
                            }
                        }
                    }
                    if (!done)
                    {
                        foreach (string preTxts_in in preTxts)
                        {
                            char[] method = preTxts_in.ToCharArray();
                            // Inner letters only; the first and last were tried in the earlier
                            // passes.
                            for (int k = 1; k < method.Length - 1; k++)
                            {
                                if (cannotUse.IndexOf(method[k]) < 0)
                                {
                                    if (!accel_used.ContainsKey(Char.ToUpper(method[k])) && !accel_used.ContainsKey(Char.ToLower(method[k])))
                                    {
                                        string preString = preTxts_in.Insert(k, "&");

                                        // put the accel char before
                                        item.Text = text.Replace(preTxts_in, preString);

                                        // register character as used
                                        accel_used[method[k]] = item;
                                        done = true;
                                        break;
                                    }
                                }
                            }
                            if (done)
                                break;
                        }
                        if (!done)
                        {
                            // fourth pass; last pass, allow vowel choice
                            foreach (string strPretxt in preTxts)
                            {
                                char[] method = strPretxt.ToCharArray();

                                for (int k = 1; k < method.Length; ++k)
                                {
                                    if (!accel_used.ContainsKey(Char.ToUpper(method[k])) && !accel_used.ContainsKey(Char.ToLower(method[k])))
                                    {
                                        string preString = strPretxt.Insert(k, "&");

                                        // put the accel char before
                                        item.Text = text.Replace(strPretxt, preString);

                                        accel_used[method[k]] = item;
                                        done = true;
                                        break;
                                    }
                                }

                                if (done)
                                    break;
                            }
                        }
                    }
                }
            }
        }

        private ToolStripMenuItem FindContextItem(string itemID)
        {
            if (m_cxtParent != null)
            {
                foreach (object entry in m_cxtParent)
                {
                    ToolStripMenuItem item = entry as ToolStripMenuItem;
                    // Searches only the top level of the list it is given, not nested dropdowns.
                    if (item != null && item.Tag != null && string.Equals(item.Tag.ToString(), itemID))
                    {
                        return item;
                    }
                }
            }

            return null;
        }

        private void OnContextItemMouseEnter(System.Object sender, EventArgs e)
        {
            s_currentItem = sender as ToolStripMenuItem;
        }

        private void OnContextItemMouseLeave(System.Object sender, EventArgs e)
        {
            s_currentItem = null;
        }

        private void OnContextItemClicked(System.Object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            // Recorded before the tracking check so TrackPopupMenu can return it.
            m_activated_cmd = item.Tag as string;
            if (m_tracking)
                return;

            IBaseCommand cmd = CommandManager.FindCommand(m_activated_cmd);
            ToggleCommand toggleCmd = cmd as ToggleCommand;
            if (toggleCmd != null)
            {
                // Only toggle commands are run from a click; other kinds only record their Id.
                toggleCmd.Execute(null, LcUCIPExecutionContext.lcUCIPExecutionContextUTDB);
            }
        }


        private void ContextMenuClosed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            //context menu was required to close
            // Make sure our submenus are closed first (to call their own closing events)
            foreach (PopupMenu subMenu in m_submenu_list)
            {
                // Submenu closed handlers run before this menu's own handler and before the
                // current-menu reset.
                if (subMenu.PopupClosedHandler != null)
                {
                    subMenu.m_closed_handler(subMenu);
                }
            }
            m_submenu_list.Clear();

            // No current context menu anymore
            CommandManager.SetCurrentContextMenu(null);

            // Do our closing event handler
            if (m_closed_handler != null)
            {
                m_closed_handler(this);
            }

            s_currentItem = null;
            // Nulling the strip ends the wait loops and makes later context edits find nothing.
            m_cxtMenu = null;
            m_cxtParent = null;

            // released context menu
            NWForm.ApplicationMainWnd.ContextMenu = null;
        }

        private void UpdateSubMenu(PopupMenu subMenu)
        {
            if (subMenu == null)
            {
                return;
            }

            // Call the submenu's opening event handler
            if (subMenu.PopupOpeningHandler != null)
            {
                subMenu.m_opening_handler(subMenu);
            }

            ToolStripItemCollection items = subMenu.m_cxtParent;

            // remove separator if it is the last item
            if (items != null && items.Count > 0 && items[items.Count - 1] is ToolStripSeparator)
            {
                items.RemoveAt(items.Count - 1);
            }

            // Recorded so the submenu's closed handler runs when the root menu closes.
            m_submenu_list.Add(subMenu);
        }

        /// <summary>
        /// A popup runs nothing itself; its entries are run individually.
        /// </summary>
        protected override bool DoCmd(EventArgs e)
        {
            return false;
        }
        protected override bool DoUpdate()
        {
            return false;
        }

        //
        // Summary:
        //     Initialize the popup menu - drive event handler
        /// <summary>
        /// Initialize the popup menu - drive event handler
        /// </summary>
        public void Initialize()
        {
            if (m_init_handler != null)
            {
                m_init_handler(this);
            }
        }

        //
        // Summary:
        //     ExecuteHandler
        public override Delegate ExecuteHandler
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        //
        // Summary:
        //     CanExecuteHandler
        public override Delegate CanExecuteHandler
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        //
        // Summary:
        //     Popup opening event handler
        /// <summary>
        /// Popup opening event handler
        /// </summary>
        /// <summary>
        /// OnPopupOpening
        /// </summary>
        public Delegate PopupOpeningHandler
        {
            get
            {
                return m_opening_handler;
            }
            // A delegate of any other type is stored as null and disables the handler instead of
            // throwing.
            set
            {
                m_opening_handler = value as PopupOpeningHandler;
            }
        }

        //
        // Summary:
        //     Popup closed event handler
        /// <summary>
        /// Popup closed event handler
        /// </summary>
        /// <summary>
        /// OnPopupClosed
        /// </summary>
        public Delegate PopupClosedHandler
        {
            get
            {
                return m_closed_handler;
            }
            set
            {
                m_closed_handler = value as PopupClosedHandler;
            }
        }

        //
        // Summary:
        //     PopupMenu initial event handler
        /// <summary>
        /// PopupMenu initial event handler
        /// </summary>
        /// <summary>
        /// Command initial event handler
        /// </summary>
        public Delegate PopupInitHandler
        {
            get
            {
                return m_init_handler;
            }
            set
            {
                m_init_handler = value as PopupInitHandler;
            }
        }
    }
}
