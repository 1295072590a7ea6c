using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Xml;
using Janus.Windows.UI.CommandBars;
using Autodesk.Pelvotor.Gui.ToolkitWrappers ;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Utilities;

namespace Autodesk.Pelvotor.Gui.LegacyToolbars
{
    /// <summary>
    /// This class saves the legacy toolbar data to an XML file
    /// </summary>
	public class LegacyToolbarDocWriter : XmlTextWriter
	{
        /// <summary>
        /// Constructor with a memory stream
        /// </summary>
        /// <param name="memoryStream">The memory stream.</param>
        /// <param name="cmdManager">The Pelvotor command manager.</param>
        public LegacyToolbarDocWriter(Stream memoryStream, UICommandManager cmdManager) : base(memoryStream, null)
		{
			// set the formatting
			this.Formatting = System.Xml.Formatting.Indented;
            // Passing null as the encoding makes XmlTextWriter write UTF-8 with no encoding
            // attribute in the declaration.
            m_cmd_manager = cmdManager;
		}

        /// <summary>
        /// Constructor with a filename and path
        /// </summary>
        /// <param name="filepath">The filename and path to save the data to.</param>
        /// <param name="cmdManager">The Pelvotor command manager.</param>
        public LegacyToolbarDocWriter(string filepath, UICommandManager cmdManager) : base(filepath, null)
        {
            // set the formatting
            this.Formatting = System.Xml.Formatting.Indented;
            m_cmd_manager = cmdManager;
        }

        /// <summary>
        /// Write the contents of m_cmd_manager to a document
        /// </summary>
		public void WriteDocument()
		{
            if (m_cmd_manager != null)
            {
                // Save the structure
                SaveCommandStructure();
            }
		}

        /// <summary>
        /// Write a diff document from the toolbar layout
        /// </summary>
        /// <param name="diffAgainstLayout">The base layout to diff against</param>
        /// <returns>true on success, false on failure</returns>
        public bool WriteCustomDocument(IToolbarLayout diffAgainstLayout)
        {
            // With no command manager nothing is written and the caller gets false, so the stream
            // stays empty.
            if (m_cmd_manager == null)
                return false;

            // The base layout is only set for the length of this call. Every Save method checks it
            // to choose between writing a full layout and writing only the differences.
            this.m_base_command_layout = diffAgainstLayout;
            // Save the structure
            SaveCommandStructure();

            // Clearing it here makes a later WriteDocument on the same writer produce a full
            // layout again.
            this.m_base_command_layout = null;
            return true;
        }

        #region Private Member Functions

        /// <summary>
        /// Save the command configuration
        /// </summary>
        private void SaveCommandStructure()
        {
            // The sections are written in a fixed order: options, base commands, command bars,
            // popup menus. A reader that expects this order would need the same change if the
            // order moves.
            this.WriteStartDocument();

            WriteStartElement(LegacyToolbarDocument.ToolbarLayout);

            SaveOptions();
            
            SaveBaseCommands();

            SaveCommandBars();

            SavePopupMenus();

            WriteEndElement();

            this.WriteEndDocument();
        }

        /// <summary>
        /// Save the command options
        /// </summary>
        private void SaveOptions()
        {
            // Each option is written only when it differs from its default, so an empty options
            // element means every default applies.
            this.WriteStartElement(LegacyToolbarDocument.CommandOptions);

            // if icon size is set to large image
            bool isLarge = (m_cmd_manager.View == Janus.Windows.UI.CommandBars.View.Large);
            if (isLarge)
            {
                // Only "True" is ever written here. A missing element stands for small icons.
                this.WriteElementString(LegacyToolbarDocument.LargeIcons, isLarge.ToString());
            }

            // when the always show full menu property is set, show the delay is ignored.
            if (m_cmd_manager.AlwaysShowFullMenus)
            {
                this.WriteElementString(LegacyToolbarDocument.FullMenus, m_cmd_manager.AlwaysShowFullMenus.ToString());
            }
            else
            {
                // The delay element is written only when the delay is zero or negative, and then
                // always as "False". A positive delay is the default and is left out.
                bool useDelay = m_cmd_manager.ShowFullMenuDelay > 0 ? true : false;
                if (useDelay == false)
                {
                    this.WriteElementString(LegacyToolbarDocument.FullMenuDelay, useDelay.ToString());
                }
            }

            // if the tool tips are off, shortcut key is irrelevant
            if (m_cmd_manager.ShowToolTips == false)
            {
                this.WriteElementString(LegacyToolbarDocument.Tooltips, m_cmd_manager.ShowToolTips.ToString());
            }
            else
            {
                // Shortcut display is recorded only while tooltips are on, and only when it is
                // enabled.
                if (m_cmd_manager.ShowShortcutInToolTips != false)
                {
                    this.WriteElementString(LegacyToolbarDocument.TooltipShortcuts, m_cmd_manager.ShowShortcutInToolTips.ToString());
                }
            }

            NWDropDownStyle ddStyle = Autodesk.Pelvotor.Gui.ToolkitWrappers.ToolkitBridge.GetDropDownStyle(m_cmd_manager.MenuAnimation);
            // The default drop-down style is left out, like the other options.
            if (ddStyle != NWDropDownStyle.Default)
            {
                this.WriteElementString(LegacyToolbarDocument.DropDownStyle, ddStyle.ToString());
            }

            this.WriteEndElement();
        }

        /// <summary>
        /// Save the toolbar commands of each command category.
        /// </summary>
        private void SaveBaseCommands()
        {
            this.WriteStartElement(LegacyToolbarDocument.BaseCommandList);

            // go through command categories
            for (int index = 0; index < m_cmd_manager.Categories.Count; ++index)
            {
                UICommandCategory category = m_cmd_manager.Categories[index];
                this.WriteStartElement(LegacyToolbarDocument.CommandCategory);
                // Category ids are written with Tag.ToString(), so a category whose Tag is null
                // throws here.
                this.WriteAttributeString(LegacyToolbarDocument.IdAttribute, category.Tag.ToString());

                // The collection is copied to a list before it is walked.
                List<UICommand> commandList = new List<UICommand>(m_cmd_manager.Commands.GetCommandsByCategory(category));
                foreach (UICommand command in commandList)
                {
                    ToolbarCommand toolbarCommand = command as ToolbarCommand;
                    // Only ToolbarCommand entries go into the base list. Other UICommand kinds in
                    // the category are skipped.
                    if (toolbarCommand != null)
                    {
                        this.WriteStartElement(LegacyToolbarDocument.BaseCommand);
                        // The id is written with any control suffix stripped, so each command
                        // appears in its bare form.
                        this.WriteAttributeString(LegacyToolbarDocument.IdAttribute, ToolbarCommand.StripControlId(toolbarCommand.Id));
                        this.WriteEndElement();
                    }
                }

                this.WriteEndElement();
            }

            this.WriteEndElement();
        }

        /// <summary>
        /// Save all the command bars and their properties.  The ids of the commands contained in the bars are stored 
        /// in the command list attribute.
        /// </summary>
        private void SaveCommandBars()
        {
            // do top
            UICommandBarCollection rbs = m_cmd_manager.TopRebar.CommandBars;
            // The bars are saved in a fixed order: top, bottom, left and right rebars, then
            // floating bars. Within each rebar they follow the collection order.
            for (int index = 0; index < m_cmd_manager.TopRebar.CommandBars.Count; ++index)
            {
                SaveCommandBar(rbs[index]);
            }

            // do bottom
            rbs = m_cmd_manager.BottomRebar.CommandBars;
            for (int index = 0; index < m_cmd_manager.BottomRebar.CommandBars.Count; ++index)
            {
                SaveCommandBar(rbs[index]);
            }

            // do left
            rbs = m_cmd_manager.LeftRebar.CommandBars;
            for (int index = 0; index < m_cmd_manager.LeftRebar.CommandBars.Count; ++index)
            {
                SaveCommandBar(rbs[index]);
            }

            // do right
            rbs = m_cmd_manager.RightRebar.CommandBars;
            for (int index = 0; index < m_cmd_manager.RightRebar.CommandBars.Count; ++index)
            {
                SaveCommandBar(rbs[index]);
            }

            // do floating toolbars
            UICommandBarCollection cbs = m_cmd_manager.CommandBars;
            for (int index = 0; index < cbs.Count; ++index)
            {
                // Docked bars were already written through their rebars. Only floating bars are
                // picked up from the full collection, so no bar is written twice.
                if (cbs[index].DockStyle == BarsDockStyle.Floating)
                {
                    SaveCommandBar(cbs[index]);
                }
            }
        }

        /// <summary>
        /// Save a command bar into the xml document
        /// </summary>
        /// <param name="bar">The command bar to serialise</param>
        private void SaveCommandBar(UICommandBar bar)
        {
            // Menu bars and toolbars go into different element names but share the same child
            // layout.
            if (bar.CommandBarType == CommandBarType.Menu)
            {
                this.WriteStartElement(LegacyToolbarDocument.MenuNode);
            }
            else
            {
                this.WriteStartElement(LegacyToolbarDocument.ToolbarNode);
            }
            this.WriteAttributeString(LegacyToolbarDocument.IdAttribute, bar.Key);

            // -- properties --
            WriteCommandBarProperties(bar);

            // get the diff against command list
            CommandRefList diffAgainstCommandList = null;
            if (m_base_command_layout != null)
            {
                // A bar that is missing from the base layout gets no diff list, so all of its
                // commands are written in full.
                ICommandBarLayout diffAgainstBar = m_base_command_layout.GetCommandBar(bar.Key);

                if (diffAgainstBar != null)
                    diffAgainstCommandList = diffAgainstBar.Commands as CommandRefList;
            }

            // -- command list --
            WriteCommandList(bar.Commands, diffAgainstCommandList);

            this.WriteEndElement();
        }

        /// <summary>
        /// Write command bar properties - Title, Dock, Row, Position, size and visibility
        /// </summary>
        /// <param name="commandBar">The command bar to process</param>
        private void WriteCommandBarProperties(UICommandBar commandBar)
        {
            // Only write out the title when saving the complete layout.
            // (When saving a diff, we can assume that the bar exists, and can never rename the bar)
            if (m_base_command_layout == null)
                WriteElementString(LegacyToolbarDocument.TitleProperty, commandBar.Text);
            else if (m_base_command_layout.GetCommandBar(commandBar.Key) == null)
                WriteElementString(LegacyToolbarDocument.TitleProperty, commandBar.Text);

            // docking position - if the command bar style is floating, then it will need to 
            // record its top left position, its size and its last docking position - ie.  Top, left, bottom or right
            DockPosition dockPos = ToolbarManager.GetDockPos(commandBar.DockStyle);
            // The dock element is always written, even in a diff, along with row, position and
            // visibility.
            this.WriteElementString(LegacyToolbarDocument.DockProperty, dockPos.ToString());

            // the Row to start putting the command bar
            this.WriteElementString(LegacyToolbarDocument.RowProperty, commandBar.RowIndex.ToString(CultureInfo.InvariantCulture));

            // remember the position and size of the toolbar, depending on whether it is floating or not
            string posString;
            string sizeString;
            // A floating bar stores its floating location and size. A docked bar stores only its
            // docked location, with no size.
            if (commandBar.DockStyle == BarsDockStyle.Floating)
            {
                // The converter's out parameter is not used. Only its return value is written.
                this.WriteElementString(LegacyToolbarDocument.PositionProperty, Gui.Utilities.Converter.PointToString(commandBar.FloatingLocation, out posString));
                this.WriteElementString(LegacyToolbarDocument.FloatSizeProperty, Gui.Utilities.Converter.SizeToString(commandBar.FloatingSize, out sizeString));
            }
            else
            {
                this.WriteElementString(LegacyToolbarDocument.PositionProperty, Gui.Utilities.Converter.PointToString(commandBar.Location, out posString));
            }

            // visibility - on or off
            this.WriteElementString(LegacyToolbarDocument.VisibleProperty, commandBar.Visible.ToString());
        }

        /// <summary>
        /// Write out the commands on a command bar.  Each command is identified by an id or a magic string
        /// saying whether it is a blank space or a placeholder.
        /// </summary>
        /// <param name="commandList">the command list</param>
        /// <param name="diffAgainstCommandList">The list of commands to diff against</param>
        private void WriteCommandList(UICommandCollection commandList, CommandRefList diffAgainstCommandList)
        {
            this.WriteStartElement(LegacyToolbarDocument.CommandListNode);

            // The count is read once, so the collection must not change while the list is being
            // written.
            int count = commandList.Count;
            // This flag stops runs of dynamic commands from each adding a placeholder. For
            // example, dynamic, dynamic, separator, dynamic writes placeholder, separator,
            // placeholder.
            bool placeHolderWritten = false;

            for (int index = 0; index < count; ++index)
            {
                UICommand command = commandList[index];
                if (command.CommandType == CommandType.Separator)
                {
                    // separator commands are interpreted as a blank spaces
                    this.WriteStartElement(LegacyToolbarDocument.Separator);
                    this.WriteEndElement();
                    // A separator ends the run, so a dynamic command after it gets its own
                    // placeholder again.
                    placeHolderWritten = false; // Have to reset this
                }
                else if (command.Key.Equals (ToolbarCommand.PlaceholderId))
                {
                    // placeholder commands are interpreted as a drop down control - shows that controls are 
                    // changeable and removable
                    this.WriteStartElement(LegacyToolbarDocument.Placeholder);
                    this.WriteEndElement();
                    // An explicit placeholder also absorbs any dynamic commands that follow it
                    // directly.
                    placeHolderWritten = true;
                }
                else
                {
                    // Only know about toolbar buttons which directly, or indirectly,  inherit from UiCommand
                    UICommand baseCommand = command;
                    // The chain is followed to its root, because only the root tells whether this
                    // is a ToolbarCommand and whether it is dynamic.
                    while (baseCommand.BaseCommand != null)
                    {
                        baseCommand = baseCommand.BaseCommand;
                    }

                    ToolbarCommand toolbarCommand = baseCommand as ToolbarCommand;

                    // if its a dynamic command then its not written
                    if (toolbarCommand != null && !toolbarCommand.IsDynamic)
                    {
                        ToolbarCommandRef diffAgainstCommand = null;
                        if (diffAgainstCommandList != null)
                            diffAgainstCommand = diffAgainstCommandList.FindCommand(command.Key) as ToolbarCommandRef;

                        WriteCommandRef(command, diffAgainstCommand);
                        placeHolderWritten = false;
                    }
                    else
                    {
                        // however! We need to insert a placeholder for dynamic commands otherwise 
                        // they cannot be inserted into the toolbar at that point
                        if (!placeHolderWritten)
                        {
                            // Commands that are dynamic, or that are not ToolbarCommands, are
                            // replaced by one placeholder so items can still be inserted at this
                            // point when the layout is loaded.
                            this.WriteStartElement(LegacyToolbarDocument.Placeholder);
                            this.WriteEndElement();
                            placeHolderWritten = true;
                        }
                    }
                }
            }

            this.WriteEndElement();
        }

        /// <summary>
        /// Write out a command ref
        /// </summary>
        /// <param name="command">The command ref</param>
        /// <param name="diffAgainstCommand">The command to diff against</param>
        private void WriteCommandRef(UICommand command, ToolbarCommandRef diffAgainstCommand)
        {
            this.WriteStartElement(LegacyToolbarDocument.CommandRef);

            // separate the id and the control
            string commandId = ToolbarCommand.StripControlId(command.Key);

            string control = string.Empty;
            // A key with a control suffix has the form id + AppendedControl + control. The control
            // part is what is left after removing that prefix.
            if (commandId != command.Key)
            {
                control = command.Key.Replace(commandId + ToolbarCommand.AppendedControl, string.Empty);
            }

            this.WriteAttributeString(LegacyToolbarDocument.CommandRefId, commandId);
            if (string.IsNullOrEmpty(control) == false)
            {
                this.WriteAttributeString(LegacyToolbarDocument.ControlAttribute, control);

                // A UIButton with a control is recorded as an expander. Any other type is recorded
                // as a drop-down list.
                if (command.CommandType == CommandType.UIButton)
                {
                    this.WriteAttributeString(LegacyToolbarDocument.ControlTypeAttribute, ControlCommandType.Popup.ToString());
                }
                else
                {
                    this.WriteAttributeString(LegacyToolbarDocument.ControlTypeAttribute, ControlCommandType.Embedded.ToString());
                }
            }

            // command properties, stored in the reference
            ToolbarCommand baseCommand = command.BaseCommand as ToolbarCommand;
            // Text and style are written only for commands whose direct BaseCommand is a
            // ToolbarCommand. Other commands get just their id and control.
            if (baseCommand != null)
            {
                string refCustomText = string.Empty;
                char refAccelerator = '\0';
                // With no base entry, the reference text is empty and the accelerator is '\0'. Any
                // change in text is then treated as custom.
                if (diffAgainstCommand != null)
                {
                    refCustomText = diffAgainstCommand.CustomText;
                    refAccelerator = diffAgainstCommand.Accelerator;
                }

                // does the command text differ?
                // The first check is just an optimisation to avoid
                // performing the more intensive later check, or
                // even worse, querying & parsing the resource which
                // loads a satellite DLL.
                if (!command.Text.Equals(baseCommand.Text, StringComparison.Ordinal))
                {
                    // When the base layout already had custom text, custom text is written only if
                    // the current text differs from it.
                    if (!String.IsNullOrEmpty(refCustomText))
                    {
                        // There was a custom text, so this is the string
                        // we must compare against.
                        if (!command.Text.Equals(refCustomText, StringComparison.Ordinal))
                        {
                            this.WriteAttributeString(LegacyToolbarDocument.CustomTextAttribute, command.Text);
                        }
                    }
                    // If the text has simply moved the '&' then we handle this
                    // specifically since we probably don't want to be requesting
                    // a costly load of satellite DLLs etc.... As long as the
                    // app.APACio resource says that this is ok.
                    else if (command.Text.Replace("&", string.Empty).Equals(baseCommand.Text.Replace("&", string.Empty), StringComparison.Ordinal))
                    {
                        // The value of this resource is read before it is known whether it will be
                        // needed.
                        string apac = Api.Application.Resources.GetStringSafe("RoamerGUI_APAC_UICulture");

                        // The accelerator test below runs only when the base entry recorded an
                        // accelerator. Otherwise the moved '&' is stored as full custom text.
                        if (refAccelerator != '\0')
                        {
                            // There are some locales for which relocating the & would cause the CustomText mechanism
                            // to switch to US-English instead of displaying the correct text.
                            // Therefore, this allows us to simply use a complete custom text
                            // string in these situations instead of relocating the keyboard accelerator
                            if (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.Equals("en", StringComparison.OrdinalIgnoreCase) ||
                                (!String.IsNullOrEmpty(apac) && apac == "1"))
                            {
                                // Locate the accelerator in the base command
                                // create an accelerator specification
                                int baseCharIndx = command.Text.IndexOf('&');
                                char accel = '\0';
                                // A trailing '&' has no character after it, so it yields no
                                // accelerator. For example, "Op&en" gives 'e', while "Open&" gives
                                // '\0'.
                                if (baseCharIndx >= 0 && baseCharIndx < command.Text.Length - 1)
                                {
                                    accel = command.Text[baseCharIndx + 1];
                                }

                                // if the accelerator is the same there is no need to store it
                                if (refAccelerator != accel)
                                {
                                    this.WriteAttributeString(LegacyToolbarDocument.CustomTextAttribute, command.Text);
                                }
                            }
                            else
                            {
                                this.WriteAttributeString(LegacyToolbarDocument.CustomTextAttribute, command.Text);
                            }
                        }
                        else
                        {
                            this.WriteAttributeString(LegacyToolbarDocument.CustomTextAttribute, command.Text);
                        }
                    }
                    else
                    {
                        this.WriteAttributeString(LegacyToolbarDocument.CustomTextAttribute, command.Text);
                    }
                }

                // The default style is never written. The three Janus styles map to the NW names,
                // and any other style writes the enum's zero value.
                if (command.CommandStyle != CommandStyle.Default)
                {
                    // NOTE: the janus command style can be represented as bit flags
                    // this however is not how it was done in the xml, hence the little conversion below :(
                    NWCommandStyle style = 0;
                    switch (command.CommandStyle)
                    {
                        case CommandStyle.Text: style = NWCommandStyle.TextOnly; break;
                        case CommandStyle.TextImage: style = NWCommandStyle.TextImage; break;
                        case CommandStyle.Image: style = NWCommandStyle.ImageOnly; break;
                    }

                    this.WriteAttributeString(LegacyToolbarDocument.CustomStyleAttribute, style.ToString());
                }
            }

            this.WriteEndElement();
        }

        /// <summary>
        /// Store all popup menus
        /// </summary>
        private void SavePopupMenus()
        {
            UICommandCollection commands = m_cmd_manager.Commands;
            for (int index = 0; index < commands.Count; ++index)
            {
                ToolbarPopupMenu commandBar = commands[index] as ToolbarPopupMenu;
                if (commandBar != null)
                {
                    this.WriteStartElement(LegacyToolbarDocument.PopupNode);
                    this.WriteAttributeString(LegacyToolbarDocument.IdAttribute, commandBar.Key);

                    // The icon is written only for a full layout. A diff never records popup
                    // icons.
                    if (m_base_command_layout == null && string.IsNullOrEmpty(commandBar.Icon) == false)
                    {
                        this.WriteElementString(LegacyToolbarDocument.IconProperty, commandBar.Icon);
                    }

                    // get the diff against command list
                    CommandRefList diffAgainstCommandList = null;
                    if (m_base_command_layout != null)
                    {
                        // The lookup uses Id here, while the element attribute above uses Key. A
                        // popup missing from the base layout gets no diff list, so all of its
                        // commands are written in full.
                        IPopupMenuLayout p = m_base_command_layout.GetPopupMenu(commandBar.Id);
                        if (p != null)
                            diffAgainstCommandList = p.Commands as CommandRefList;
                    }

                    WriteCommandList(commandBar.Commands, diffAgainstCommandList);
                    this.WriteEndElement();
                }
            }
        }
        #endregion

        #region Private Member Variables
        UICommandManager m_cmd_manager;
        IToolbarLayout m_base_command_layout = null;
        #endregion
    }
}
