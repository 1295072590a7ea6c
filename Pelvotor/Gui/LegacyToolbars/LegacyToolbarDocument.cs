using System;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Gui.LegacyToolbars
{
    /// <summary>
    /// This document provides direct access to the command information from the xml file,
    /// and provides support for converting a command Xml file into a Toolbar layout.
    /// </summary>
    public class LegacyToolbarDocument : XmlDocument
    {
        /// <summary>
        /// Creates an empty document with nothing loaded.
        /// </summary>
        public LegacyToolbarDocument()
        {

        }

        /// <summary>
        /// Load the Xml file and translate its contents to IToolbarLayout layout format.
        /// </summary>
        /// <param name="filepath">The path to the Xml file containing the commands.</param>
        public LegacyToolbarDocument(string filepath)
        {
            // A path that does not exist leaves the document empty instead of throwing.
            if (File.Exists(filepath))
            {
                Filepath = filepath;

                Load(filepath);

                // The file must have ToolbarConfig or CommandConfig as its root element or as the
                // root's first child.
                if (Root == null)
                    throw new Exception("Invalid toolbar xml file");

                RemoveCommentNodes( Root );
            }
        }

        /// <summary>
        /// The prefix is set after the file is loaded and is always stored ending in a dot. For
        /// example, "Plug" is stored as "Plug.", and command "Open" then becomes "Plug.Open".
        /// </summary>
        public LegacyToolbarDocument(string filepath, string prefix)
            : this(filepath)
        {
            if (string.IsNullOrEmpty(prefix))
                return;

            if (!prefix.EndsWith("."))
                m_prefix = prefix + ".";
            else
                m_prefix = prefix;
        }

        /// <summary>
        /// Load the Xml file from the passed in stream and translate it to IToolbarLayout layout format.
        /// </summary>
        /// <param name="inputStream">The stream containing the commands.</param>
        public LegacyToolbarDocument(Stream inputStream)
        {
            if (inputStream != null)
            {
                Load(inputStream);

                if (Root == null)
                    throw new Exception("Invalid command document");

                RemoveCommentNodes(Root);
            }
        }

        /// <summary>
        /// Removes comment nodes so that scans by child index and FirstChild only see real content.
        /// </summary>
        private void RemoveCommentNodes( XmlNode parentNode )
        {
            for ( int i = 0; i < parentNode.ChildNodes.Count; i++ )
            {
                XmlNode childNode = parentNode.ChildNodes[i];
                if( childNode.NodeType == XmlNodeType.Comment )
                {
                    parentNode.RemoveChild( childNode );
                    // Steps the index back because removing a child shifts the later children down
                    // by one.
                    i--;
                }
                else if( childNode.ChildNodes.Count > 0 )
                    RemoveCommentNodes( childNode );
            }
        }

        #region Properities

        string m_prefix = string.Empty;

        string file = string.Empty;

        /// <summary>
        /// Gets or Sets the Path to the file on disk.
        /// </summary>
        public string Filepath
        {
            get { return file; }
            set { file = value; }
        }

        /// <summary>
        /// Found again on every access, not cached. A file with only a text root child would fail
        /// on FirstChild.LocalName.
        /// </summary>
        XmlNode Root
        {
            get
            {
                // Find the Root of the Xml Document.
                if (DocumentElement != null)
                {
                    if (DocumentElement.LocalName.Equals(ToolbarLayout, StringComparison.OrdinalIgnoreCase) ||
                        DocumentElement.LocalName.Equals(LegacyCommandLayout, StringComparison.OrdinalIgnoreCase))
                        return DocumentElement;
                    else
                    {
                        if (DocumentElement.FirstChild.LocalName.Equals(ToolbarLayout, StringComparison.OrdinalIgnoreCase) ||
                            DocumentElement.FirstChild.LocalName.Equals(LegacyCommandLayout, StringComparison.OrdinalIgnoreCase))
                            return DocumentElement.FirstChild;
                    }
                }

                return null;
            }
        }

        XmlNode m_options_node;
        XmlNode OptionsNode
        {
            get
            {
                // The search is cached once a match is found. If nothing is found, it is searched
                // again on the next access.
                if (m_options_node == null && Root != null)
                {
                    XmlNode tempNode = null;
                    for (int i = 0; i < Root.ChildNodes.Count; i++)
                    {
                        tempNode = Root.ChildNodes[i];
                        if (tempNode.LocalName.Equals(CommandOptions, StringComparison.OrdinalIgnoreCase))
                        {
                            m_options_node = tempNode;
                            break;
                        }
                    }
                }
                return m_options_node;
            }
        }

        XmlNode m_base_commands_node;
        XmlNode BaseCommandNode
        {
            get
            {
                if (m_base_commands_node == null && Root != null)
                {
                    XmlNode tempNode = null;
                    for (int i = 0; i < Root.ChildNodes.Count; i++)
                    {
                        tempNode = Root.ChildNodes[i];
                        if (tempNode.LocalName.Equals(BaseCommandList, StringComparison.OrdinalIgnoreCase))
                        {
                            m_base_commands_node = tempNode;
                            break;
                        }
                    }
                }
                return m_base_commands_node;
            }
        }

        #region Temp Command Lists

        /// <summary>
        /// Built on first use from the root's direct children only, then kept. Any later edits to
        /// the document are not picked up.
        /// </summary>
        ArrayList m_menuList;
        protected ArrayList MenuList
        {
            get
            {
                if (m_menuList == null)
                {
                    m_menuList = new ArrayList();
                    XmlNode tempNode = null;
                    for (int i = 0; Root != null && i < Root.ChildNodes.Count; i++)
                    {
                        tempNode = Root.ChildNodes[i];
                        if (tempNode.LocalName.Equals(MenuNode, StringComparison.OrdinalIgnoreCase))
                        {
                            m_menuList.Add(tempNode);
                        }
                    }
                }
                return m_menuList;
            }
        }

        ArrayList m_toolbarList;
        protected ArrayList ToolbarList
        {
            get
            {
                if (m_toolbarList == null)
                {
                    m_toolbarList = new ArrayList();
                    XmlNode tempNode = null;
                    for (int i = 0; Root != null && i < Root.ChildNodes.Count; i++)
                    {
                        tempNode = Root.ChildNodes[i];
                        if (tempNode.LocalName.Equals(ToolbarNode, StringComparison.OrdinalIgnoreCase))
                        {
                            m_toolbarList.Add(tempNode);
                        }
                    }
                }
                return m_toolbarList;
            }
        }

        ArrayList m_popupList;
        protected ArrayList PopupList
        {
            get
            {
                if (m_popupList == null)
                {
                    m_popupList = new ArrayList();
                    XmlNode tempNode = null;
                    for (int i = 0; Root != null && i < Root.ChildNodes.Count; i++)
                    {
                        tempNode = Root.ChildNodes[i];
                        if (tempNode.LocalName.Equals(PopupNode, StringComparison.OrdinalIgnoreCase))
                        {
                            m_popupList.Add(tempNode);
                        }
                    }
                }
                return m_popupList;
            }
        }
        #endregion
        #endregion

        #region Cmd Tags

        public static readonly string IdAttribute = "ID";

        // Global command options settings
        public static readonly string CommandOptions = "CommandOptions";
        public static readonly string LargeIcons = "LargeIcons";
        public static readonly string FullMenus = "FullMenus";
        public static readonly string FullMenuDelay = "FullMenuDelay";
        public static readonly string Tooltips = "Tooltips";
        public static readonly string TooltipShortcuts = "ShortcutsInTooltips";
        public static readonly string DropDownStyle = "DropDownStyle";

        // Tags to search for.
        public static readonly string Workspace = "Workspace";
        public static readonly string ToolbarLayout = "ToolbarConfig";
        public static readonly string LegacyCommandLayout = "CommandConfig";

        public static readonly string CommandCategory = "Category";
        public static readonly string BaseCommand = "Command";

        public static readonly string MenuNode = "Menu";
        public static readonly string ToolbarNode = "Toolbar";
        public static readonly string PopupNode = "PopupMenu";

        public static readonly string AccelAttribute = "Accelerator";
        public static readonly string ControlAttribute = "Control";
        public static readonly string ControlTypeAttribute = "ControlType";
        public static readonly string CustomizeAttribute = "AllowCustomize";
        /// <summary>
        /// The attribute name depends on the locale code at the time the type is initialised, e.g.
        /// "Text." plus that code.
        /// </summary>
        public static readonly string CustomTextAttribute = "Text." + NWString.CurrentLocaleCode;
        public static readonly string CustomStyleAttribute = "Style";

        // Property Nodes
        public static readonly string IconProperty = "Icon";
        public static readonly string AccelProperty = "Accelerator";
        public static readonly string ButtonMenuAttribute = "ButtonMenuStyle";

        public static readonly string TitleProperty = "Title";
        public static readonly string DockProperty = "Dock";
        public static readonly string RowProperty = "Row";
        public static readonly string PositionProperty = "Position";
        public static readonly string FloatSizeProperty = "FloatSize";
        public static readonly string VisibleProperty = "Visible";

        public static readonly string BaseCommandList = "BaseCommandList";
        public static readonly string CommandListNode = "CommandList";
        public static readonly string CommandRef = "CommandRef";
        public static readonly string CommandRefId = "CommandID";
        public static readonly string Separator = "Separator";
        public static readonly string Placeholder = "Placeholder";
        #endregion

        #region IToolbarLayout

        /// <summary>
        /// Sorts a command-list child into a reference type through refType. Unrecognised elements
        /// leave refType as the caller's value and return default properties.
        /// </summary>
        ToolbarCommandProperties ToolbarCommandProps(XmlNode commandRef, ref NWCommandType refType)
        {
            ToolbarCommandProperties props = new ToolbarCommandProperties();

            if (commandRef == null)
                return props;
            else if (commandRef.LocalName.Equals(CommandRef, StringComparison.OrdinalIgnoreCase))
            {
                ToolbarCommandNode cmdNode = new ToolbarCommandNode( (XmlElement) commandRef );
                props = cmdNode.Properties;

                // Add plugin prefix to the front of the command id if need be.
                props.Id = AddPluginPrefix(props.Id);

                // Check to see if this command is a popup command
                if (IsPopupMenu(props.Id))
                {
                    refType = NWCommandType.PopupMenu;
                }
                else if (CommandManager.FindCommand(props.Id) != null) // See if the command is registered.
                {
                    refType = NWCommandType.BaseCommand;
                }
                else
                {
                    // Command not found
                    refType = NWCommandType.Undefined;
                }
            }
            else if (commandRef.LocalName.Equals(Separator, StringComparison.OrdinalIgnoreCase))
            {
                //Separator node
                refType = NWCommandType.Separator;
            }
            else if (commandRef.LocalName.Equals(Placeholder, StringComparison.OrdinalIgnoreCase))
            {
                //Placeholder node
                refType = NWCommandType.Placeholder;
            }

            return props;
        }

        /// <summary>
        /// Gets the Xml command List node from the passed in node.
        /// </summary>
        /// <param name="commandContainer">The parent node that contains the command list, could be a PopupCommand or 
        /// IToolbarLayout</param>
        /// <returns>The Xml Node representing the command list.</returns>
        XmlNode CommandList(XmlNode commandContainer)
        {
            XmlNode cmdList = null;
            if (commandContainer != null)
            {
                for (int i = 0; i < commandContainer.ChildNodes.Count; i++)
                {
                    if (commandContainer.ChildNodes[i].LocalName.Equals(CommandListNode, StringComparison.OrdinalIgnoreCase))
                    {
                        cmdList = commandContainer.ChildNodes[i];
                        break;
                    }
                }
            }

            return cmdList;
        }

        /// <summary>
        /// Search the popup command nodes for a node with the given Id. If not found, return null.
        /// </summary>
        /// <param name="Id">The Id to search for.</param>
        /// <returns>The Matching XmlNode, or null if it the sought node is not found.</returns>
        XmlNode FindPopupMenu(string Id)
        {
            // First look for popup command definition
            for (int i = 0; i < PopupList.Count; i++)
            {
                XmlNode node = (XmlNode)PopupList[i];
                // Document popup ids are prefixed before comparing, so Id must already carry the
                // prefix. The comparison ignores case.
                if (AddPluginPrefix(node.Attributes[IdAttribute].Value).Equals(Id, StringComparison.OrdinalIgnoreCase) )
                    return node;
            }

            return null;
        }

        /// <summary>
        /// Check to see if the command with the given Id is a PopupCommand.
        /// </summary>
        /// <param name="Id">The id of the command to check.</param>
        /// <returns>True if a PopupCommand or Menu with this Id already exists, otherwise false.</returns>
        bool IsPopupMenu(string Id)
        {
            // First look for popup command definition
            if (FindPopupMenu(Id) != null)
                return true;

            // Look for a menu from the NW Command Manager
            if (CommandManager.FindMenu(Id) != null)
                return true;

            return false;
        }

        /// <summary>
        /// Creates a layout container (IToolbarLayout) from the discovered commands.
        /// This layout container can be used by the UIManager for adding to the UI.
        /// </summary>
        /// <returns>Returns a Toolbar layout container from the interface layer.</returns>
        public IToolbarLayout GetLayout()
        {
            // Order matters. Popup menus are built before bars so their ids are known, and base
            // commands are added before command lists check ContainsCommand.
            LegacyToolbarLayout layout = new LegacyToolbarLayout();

            // Get Command Options from the document
            GetCommandOptions(layout);

            // Get List of Base Commands
            GetBaseCommands(layout);

            // Get List of Popup Menus
            CreatePopupMenuLayout(layout);

            // Get List of Bars and populate the Layout container with it
            CreateCommandBarLayout(layout);

            return layout;
        }

        /// <summary>
        /// Acquire additional options regarding the rendering of the commands.
        /// </summary>
        /// <param name="parentLayout">The intermediate layout for this Xml file.</param>
        private void GetCommandOptions(IToolbarLayout parentLayout)
        {
            if (OptionsNode == null)
                return;

            foreach (XmlNode node in OptionsNode.ChildNodes )
            {
                if (node.LocalName.Equals(LargeIcons, StringComparison.OrdinalIgnoreCase))
                {
                    // bool.Parse throws on anything other than "true" or "false", in any case, so
                    // a bad option value stops the whole layout from loading.
                    parentLayout.Options.LargeIcons = bool.Parse(node.InnerText);
                }
                else if (node.LocalName.Equals(FullMenus, StringComparison.OrdinalIgnoreCase))
                {
                    parentLayout.Options.FullMenus = bool.Parse(node.InnerText);
                }
                else if (node.LocalName.Equals(FullMenuDelay, StringComparison.OrdinalIgnoreCase))
                {
                    parentLayout.Options.FullMenuDelay = bool.Parse(node.InnerText);
                }
                else if (node.LocalName.Equals(Tooltips, StringComparison.OrdinalIgnoreCase))
                {
                    parentLayout.Options.ShowTooltips = bool.Parse(node.InnerText);
                }
                else if (node.LocalName.Equals(TooltipShortcuts, StringComparison.OrdinalIgnoreCase))
                {
                    parentLayout.Options.ShortcutsInTooltips = bool.Parse(node.InnerText);
                }
                else if (node.LocalName.Equals(DropDownStyle, StringComparison.OrdinalIgnoreCase))
                {
                    // Enum.Parse matches case exactly here and throws on an unknown style name.
                    parentLayout.Options.MenuAnimation = (NWDropDownStyle)
                        Enum.Parse(typeof(NWDropDownStyle), node.InnerText);
                }
            }
        }

        /// <summary>
        /// Adds the plugin prefix to the beginning of the command Id. This prefix uniquely identifies the
        /// commands to a specific plugin.
        /// </summary>
        /// <param name="layoutId">The command id to be prefixed.</param>
        /// <returns>The prefixed Id.</returns>
        private string AddPluginPrefix(string layoutId)
        {
            if (string.IsNullOrEmpty(layoutId) == true)
                return layoutId;

            if (string.IsNullOrEmpty(m_prefix) == true)
                return layoutId;

            // A leading "@" means the id is absolute: no prefix is added and the "@" characters
            // are stripped.
            if (layoutId.StartsWith("@"))
                return layoutId.TrimStart(new char[] { '@' });

            return m_prefix + layoutId;
        }

        /// <summary>
        /// Gather the base command list and create a matching layout container.
        /// </summary>
        /// <param name="layout">The command layout container for the file.</param>
        private void GetBaseCommands(LegacyToolbarLayout layout)
        {
            if (BaseCommandNode == null)
            {
                return;
            }

            foreach (XmlNode node in BaseCommandNode.ChildNodes)
            {
                if (node.LocalName.Equals(BaseCommand, StringComparison.OrdinalIgnoreCase))
                {
                    // Grab this Command
                    layout.AddCommand(node.Attributes[IdAttribute].Value);
                }
                else if (node.LocalName.Equals(CommandCategory, StringComparison.OrdinalIgnoreCase))
                {
                    // Grab all commands from this category
                    foreach (XmlNode child in node.ChildNodes)
                    {
                        if (child.LocalName.Equals(BaseCommand, StringComparison.OrdinalIgnoreCase))
                        {
                            layout.AddCommand(child.Attributes[IdAttribute].Value);
                        }
                    }
                }
            }
        }

        private void CreatePopupMenuLayout(LegacyToolbarLayout parentLayout)
        {
            // Look for popup commands
            foreach (XmlNode node in PopupList)
            {
                LegacyPopupMenuNode cmdProps = new LegacyPopupMenuNode( (XmlElement) node );

                // Add plugin prefix to the front of the command id if need be.
                string id = AddPluginPrefix( cmdProps.Id );

                // Create a layout container for the popup menu.
                LegacyPopupMenuLayout popupLayout = new LegacyPopupMenuLayout( id );
                popupLayout.ButtonMenu = cmdProps.ButtonMenu;
                popupLayout.AllowCustomize = cmdProps.AllowCustomize;
                popupLayout.Icon = cmdProps.Icon;
                popupLayout.Accelerator = cmdProps.Accelerator;

                AddCommandList(popupLayout, CommandList(node), parentLayout );

                // Only add this popup menu if it holds any commands
                IEnumerator<ICommandRefDefinition> cmdEnum = popupLayout.Commands.GetEnumerator();
                // Popups with no entries after filtering are dropped.
                if ( cmdEnum.MoveNext() )
                    parentLayout.PopupList.Add(popupLayout);
            }
        }

        private void CreateCommandBarLayout(LegacyToolbarLayout parentLayout)
        {
            // Look for menus
            foreach (XmlNode menuNode in MenuList)
            {
                AddCommandBarLayout( menuNode, NWCommandType.Menu, parentLayout );
            }

            // Look for toolbars
            foreach (XmlNode toolNode in ToolbarList)
            {
                AddCommandBarLayout( toolNode, NWCommandType.Toolbar, parentLayout );
            }
        }

        private void AddCommandBarLayout( XmlNode bar, NWCommandType barType, LegacyToolbarLayout topLayout )
        {
            // Get Command Bar Properties
            LegacyCommandBarNode cmdProps = new LegacyCommandBarNode((XmlElement)bar);

            // Add plugin prefix to the front of the command bar id if need be.
            string id = AddPluginPrefix( cmdProps.Id );

            ICommandBarLayout cmdLayout = null;
            switch (barType)
            {
                case NWCommandType.Menu:
                    {
                        cmdLayout = new MenuBarLayout(id);
                    }
                    break;
                case NWCommandType.Toolbar:
                    {
                        cmdLayout = new ToolbarLayout(id);
                    }
                    break;
            }

            // Bar types other than menu or toolbar are ignored.
            if (cmdLayout == null)
                return;

            cmdLayout.Title = cmdProps.Title;
            cmdLayout.Dock = cmdProps.Dock;
            cmdLayout.Row = cmdProps.Row;
            cmdLayout.Position = cmdProps.Position;
            cmdLayout.FloatSize = cmdProps.FloatSize;
            cmdLayout.Visible = cmdProps.Visible;

            // Add command items to the command bar.
            AddCommandList(cmdLayout, CommandList(bar), topLayout);

            // Add this toolbar to the layout's command bar list.
            topLayout.CommandBarList.Add(cmdLayout);
        }

        private void AddCommandList(ICommandContainerDefinition parentLayout, XmlNode commandListNode, LegacyToolbarLayout topLayout)
        {
            // A bar or popup without a CommandList child gets no commands.
            if (commandListNode == null)
                return;

            foreach (XmlNode tempRef in commandListNode)
            {
                NWCommandType refType = NWCommandType.Undefined;
                ToolbarCommandProperties cmdProps = ToolbarCommandProps(tempRef, ref refType);

                ICommandRefDefinition cmdDef = null;
                switch (refType)
                {
                    case NWCommandType.BaseCommand:
                        cmdDef = new ToolbarCommandRef(cmdProps.Id)
                        {
                            CustomText = cmdProps.CustomText,
                            ControlClass = cmdProps.ControlClass,
                            ControlType = cmdProps.ControlType,
                            CustomStyle = cmdProps.Style,
                            AllowCustomize = cmdProps.AllowCustomize
                        };
                        break;

                    case NWCommandType.PopupMenu:
                        {
                            // Look for popup command definition
                            if (FindPopupMenu( cmdProps.Id ) == null)
                            {
                                // Look for a registered menu
                                IPopupMenu popupCmd = CommandManager.FindMenu(cmdProps.Id);
                                if (popupCmd != null)
                                {
                                    topLayout.ImportMenu(popupCmd);
                                }
                            }

                            // Either a popup menu or a registered menu was found.
                            ToolbarCommandRef popupDef = new ToolbarCommandRef(cmdProps.Id);
                            popupDef.CustomText = cmdProps.CustomText;
                            popupDef.CustomStyle = cmdProps.Style;

                            cmdDef = popupDef;
                        }
                        break;

                    case NWCommandType.Separator:
                        cmdDef = new SeparatorRef();
                        break;

                    case NWCommandType.Placeholder:
                        cmdDef = new PlaceholderRef();
                        break;
                    default:
                        // Unknown commands are dropped. Inside a popup, a single trailing
                        // placeholder stands in for them, and consecutive unknown entries do not
                        // add more placeholders.
                        if (string.IsNullOrEmpty(cmdProps.Id) || !topLayout.ContainsCommand(cmdProps.Id))
                        {
                            // Check to see if we're in the popup layout and the base menu layout is not null
                            if (NWForm.ApplicationMainWnd.ToolbarManager != null &&
                                NWForm.ApplicationMainWnd.ToolbarManager.BaseToolbarLayout != null &&
                                parentLayout is LegacyPopupMenuLayout)
                            {
                                // Get the last command item for the popup command layout being build..
                                ICommandRefDefinition lastCmdDef = null;
                                IEnumerator<ICommandRefDefinition> cmdEnum = parentLayout.Commands.GetEnumerator();
                                while (cmdEnum.MoveNext())
                                    lastCmdDef = cmdEnum.Current;

                                // If the last command def is not some type of placeholder then add one to the
                                // end of this command layout.
                                if (lastCmdDef is PlaceholderRef)
                                    break;
                                else
                                    cmdDef = new PlaceholderRef();
                            }
                        }
                        break;
                }

                if (cmdDef != null)
                    parentLayout.AddCommand(cmdDef);
            }
        }
        #endregion

    }
}
