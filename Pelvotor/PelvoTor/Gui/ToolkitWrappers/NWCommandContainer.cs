/*
 * Wraps a Janus UICommandBar so that menu bars and toolbars can be filled through
 * ICommandContainer by command id. Bar items are not the commands registered in the bar's
 * CommandManager but new NWCommand objects built from them, so lookups that need the registered
 * command walk BaseCommand links back to the root. The bar also records, in one static field
 * shared by all bars, which bar has a popup open. It can switch its items into help mode, find the
 * on-screen centre of an item by probing pixels, and keep mouse clicks from activating it while
 * its form is inactive.
 */
using System;
using System.Collections.Generic;
using Janus.Windows.UI.CommandBars;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Drawing;
using PelvoTor.Gui.Interface;

namespace PelvoTor.Gui.ToolkitWrappers
{
    public abstract class NWCommandContainer : UICommandBar, ICommandContainer
    {
        /// <summary>
        /// Shared by every bar. It is set when any bar opens a popup and reset to null when a popup
        /// closes, so it names at most one bar at a time.
        /// </summary>
        protected static NWCommandContainer f_activeBar = null;

        public static NWCommandContainer ActiveCommandBar
        {
            get { return NWCommandContainer.f_activeBar; }
            protected set { NWCommandContainer.f_activeBar = value; }
        }

        protected override void OnCommandPopup(CommandEventArgs e)
        {
            NWCommandContainer.ActiveCommandBar = this;

            base.OnCommandPopup(e);
        }

        protected override void OnCommandCloseUp(CommandEventArgs e)
        {
            NWCommandContainer.ActiveCommandBar = null;

            base.OnCommandCloseUp(e);
        }

        public NWCommandContainer(string uniqueName)
            : base(uniqueName)
        {

        }

        public string Id
        {
            get { return this.Key; }
        }

        /// <summary>
        /// Appends by inserting at Count. Returns the new index, or -1 when the command is not an
        /// NWCommand or is not registered with the CommandManager.
        /// </summary>
        public int AddItem(ICommand commandItem)
        {
            int position = this.Commands.Count;
            return InsertItem(commandItem, position);
        }

        /// <summary>
        /// The replacement text is set on the bar's item at the returned index, which is the object
        /// InsertItem created, not on commandItem itself.
        /// </summary>
        public int AddItem(ICommand commandItem, string differentText)
        {
            int ok = AddItem(commandItem);
            if (ok != -1)
            {
                ICommand command = this.Commands[ok] as ICommand;
                if (command != null)
                {
                    command.Text = differentText;
                }
            }
            return ok;
        }

        public int AddItem(string commandId)
        {
            int position = this.Commands.Count;
            return InsertItem(commandId, position);
        }

        public int AddItem(string commandId,string differentText)
        {
            int ok = AddItem(commandId);
            if (ok != -1)
            {
                ICommand command = this.Commands[ok] as ICommand;
                if (command != null)
                {
                    command.Text = differentText;
                }
            }
            return ok;
        }

        /// <summary>
        /// Only NWCommand instances are accepted. The command is looked up again by its Key, so it
        /// must also be registered with the CommandManager, or -1 comes back.
        /// </summary>
        public int InsertItem(ICommand commandItem, int index)
        {
            NWCommand cmd = commandItem as NWCommand;
            if (cmd != null)
            {
                return InsertItem(cmd.Key, index);
            }
            return -1;
        }

        public int InsertItem(ICommand commandItem, string differentText, int index)
        {
            int ok = InsertItem(commandItem, index);
            if (ok != -1)
            {
                ICommand command = this.Commands[ok] as ICommand;
                if (command != null)
                {
                    command.Text = differentText;
                }
            }
            return ok;
        }

        /// <summary>
        /// Inserts a new NWCommand built from the registered command rather than the registered
        /// object itself, then reads the index back with IndexOf. An id unknown to the
        /// CommandManager returns -1 and leaves the bar unchanged.
        /// </summary>
        public int InsertItem(string commandId, int index)
        {
            if (this.CommandManager.Commands.Contains(commandId))
            {
                NWCommand newCommand = new NWCommand((NWCommand)this.CommandManager.Commands[commandId]);
                this.Commands.Insert(index, newCommand);
                return this.Commands.IndexOf(newCommand);
            }
            return -1;
        }

        public int InsertItem(string commandId, string differentText, int index)
        {
            int ok = InsertItem(commandId, index);
            if (ok != -1)
            {
                ICommand command = this.Commands[ok] as ICommand;
                if (command != null)
                {
                    command.Text = differentText;
                }
            }
            return ok;
        }

        /// <summary>
        /// Separators are plain UICommand objects with no BaseCommand. GetCommands therefore skips
        /// them, and IndexOf(ICommand) never finds them.
        /// </summary>
        public int AddSeparator()
        {
            UICommand command = new UICommand();
            command.CommandType = CommandType.Separator;
            this.Commands.Add(command);
            return this.Commands.IndexOf(command);
        }

        public int InsertSeparator(int index)
        {
            UICommand command = new UICommand();
            command.CommandType = CommandType.Separator;
            this.Commands.Insert(index, command);
            return this.Commands.IndexOf(command);
        }

        public int AddPlaceholder()
        {
            int position = this.Commands.Count;
            return InsertPlaceholder(position);
        }

        /// <summary>
        /// A placeholder is a disabled NWCommand with the shared PlaceholderId, hidden from the
        /// customize dialog. Its text comes from the resource string keyed by that id, or "&lt;
        /// &gt;" when the lookup yields null or empty. It is never added to the CommandManager.
        /// </summary>
        public int InsertPlaceholder(int index)
        {
            NWCommand command = new NWCommand(NWCommand.PlaceholderId);
            command.Enabled = false;
            command.ShowInCustomizeDialog = false;
            string text = NWString.TryGetResString(NWCommand.PlaceholderId);
            if (!string.IsNullOrEmpty(text))
            {
                command.Text = text;
            }
            else
            {
                command.Text = "< >";
            }
            this.Commands.Insert(index, command);
            return this.Commands.IndexOf(command);
        }

        public bool Contains(string itemId)
        {
            return this.Commands.Contains(itemId);
        }

        public bool Contains(ICommand commandItem)
        {
            return this.Commands.Contains(commandItem.Id);
        }

        /// <summary>
        /// True only when the id is in the bar and the item at position has that key. The Count
        /// check keeps a too-large position from indexing past the end.
        /// </summary>
        public bool Contains(string itemId, int position)
        {
            if (Contains(itemId) && this.Commands.Count > position
                && this.Commands[position].Key == itemId)
            {
                return true;
            }
            return false;
        }

        public void RemoveItem(ICommand commandItem)
        {
            if (this.Commands.Contains(commandItem.Id))
            {
                this.Commands.Remove(this.Commands[commandItem.Id]);
            }
        }

        /// <summary>
        /// An index at or beyond Count is ignored rather than throwing.
        /// </summary>
        public void RemoveItem(int index)
        {
            if (this.Commands.Count > index)
            {
                this.Commands.RemoveAt(index);
            }
        }


        public void Clear()
        {
            // Walks backwards so that removals do not shift items still to be visited. Items with
            // subitems are collapsed before they are removed.
            for (int i = this.Commands.Count - 1; i >= 0; i--)
            {
                UICommand command = this.Commands[i];
                if (command.Commands.Count > 0)
                {
                    command.Collapse();
                }
                this.Commands.Remove(command);

                // Disposes the removed item and each intermediate base in its BaseCommand chain.
                // The loop stops before disposing the last object in the chain, so the root
                // command survives. An item with no base is removed but not disposed.
                UICommand baseCmd = (UICommand)command.BaseCommand;
                while (baseCmd != null)
                {
                    command.Dispose();
                    command = baseCmd;
                    baseCmd = (UICommand)command.BaseCommand;
                }
                
            }
        }

        public ICommand CommandAt(Point p)
        {
            return GetCommandAt(p) as ICommand;
        }

        public ICommand GetCommand(string commandId)
        {
            if (this.Commands.Contains(commandId))
            {
                return this.Commands[commandId] as ICommand;
            }
            return null;
        }

        /// <summary>
        /// Returns a read-only snapshot. An item that is not an ICommand is replaced by the deepest
        /// NWCommand reached through its BaseCommand links.
        /// </summary>
        public ReadOnlyCollection<ICommand> GetCommands()
        {
            UICommandCollection commands = this.Commands;
            List<ICommand> lst = new List<ICommand> ();
            foreach (UICommand command in commands)
            {
                ICommand icommand = command as ICommand;
                if (icommand != null)
                {
                    lst.Add(icommand);
                }
                else
                {
                    NWCommand nwCmd = null;
                    NWCommand baseCmd;
                    // The walk stops at the first base that is not an NWCommand, so nwCmd ends up
                    // as the last NWCommand in an unbroken chain. Items with no NWCommand base,
                    // such as separators from AddSeparator, are left out.
                    for (baseCmd = command.BaseCommand as NWCommand; baseCmd != null; baseCmd = baseCmd.BaseCommand as NWCommand)
                    {
                        nwCmd = baseCmd;
                    }
                    if (nwCmd != null)
                    {
                        lst.Add(nwCmd);
                    }
                }
            }

            return new ReadOnlyCollection<ICommand>(lst);
        }

        public int IndexOf(string commandId)
        {
            ICommand command = GetCommand(commandId);
            if (command != null)
            {
                return IndexOf(command);
            }
            return -1;
        }

        /// <summary>
        /// Only NWCommand items are found; any other ICommand yields -1.
        /// </summary>
        public int IndexOf(ICommand commandItem)
        {
            NWCommand cmd = commandItem as NWCommand;
            if (cmd != null)
            {
                return this.Commands.IndexOf(cmd);
            }
            return -1;
        }

        /// <summary>
        /// Returns the index of separator number n, counting from zero, or -1 when there are fewer
        /// separators. For items [A, sep, B, sep] and n = 1, the count reaches 2 at i = 3, so 3 is
        /// returned.
        /// </summary>
        public int FindSeparator(int n)
        {
            int count = 0;
            int pos = -1;
            for (int i = 0; i < this.Count; i++)
            {
                UICommand command = this.Commands[i];
                if (command.CommandType == CommandType.Separator)
                {
                    count++;
                }
                if (count == n + 1)
                {
                    pos = i;
                    break;
                }
            }
            return pos;
        }

        /// <summary>
        /// Returns -1 when the bar holds no placeholder.
        /// </summary>
        public int GetPlaceholder()
        {
            return this.IndexOf(NWCommand.PlaceholderId);
        }


        public int Count
        {
            get { return this.Commands.Count; }
        }

        /// <summary>
        /// Resolves the focused item to the root of its BaseCommand chain. For an NWCommand root,
        /// help is shown only when it has no subcommands, yet true is returned either way. False
        /// means nothing is focused or the root is not an NWCommand.
        /// </summary>
        public bool RequestHelp()
        {
            UICommand cmd = this.FocusedCommand;
            if (cmd == null)
            {
                return false;
            }
            while (cmd.BaseCommand != null)
            {
                cmd = cmd.BaseCommand;
            }

            NWCommand nwcmd = cmd as NWCommand;
            if (nwcmd != null)
            {
                if (nwcmd.Commands.Count == 0)
                {
                    nwcmd.ShowHelp();
                }
                return true;
            }
            return false;
        }

        private bool helpMode;
        /// <summary>
        /// Setting it switches the bar's cursor to the help cursor or back to the default.
        /// NWCommand items get the flag through their own HelpMode; other items only get the
        /// cursor.
        /// </summary>
        public bool HelpMode
        {
            set
            {
                helpMode = value;
                Cursor cur = Cursors.Default;
                if (value)
                {
                    cur = Cursors.Help;
                }
                Cursor = cur;
                foreach (UICommand cmd in this.Commands)
                {
                    NWCommand nwcmd = cmd as NWCommand;
                    if (nwcmd != null)
                    {
                        nwcmd.HelpMode = value;
                    }
                    else
                    {
                        cmd.Cursor = cur;
                    }
                }
            }
            get
            {
                return helpMode;
            }
        }

        /// <summary>
        /// Finds the centre of the item on screen by probing one pixel at a time along the bar's
        /// middle line: vertically when docked left or right, horizontally otherwise. Point.Empty
        /// comes back when the item is never hit, or when it still covers the last pixel of the
        /// bar.
        /// </summary>
        internal Point FindCommandPos(ICommand cmd)
        {
            NWCommand nwCmd = cmd as NWCommand;

            if ((this.DockStyle == BarsDockStyle.Left) || (this.DockStyle == BarsDockStyle.Right))
            {
                int x_pos = this.Width / 2; // use center of the bar
                //find the start of the command
                int i = 0;
                NWCommand cmdAt = null;
                for ( ;  i < this.Height; i++)
                {
                    cmdAt = GetCommandAt(new Point(x_pos, i)) as NWCommand;
                    if (cmdAt == nwCmd)
                    {
                        // found first point inside 
                        break;
                    }
                }

                int start = i;

                for ( ;  i < this.Height; i++)
                {
                    NWCommand temp = GetCommandAt(new Point(x_pos, i)) as NWCommand;
                    if (temp != nwCmd) // we reached the end
                    {
                        // Returns the midpoint between the first pixel that hits the item and the
                        // first pixel past it.
                        return new Point(x_pos, (start + i) / 2);
                    }
                }
            }
            else
            {
                int y_pos = this.Height / 2; // use center of the bar
                int i = 0;

                //find the start of the command
                NWCommand cmd_at;
                for ( ; i < this.Width; i++)
                {
                    cmd_at = GetCommandAt(new Point(i, y_pos)) as NWCommand;
                    if (cmd_at == nwCmd)
                    {
                        // found first point inside 
                        break;
                    }
                }

                int start = i;

                for ( ;  i < this.Width; i++)
                {
                    NWCommand temp = GetCommandAt(new Point(i, y_pos)) as NWCommand;
                    if (temp != nwCmd) // we reached the end
                    {
                        // For an item covering x = 40 to 79, the first loop stops at 40 and this
                        // loop stops at 80, giving x = (40 + 80) / 2 = 60.
                        return new Point((start + i) / 2, y_pos);
                    }
                }
            }
            return Point.Empty;
        }

        protected const int WM_MOUSEACTIVATE = 0x0021;
        protected const int MA_ACTIVATE = 1;
        protected const int MA_ACTIVATEANDEAT = 2;
        protected const int MA_NOACTIVATE = 3;
        protected const int MA_NOACTIVATEANDEAT = 4;
        
        /// <summary>
        /// Handles WM_MOUSEACTIVATE itself and never passes it to the base. WParam holds the
        /// top-level window of the clicked control. When that window is not the active form, the
        /// click activates nothing; when no form is active at all, activation is allowed.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // Does this message require special processing when
            // a form is inactive?
            if (m.Msg == NWCommandContainer.WM_MOUSEACTIVATE)
            {
                // Determine if the form is active (in focus).
                if (Form.ActiveForm != null)
                {
                   if (m.WParam != Form.ActiveForm.Handle)
                    {
                        // The form is not active; do not activate a
                        // control.
                        m.Result = (System.IntPtr)NWCommandContainer.MA_NOACTIVATE;
                    }
                    else
                    {
                        // The form is active; activate the control.
                        m.Result = (System.IntPtr)NWCommandContainer.MA_ACTIVATE;
                    }
                }
                else
                {
                    m.Result = (System.IntPtr)NWCommandContainer.MA_ACTIVATE;
                }

                return;
            }
            base.WndProc(ref m);
        }

        #region ICommandContainer Members
        /// <summary>
        /// Explicit ICommandContainer members that forward to the control's own Enabled and
        /// Visible.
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
