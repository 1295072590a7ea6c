using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.Globalization;

using Janus.Windows.UI.CommandBars;

using PelvoTor.Gui.Command;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Utilities;

using Shortcut = System.Windows.Forms.Shortcut;

namespace PelvoTor.Gui.ToolkitWrappers
{
    /// <summary>
    /// Writes the NWCommandDocument to xml
    /// </summary>
    public class NWCommandDocWriter : XmlTextWriter
    {
        #region Constructor
        /******************************************************
         * Class Constructor(s)
         ******************************************************/
        /// <summary>
        /// Initialize the class
        /// </summary>
        /// <param name="memoryStream">IO stream to save xml data to.</param>
        /// <param name="cmdManager">Command manager which holds the state of the document</param>
        public NWCommandDocWriter(Stream memoryStream,
                                  UICommandManager cmdManager)
            : base(memoryStream, null)
        {
            // Writing with a null encoding makes XmlTextWriter emit UTF-8 with no encoding
            // attribute in the XML declaration.
            Initialize(cmdManager);
        }


        /// <summary>
        /// Initialize the class
        /// </summary>
        /// <param name="filepath">Path of the xml file to save the xml data to</param>
        /// <param name="cmdManager">Command manager which holds the state of the document</param>
        public NWCommandDocWriter(string filepath,
                                  UICommandManager cmdManager)
            : base(filepath, null)
        {
            Initialize(cmdManager);
        }

        private void Initialize(UICommandManager cmdManager)
        {
            // Indented output keeps the saved layout file readable and diffable; a reader parsing
            // by element names is unaffected by the whitespace.
            Formatting = System.Xml.Formatting.Indented;

            m_cmd_manager = cmdManager;
        }

        #endregion


        #region Private Data Members
        /******************************************************
         * Private Data Members
         ******************************************************/
        /// <summary>
        /// The command manager who's structure will be written into the xml document
        /// </summary>
        private UICommandManager m_cmd_manager;

        /// <summary>
        /// A command layout that is the base command bar structure that the current command
        /// bar structure is being compared against to determine what to record
        /// </summary>
        private ICommandLayout m_base_command_layout;

        #endregion


        #region Write Document
        /// <summary>
        /// Write out the document structure to the xml document.
        /// </summary>
        public void WriteDocument()
        {
            // With no command manager nothing is written, not even the XML declaration, so the
            // stream or file stays empty.
            if (m_cmd_manager != null)
            {
                SaveCommandStructure();
            }
        }

        /// <summary>
        /// Writes a customized document structure to the xml document based on a command
        /// bar structure that this document would be reloaded against.
        /// 
        /// Customized means that it only writes the differences from the base command set.
        /// ie. command shortcuts, bar/dialog visibility
        /// </summary>
        /// <param name="diffAgainstLayout">A command layout that is the base
        /// command bar structure that the current command bar structure is being compared
        /// against to determine what to record</param>
        public bool WriteCustomDocument(ICommandLayout diffAgainstLayout)
        {
            // Returns false without touching the output when there is no command manager, so
            // callers can tell an empty write from a successful one.
            if (m_cmd_manager == null)
            {
                return false;
            }

            // The base layout is only held for the duration of this call; every save method
            // switches to diff mode while it is non-null.
            m_base_command_layout = diffAgainstLayout;
            SaveCommandStructure();
            // Cleared again so a later WriteDocument on the same writer produces a full document
            // rather than a diff.
            m_base_command_layout = null;

            return true;
        }
        #endregion


        #region Save Document Data
        /// <summary>
        /// Save the command manager structure out to the xml doc
        /// </summary>
        private void SaveCommandStructure()
        {
            // The order here fixes the element order in the file: options, base commands, command
            // bars, then popups.
            WriteStartDocument();
            WriteStartElement(NWCommandDocument.CommandLayout);

            SaveOptions();
            SaveBaseCommands();
            SaveCommandBars();
            SavePopupMenus();

            WriteEndElement();
            WriteEndDocument();
        }

        /// <summary>
        /// Save the options settings out
        /// </summary>
        private void SaveOptions()
        {
            //save off the options settings
            WriteStartElement(NWCommandDocument.CommandOptions);

            // Only non-default option values are written; a missing element means the default, so
            // small icons write nothing.
            bool is_large = (m_cmd_manager.View == View.Large);
            if (is_large)
            {
                WriteElementString(NWCommandDocument.LargeIcons, is_large.ToString());
            }

            if (m_cmd_manager.AlwaysShowFullMenus)
            {
                WriteElementString(NWCommandDocument.FullMenus, m_cmd_manager.AlwaysShowFullMenus.ToString());
            }
            else
            {
                // The delay element is written only when the delay is zero or negative, and then
                // always holds "False".
                bool nice_menu_delay = m_cmd_manager.ShowFullMenuDelay > 0;
                if (!nice_menu_delay)
                {
                    WriteElementString(NWCommandDocument.FullMenuDelay, nice_menu_delay.ToString());
                }
            }

            // Shortcut-in-tooltip is recorded only while tooltips are on; when tooltips are off
            // only the Tooltips element is written.
            if (!m_cmd_manager.ShowToolTips)
            {
                WriteElementString(NWCommandDocument.Tooltips, m_cmd_manager.ShowToolTips.ToString());
            }
            else if (m_cmd_manager.ShowShortcutInToolTips)
            {
                WriteElementString(NWCommandDocument.TooltipShortcuts, m_cmd_manager.ShowShortcutInToolTips.ToString());
            }

            NWDropDownStyle dd_style = ToolkitBridge.GetDropDownStyle(m_cmd_manager.MenuAnimation);
            if (dd_style != NWDropDownStyle.None)
            {
                WriteElementString(NWCommandDocument.DropDownStyle, dd_style.ToString());
            }

            WriteEndElement();
        }

        /// <summary>
        /// Save the list of commands and their parameters
        /// </summary>
        private void SaveBaseCommands()
        {
            //save off the base commands
            WriteStartElement(NWCommandDocument.BaseCommandList);

            for (int cat_index = 0; cat_index < m_cmd_manager.Categories.Count; cat_index++)
            {
                UICommandCategory category = m_cmd_manager.Categories[cat_index];

                WriteStartElement(NWCommandDocument.CategoryNode);
                // The category tag is written with ToString, so a category whose Tag is null
                // throws here.
                WriteAttributeString(NWCommandDocument.IdAttribute, category.Tag.ToString());

                UICommandCollection commands = m_cmd_manager.Commands.GetCommandsByCategory(category);
                foreach (UICommand uic in commands)
                {
                    NWCommand command = uic as NWCommand;
                    // Commands that are not NWCommand are skipped entirely and leave no element
                    // behind.
                    if (command == null) continue;

                    WriteStartElement(NWCommandDocument.CommandNode);
                    WriteAttributeString(NWCommandDocument.IdAttribute, command.Id);

                    // In diff mode only the shortcut is compared; icon, help and toggle data are
                    // left to the base layout.
                    if (m_base_command_layout == null)
                    {
                        WriteCommandProps(command);
                    }
                    else
                    {
                        WriteCustomCommandProps(command);
                    }

                    WriteEndElement();
                }

                WriteEndElement();
            }

            WriteEndElement();
        }

        /// <summary>
        /// Write all the properties of a command out to the xml doc.
        /// </summary>
        /// <param name="command"></param>
        private void WriteCommandProps(NWCommand command)
        {
            if (command.Accelerator != '\0')
            {
                WriteElementString(NWCommandDocument.AccelProperty, command.Accelerator.ToString());
            }

            if (!string.IsNullOrEmpty(command.Icon))
            {
                WriteElementString(NWCommandDocument.IconProperty, command.Icon);
            }

            if (command.Shortcut != Shortcut.None)
            {
                WriteElementString(NWCommandDocument.ShortcutProperty, command.Shortcut.ToString());
            }

            // Toggle is always written, even when false, unlike the other properties which are
            // omitted at their defaults.
            WriteElementString(NWCommandDocument.ToggleProperty, command.Toggle.ToString());

            if (!string.IsNullOrEmpty(command.HelpFile))
            {
                WriteElementString(NWCommandDocument.HelpFileProperty, command.HelpFile);
            }

            if (command.HelpID != 0)
            {
                // Invariant culture keeps the help id free of locale digit grouping so it reads
                // back the same on any machine.
                WriteElementString(NWCommandDocument.HelpIdProperty, command.HelpID.ToString(CultureInfo.InvariantCulture));
            }

            if (!string.IsNullOrEmpty(command.ControlClass))
            {
                WriteElementString(NWCommandDocument.ControlClassProperty, command.ControlClass);

                if (command.ControlType != ControlCommandType.Generic)
                {
                    WriteElementString(NWCommandDocument.ControlTypeProperty, command.ControlType.ToString());
                }
            }
            else if (command.Extended && m_cmd_manager.Commands.Contains(command.Id + "_Extension"))
            {
                NWCommand extension = (NWCommand)m_cmd_manager.Commands[command.Id + "_Extension"];
                WriteStartElement(NWCommandDocument.ExtensionProperty);
                for (int extIndex = 0; extIndex < extension.Commands.Count; extIndex++)
                {
                    UICommand extcmd = extension.Commands[extIndex];
                    WriteStartElement(NWCommandDocument.CommandRef);
                    WriteAttributeString(NWCommandDocument.CommandRefId, extcmd.Key);
                    WriteEndElement();
                }
                WriteEndElement();
            }
        }

        /// <summary>
        /// Write only the parts of the command that differ from the base command to the 
        /// document.
        /// </summary>
        /// <param name="command"></param>
        private void WriteCustomCommandProps(NWCommand command)
        {
            //first, check the shortcut
            Shortcut baseShortcut = Shortcut.None;
            // Assumes the base layout knows every command id; a command absent from it would make
            // GetCommand return whatever the layout gives for unknown ids.
            string shortcutString = m_base_command_layout.GetCommand(command.Id).Shortcut;
            if (!string.IsNullOrEmpty(shortcutString))
            {
                // The base shortcut text must be an exact Shortcut enum name such as "CtrlS", or
                // Enum.Parse throws.
                baseShortcut = (Shortcut)Enum.Parse(typeof(Shortcut), shortcutString);
            }

            // Nothing is written when the shortcut matches the base, including when both are None.
            if (command.Shortcut != baseShortcut)
            {
                WriteElementString(NWCommandDocument.ShortcutProperty, command.Shortcut.ToString());
            }
        }

        /// <summary>
        /// Save the list of command bars and associated properties
        /// </summary>
        private void SaveCommandBars()
        {
            // save the toolbars
            UICommandBarCollection topBars = m_cmd_manager.TopRebar.CommandBars;
            // Bars are saved rebar by rebar, top, bottom, left, right, so the file order follows
            // dock side rather than collection order.
            for (int x = 0; x < m_cmd_manager.TopRebar.CommandBars.Count; x++)
            {
                SaveCommandBar(topBars[x]);
            }

            UICommandBarCollection bottomBars = m_cmd_manager.BottomRebar.CommandBars;
            for (int x = 0; x < m_cmd_manager.BottomRebar.CommandBars.Count; x++)
            {
                SaveCommandBar(bottomBars[x]);
            }

            UICommandBarCollection leftBars = m_cmd_manager.LeftRebar.CommandBars;
            for (int x = 0; x < m_cmd_manager.LeftRebar.CommandBars.Count; x++)
            {
                SaveCommandBar(leftBars[x]);
            }

            UICommandBarCollection rightBars = m_cmd_manager.RightRebar.CommandBars;
            for (int x = 0; x < m_cmd_manager.RightRebar.CommandBars.Count; x++)
            {
                SaveCommandBar(rightBars[x]);
            }

            UICommandBarCollection floatingBars = m_cmd_manager.CommandBars;
            for (int x = 0; x < floatingBars.Count; x++)
            {
                // Only undocked bars are taken from the full collection; docked ones were already
                // written through their rebar.
                if (floatingBars[x].DockStyle == BarsDockStyle.None)
                {
                    SaveCommandBar(floatingBars[x]);
                }
            }
        }

        /// <summary>
        /// Save a particular command bar out to the xml doc
        /// </summary>
        /// <param name="bar"></param>
        private void SaveCommandBar(UICommandBar bar)
        {
            if (bar.CommandBarType == CommandBarType.Menu)
            {
                WriteStartElement(NWCommandDocument.MenuNode);
            }
            else
            {
                WriteStartElement(NWCommandDocument.ToolbarNode);
            }

            WriteAttributeString(NWCommandDocument.IdAttribute, bar.Key);

            WriteCommandBarProperties(bar);

            WriteCommandList(bar.Commands);

            WriteEndElement();
        }

        /// <summary>
        /// Write a set of command bar properties to the xml doc
        /// </summary>
        /// <param name="commandBar"></param>
        private void WriteCommandBarProperties(UICommandBar commandBar)
        {
            // The title is omitted in diff mode for bars the base layout already defines, so only
            // newly added bars carry their text.
            if (m_base_command_layout == null ||
                !m_base_command_layout.CommandBarList.Contains(commandBar.Key))
            {
                WriteElementString(NWCommandDocument.TitleProperty, commandBar.Text);
            }

            DockPosition position = NWCommandManager.GetDockPos(commandBar.DockStyle);
            WriteElementString(NWCommandDocument.DockProperty, position.ToString());

            // Invariant culture keeps the row index parseable regardless of the user's locale.
            WriteElementString(NWCommandDocument.RowProperty, commandBar.RowIndex.ToString(CultureInfo.InvariantCulture));

            string coords;
            // Floating bars store their floating location and size; docked bars store only their
            // location within the rebar.
            if (commandBar.DockStyle == BarsDockStyle.None)
            {
                WriteElementString(NWCommandDocument.PositionProperty, Converter.PointToString(commandBar.FloatingLocation, out coords));
                string dims;
                WriteElementString(NWCommandDocument.FloatSizeProperty, Converter.SizeToString(commandBar.FloatingSize, out dims));
            }
            else
            {
                WriteElementString(NWCommandDocument.PositionProperty, Converter.PointToString(commandBar.Location, out coords));
            }

            WriteElementString(NWCommandDocument.VisibleProperty, commandBar.Visible.ToString());
        }

        /// <summary>
        /// Write a command list out to the xml doc
        /// </summary>
        /// <param name="commandList"></param>
        private void WriteCommandList(UICommandCollection commandList)
        {
            WriteStartElement(NWCommandDocument.CommandListNode);

            for (int i = 0, c = commandList.Count; i < c; i++)
            {
                UICommand command = commandList[i];

                if (command.CommandType == CommandType.Separator)
                {
                    WriteStartElement(NWCommandDocument.Separator);
                    WriteEndElement();
                }
                else if (command.Key.Equals(NWCommand.PlaceholderId))
                {
                    WriteStartElement(NWCommandDocument.Placeholder);
                    WriteEndElement();
                }
                else
                {
                    WriteCommandRef(command);
                }

                // An extended command is followed in the list by its extension entry and the
                // extension's subcommands, all of which are skipped. For example, with 3
                // subcommands i advances by 4, and the loop's own increment moves past the last
                // one.
                if (m_cmd_manager.Commands.Contains(command.Key + "_Extension"))
                {
                    UICommand extension_command = m_cmd_manager.Commands[command.Key + "_Extension"];
                    int count = extension_command.Commands.Count;

                    // account for the command and the subcommands
                    i = i + count + 1;
                }

            }
            WriteEndElement();
        }

        /// <summary>
        /// Write the definition of a command ref to the xml document
        /// </summary>
        /// <param name="command"></param>
        private void WriteCommandRef(UICommand command)
        {
            WriteStartElement(NWCommandDocument.CommandRef);
            // The "_Extension" suffix is stripped so the reference points at the owning command
            // id.
            WriteAttributeString(NWCommandDocument.CommandRefId, command.Key.Replace("_Extension", string.Empty));

            NWCommand baseCommand = command.BaseCommand as NWCommand;
            if (baseCommand != null)
            {
                // Custom text is written only when it differs from the base text; removing the
                // first '&' mnemonic marker first means "&Open" against "Open" is not treated as a
                // change.
                if (!command.Text.Equals(baseCommand.Text, StringComparison.Ordinal))
                {
                    if (command.Text.Contains("&"))
                    {
                        string cleanText = command.Text.Remove(command.Text.IndexOf('&'), 1);
                        if (!cleanText.Equals(baseCommand.Text, StringComparison.Ordinal))
                        {
                            WriteAttributeString(NWCommandDocument.CustomTextAttribute, command.Text);
                        }
                    }
                    else
                    {
                        WriteAttributeString(NWCommandDocument.CustomTextAttribute, command.Text);
                    }
                }

                // Styles with no mapping below are written as Default.
                if (command.CommandStyle != CommandStyle.Default)
                {
                    NWCommandStyle style = NWCommandStyle.Default;

                    switch (command.CommandStyle)
                    {
                        case CommandStyle.ImageOnly:
                            style = NWCommandStyle.ImageOnly;
                            break;
                        case CommandStyle.Standard:
                            style = NWCommandStyle.ImageAndText;
                            break;
                        case CommandStyle.TextOnlyAlways:
                            style = NWCommandStyle.TextOnly;
                            break;
                    }

                    WriteAttributeString(NWCommandDocument.CustomStyleAttribute, style.ToString());
                }
            }

            WriteEndElement();
        }

        /// <summary>
        /// Write out a list of popup definitions that are in the command manager collection
        /// to the xml doc
        /// </summary>
        private void SavePopupMenus()
        {
            UICommandCollection commands = m_cmd_manager.Commands;
            for (int index = 0; index < commands.Count; index++)
            {
                NWPopupMenu command = commands[index] as NWPopupMenu;
                if (command != null)
                {
                    WriteStartElement(NWCommandDocument.PopupNode);
                    WriteAttributeString(NWCommandDocument.IdAttribute, command.Key);

                    // Accelerator and icon are written only for full documents; in diff mode the
                    // popup carries just its command list.
                    if (m_base_command_layout == null)
                    {
                        if (command.Accelerator != '\0')
                        {
                            WriteElementString(NWCommandDocument.AccelProperty, command.Accelerator.ToString());
                        }

                        if (!string.IsNullOrEmpty(command.Icon))
                        {
                            WriteElementString(NWCommandDocument.IconProperty, command.Icon);
                        }
                    }

                    WriteCommandList(command.Commands);

                    WriteEndElement();
                }
            }
        }
        #endregion
    }
}
