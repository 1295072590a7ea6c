/*
 * A Janus menu bar that holds popup menus and dynamic items on top of the shared container logic.
 * Popups and dynamic commands are registered with the CommandManager, while the bar receives new
 * objects built from the registered ones. ClearDynamicItems and RemoveEmptyPopupMenus recurse into
 * popups to strip dynamic entries, placeholders, empty popups and repeated separators. Show copies
 * the bar's items into a lazily created context menu and displays it at a point.
 */
using System.Drawing;
using Janus.Windows.UI.CommandBars;
using PelvoTor.Gui.Interface;
using System.Collections.Generic;

namespace PelvoTor.Gui.ToolkitWrappers
{
    public class NWMenuBar : NWCommandContainer, IMenu
    {
        public NWMenuBar(string uniqueName)
            : base(uniqueName)
        {
            Init();
            this.Text = "";
        }

        public NWMenuBar(string title, string uniqueName)
            : base(uniqueName)
        {
            Init();
            this.Text = title;
        }

        /// <summary>
        /// Sets up a menu bar with text and images, docked at the top, whose control Name mirrors
        /// Key.
        /// </summary>
        private void Init()
        {
            this.CommandBarType = CommandBarType.MenuBar;
            this.CommandsStyle = CommandStyle.TextImage;
            this.DockStyle = BarsDockStyle.Top;
            this.Name = this.Key;
        }

        public IMenu AddPopupMenu(string uniqueName)
        {
            int position = this.Commands.Count;
            return InsertPopupMenu(uniqueName, position);
        }

        public IMenu AddPopupMenu(string uniqueName, string differentText)
        {
            int position = this.Commands.Count;
            return InsertPopupMenu(uniqueName, position, differentText);
        }

        public IMenu AddPopupMenu(IMenu menuItem)
        {
            int position = this.Commands.Count;
            return InsertPopupMenu(menuItem, position);
        }

        /// <summary>
        /// A name already registered with the CommandManager yields a new popup built from the
        /// registered one. An unknown name yields a new empty popup, which the IMenu overload then
        /// registers.
        /// </summary>
        public IMenu InsertPopupMenu(string uniqueName, int index)
        {
            NWPopupMenu popup;
            if (this.CommandManager.Commands.Contains(uniqueName))
            {
                popup = new NWPopupMenu((NWPopupMenu)this.CommandManager.Commands[uniqueName]);
            }
            else
            {
                popup = new NWPopupMenu(uniqueName);
            }
            return InsertPopupMenu(popup, index);
        }

        public IMenu InsertPopupMenu(string uniqueName, int index, string differentText)
        {
            // The popup returned by the call is not kept, so it is looked up again by name in this
            // bar, and the text is set on that bar item.
            InsertPopupMenu(uniqueName, index);
            NWPopupMenu popup = (NWPopupMenu)this.Commands[uniqueName];
            popup.Text = differentText;
            return popup;
        }

        /// <summary>
        /// Only NWPopupMenu is accepted; anything else returns null. An unregistered popup is
        /// registered itself, and a new popup built from it is inserted. When the argument is the
        /// registered instance, a new popup is also built. Any other popup with a registered key is
        /// inserted as given. The returned menu is the inserted one, which can differ from the
        /// argument.
        /// </summary>
        public IMenu InsertPopupMenu(IMenu menuItem, int index)
        {
            NWPopupMenu nwMenu = menuItem as NWPopupMenu;
            if (nwMenu != null)
            {
                if (!this.CommandManager.Commands.Contains(nwMenu.Key))
                {
                    this.CommandManager.Commands.Add(nwMenu);
                    nwMenu = new NWPopupMenu(nwMenu);
                }
                else if (object.ReferenceEquals(this.CommandManager.Commands[nwMenu.Key], nwMenu))
                {
                    nwMenu = new NWPopupMenu(nwMenu); // create a copy and just add it
                }
                this.Commands.Insert(index, nwMenu);
                return nwMenu;
            }
            return null;
        }

        public ICommand AddDynamicItem(string commandId)
        {
            int position = this.Commands.Count;
            return InsertDynamicItem(commandId, position);
        }

        /// <summary>
        /// Any command already registered under this id is dropped first, then a new dynamic
        /// NWCommand is registered and inserted. The returned object is the registered command.
        /// InsertItem puts a further NWCommand built from it into the bar, and the index it returns
        /// is discarded.
        /// </summary>
        public ICommand InsertDynamicItem(string commandId, int index)
        {

            //if we have duplicate dynamic items we need to remove the previous one 
            // and add a new one.
            if (this.CommandManager.Commands.Contains(commandId))
            {
                this.CommandManager.Commands.Remove(this.CommandManager.Commands[commandId]);
            }
            NWCommand command = new NWCommand(commandId);
            command.IsDynamic = true;
            this.CommandManager.Commands.Add(command);
            InsertItem(command, index);
            return command;
        }

        public void RemovePopupMenu(IMenu menuItem)
        {
            NWPopupMenu nwMenu = menuItem as NWPopupMenu;
            if (nwMenu != null)
            {
                if (this.Commands.Contains(nwMenu.Id))
                {
                    this.Commands.Remove(nwMenu);
                }
            }
        }


        /// <summary>
        /// Walks backwards so that removals do not shift items still to be visited, and resolves
        /// each item to the root of its BaseCommand chain. Popups with subitems are cleaned
        /// recursively first. Dynamic roots are removed from the bar and unregistered from the
        /// CommandManager. Placeholders are only removed from the bar, since InsertPlaceholder
        /// never registers them.
        /// </summary>
        public void ClearDynamicItems()
        {
            for (int i = this.Commands.Count - 1; i >= 0; i--)
            {
                UICommand command = this.Commands[i];
                while (command.BaseCommand != null)
                {
                    command = command.BaseCommand;
                }

                NWCommand nwCmd = command as NWCommand;
                if (nwCmd != null)
                {
                    if (nwCmd.Commands.Count > 0)
                    {
                        NWPopupMenu popup = nwCmd as NWPopupMenu;
                        if (popup != null)
                        {
                            popup.ClearDynamicItems();
                        }
                    }

                    if (nwCmd.IsDynamic)
                    {
                        this.Commands.Remove(this.Commands[i]);
                        this.CommandManager.Commands.Remove(nwCmd);
                    }
                    else if (nwCmd.Id == NWCommand.PlaceholderId)
                    {
                        this.Commands.Remove(this.Commands[i]);
                    }
                }
            }
        }

        /// <summary>
        /// The context menu is cleared and refilled from the bar's items on every call, so it
        /// matches the bar's current contents.
        /// </summary>
        public void Show(Point pos)
        {
            ContextMenu.Commands.Clear();
            for (int i = 0; i < this.Commands.Count; i++)
            {
                this.ContextMenu.Commands.Add(this.Commands[i]);
            }

            this.ContextMenu.Show(pos);
        }

        private bool dynamic;
        public bool IsDynamic
        {
            get
            {
                return dynamic;
            }
            set
            {
                dynamic = value;
            }
        }


        private UIContextMenu cxt;
        /// <summary>
        /// Created on first use with this bar's CommandManager and Key, then reused for every Show.
        /// </summary>
        protected UIContextMenu ContextMenu
        {
            get
            {
                if (cxt == null)
                {
                    cxt = new UIContextMenu(this.CommandManager, this.Key);
                }
                return cxt;
            }
        }

        public DockPosition Dock
        {
            get
            {
                return NWCommandManager.GetDockPos(DockStyle);
            }
            set
            {
                DockStyle = NWCommandManager.GetDockStyle(value);
            }
        }

        /// <summary>
        /// Runs from the last item down and recurses before testing for emptiness, so a popup whose
        /// children were all empty popups is removed too.
        /// </summary>
        internal void RemoveEmptyPopupMenus()
        {
            for (int i = this.Commands.Count - 1; i >= 0; i--)
            {
                NWPopupMenu popup = this.Commands[i] as NWPopupMenu;
                if (popup != null)
                {
                    popup.Collapse(); //Janus doesn't refresh the command
                    popup.RemoveEmptyPopupMenus();
                    if (popup.Commands.Count == 0)
                    {
                        this.Commands.Remove(popup);
                    }
                }
            }

            //remove the second of two subsequent menu separators
            CommandType last = CommandType.Separator;
            // Because last starts as Separator, a leading separator is removed as well. After a
            // removal, i is decremented so that the item moved into slot i is checked. For [sep,
            // A, sep, sep, B] the result is [A, sep, B].
            for (int i = 0; i < this.Commands.Count; i++)
            {
                CommandType ct = this.Commands[i].CommandType;
                if (ct == CommandType.Separator)
                {
                    if (last == CommandType.Separator)
                    {
                        this.Commands.Remove(this.Commands[i]);
                        i--;
                    }
                    else
                    {
                        last = CommandType.Separator;
                    }
                }
                else
                {
                    last = CommandType.Command;
                }
            }
        }

        #region ICommandContainer Members
        /// <summary>
        /// Explicit members re-implement ICommandContainer for this class and forward to the
        /// control's Enabled and Visible.
        /// </summary>
        bool ICommandContainer.Enabled
        {
            get
            {
                return this.Enabled;
            }
            set
            {
                this.Enabled = value;
            }
        }

        bool ICommandContainer.Visible
        {
            get
            {
                return this.Visible;
            }
            set
            {
                this.Visible = value;
            }
        }
        #endregion
    }
}
