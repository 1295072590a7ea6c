/*
 * Loads an XML command configuration file and turns it into a CommandStructureDefinition of
 * categories holding command definitions and popup menus holding command references. LoadFile
 * reads the file and strips comment nodes; GetCommandStructureDefinition then sets an id prefix,
 * builds categories from top-level Category elements, then popups from top-level PopupMenu
 * elements, and clears the prefix. The local name of each element picks a creator from one of two
 * name-keyed tables filled in the constructor. While each definition is built, its ID or CommandID
 * attribute is briefly rewritten to the prefixed value and then restored, so the same document can
 * be read again with another prefix.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.IO;
using System.Xml;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Command
{
    /// <summary>
    /// Derives from XDocument so the loaded XML is the document itself; instances come only from
    /// LoadFile because the constructor is private.
    /// </summary>
    public class CommandDocument : XDocument
    {
        public static readonly string IdAttribute = "ID";

        public static readonly string CommandLayout = "CommandDefinition";
        /// <summary>
        /// Element names come from enum names, so they equal the keys of the creator tables built
        /// in the constructor.
        /// </summary>
        public static readonly string CommandNode = CommandTypes.Command.ToString();
        public static readonly string FloatCommandNode = CommandTypes.FloatCommand.ToString();
        public static readonly string IntCommandNode = CommandTypes.IntCommand.ToString();
        public static readonly string StringCommandNode = CommandTypes.StringCommand.ToString();
        public static readonly string ColorCommandNode = CommandTypes.ColorCommand.ToString();
        public static readonly string ComboCommandNode = CommandTypes.ComboCommand.ToString();
        public static readonly string TreeComboCommandNode = CommandTypes.TreeComboCommand.ToString();

        public static readonly string CategoryNode = "Category";

        public static readonly string PopupNode = "PopupMenu";

        /// <summary>
        /// Child element names read from command and popup elements; Group is the exception and is
        /// read as an attribute.
        /// </summary>
        public static readonly string IconProperty = "Icon";
        public static readonly string AcceleratorProperty = "Accelerator";
        public static readonly string ShortcutProperty = "Shortcut";
        public static readonly string WindowTypeProperty = "WindowType";
        public static readonly string ToggleProperty = "Toggle";
        public static readonly string HelpFileProperty = "HelpFile";
        public static readonly string HelpIdProperty = "HelpID";
        public static readonly string GroupIdAttribute = "Group";

        public static readonly string CommandListNode = "CommandList";
        /// <summary>
        /// Element and attribute names used inside a popup's CommandList.
        /// </summary>
        public static readonly string CommandRef = CommandRefTypes.CommandRef.ToString();
        public static readonly string CommandRefId = "CommandID";
        public static readonly string Separator = CommandRefTypes.Separator.ToString();
        public static readonly string Placeholder = CommandRefTypes.Placeholder.ToString();

        /// <summary>
        /// Maps an element's local name to the method that builds its definition; looking up a name
        /// with no entry throws KeyNotFoundException.
        /// </summary>
        private Dictionary<string, CreateCommandDefMethod> m_cmd_def_creators = new Dictionary<string, CreateCommandDefMethod>();
        private Dictionary<string, CreateCommandRefMethod> m_cmd_ref_creators = new Dictionary<string, CreateCommandRefMethod>();

        private CommandDocument(XDocument doc)
            : base(doc)
        {
            m_cmd_def_creators.Add(CommandTypes.Command.ToString(), CreateCommandDef);
            m_cmd_def_creators.Add(CommandTypes.FloatCommand.ToString(), CreateFloatCommandDef);
            m_cmd_def_creators.Add(CommandTypes.IntCommand.ToString(), CreateIntCommandDef);
            m_cmd_def_creators.Add(CommandTypes.StringCommand.ToString(), CreateStringCommandDef);
            m_cmd_def_creators.Add(CommandTypes.ColorCommand.ToString(), CreateColorCommandDef);
            m_cmd_def_creators.Add(CommandTypes.ComboCommand.ToString(), CreateComboCommandDef);
            m_cmd_def_creators.Add(CommandTypes.TreeComboCommand.ToString(), CreateTreeComboCommandDef);

            m_cmd_ref_creators.Add(CommandRefTypes.CommandRef.ToString(), CreateBaseCommandRef);
            m_cmd_ref_creators.Add(CommandRefTypes.Separator.ToString(), CreateSeparatorRef);
            m_cmd_ref_creators.Add(CommandRefTypes.Placeholder.ToString(), CreatePlaceholderRef);
        }

        /// <summary>
        /// Returns null when the file does not exist; malformed XML makes XDocument.Load throw.
        /// Filepath is set only here.
        /// </summary>
        public static CommandDocument LoadFile(string filepath)
        {
            if (File.Exists(filepath))
            {
                XDocument doc = XDocument.Load(filepath);
                CommandDocument result = new CommandDocument(doc);
                result.Filepath = filepath;
                result.RemoveCommentNodes(result.Root);
                return result;
            }

            return null;
        }

        /// <summary>
        /// Recurses into child elements and collects matches first, removing them after the loop,
        /// because removing nodes while enumerating Elements() would disturb the enumeration.
        /// </summary>
        private void RemoveCommentNodes(XElement parentNode)
        {
            List<XElement> subRemoveList = new List<XElement>();
            foreach (XElement subnode in parentNode.Elements())
            {
                if (subnode.NodeType == XmlNodeType.Comment)
                {
                    subRemoveList.Add(subnode);
                }
                else if (subnode.HasElements)
                {
                    RemoveCommentNodes(subnode);
                }
            }

            foreach (XElement removeNode in subRemoveList)
            {
                removeNode.Remove();
            }
        }

        // File path for the document
        public string Filepath { get; set; }

        // Returns the command structure specified by the configuration file
        public ICommandStructureDefinition GetCommandStructureDefinition()
        {
            // An empty prefix makes AddPrefix return every id unchanged, including ids that start
            // with @.
            return GetCommandStructureDefinition(string.Empty);
        }

        // Returns the command structure specified by the configuration file
        public ICommandStructureDefinition GetCommandStructureDefinition(string prefix)
        {
            // Prefix is state read by AddPrefix in both build passes below and is reset to empty
            // once they finish.
            Prefix = prefix;

            CommandStructureDefinition commandStructure = new CommandStructureDefinition();
            // Command definitions are built before popups; both calls prefix ID and CommandID
            // attributes only while each definition is built and then restore them, so the
            // document can be read again.
            CreateCommandDefinitions(commandStructure);
            CreatePopupMenuDefinitions(commandStructure);

            Prefix = string.Empty;

            return commandStructure;
        }

        // Create the command definitions
        private void CreateCommandDefinitions(CommandStructureDefinition parentLayout)
        {
            // Only direct children of the root named Category are read; each needs an ID
            // attribute, since a missing one makes Attribute return null and the Value access
            // throw.
            IEnumerable<XElement> catNodes = Root.Elements(CategoryNode);
            foreach (XElement catNode in catNodes)
            {
                // The category id is prefixed, and each command under it receives that prefixed id
                // as its CategoryId.
                CategoryDefinition catDef = new CategoryDefinition(AddPrefix(catNode.Attribute(IdAttribute).Value));
                parentLayout.AddCategory(catDef);

                IEnumerable<XElement> subNodes = catNode.Elements();
                foreach (XElement subNode in subNodes)
                {
                    // Every child element of a category is treated as a command, so its local name
                    // must be one of the seven command node names.
                    BaseCommandDefinition commandDef = CreateCommandDefinition(subNode);
                    if (commandDef != null)
                    {
                        commandDef.CategoryId = catDef.Id;
                        catDef.AddCommand(commandDef);

                        // Help data and group are applied here for all command kinds, after the
                        // creator has run, instead of inside each creator.
                        if (subNode.Element(HelpFileProperty) != null)
                        {
                            commandDef.HelpFile = subNode.Element(HelpFileProperty).Value;
                        }

                        if (subNode.Element(HelpIdProperty) != null)
                        {
                            commandDef.HelpID = subNode.Element(HelpIdProperty).Value;
                        }

                        if (subNode.Attribute(GroupIdAttribute) != null)
                        {
                            commandDef.GroupId = subNode.Attribute(GroupIdAttribute).Value;
                        }
                    }
                }
            }
        }

        // Create the popup menu definitions
        private void CreatePopupMenuDefinitions(CommandStructureDefinition parentLayout)
        {
            // Two passes: the first registers every popup so the second can resolve CommandID
            // references to popups declared later in the file.
            IEnumerable<XElement> popupNodes = Root.Elements(PopupNode);
            foreach (XElement popupNode in popupNodes)
            {
                PopupMenuDefinition popupDef = new PopupMenuDefinition(AddPrefix(popupNode.Attribute(IdAttribute).Value));
                parentLayout.AddPopup(popupDef);

                if (popupNode.Element(IconProperty) != null)
                {
                    popupDef.Icon = popupNode.Element(IconProperty).Value;
                }

                if (popupNode.Element(AcceleratorProperty) != null)
                {
                    // char.Parse requires exactly one character; an empty or longer value throws
                    // FormatException.
                    popupDef.Accelerator = char.Parse(popupNode.Element(AcceleratorProperty).Value);
                }
            }

            foreach (XElement popupNode in popupNodes)
            {
                // Finds the popup registered in the first pass by rebuilding the same prefixed id.
                IPopupMenuDefinition parentPopupDef = parentLayout.GetPopup(AddPrefix(popupNode.Attribute(IdAttribute).Value));
                if (popupNode.Element(CommandListNode) != null)
                {
                    IEnumerable<XElement> subNodes = popupNode.Element(CommandListNode).Elements();
                    foreach (XElement subNode in subNodes)
                    {
                        CommandRefDefinition commandRef = null;
                        if (subNode.Attribute(CommandRefId) != null)
                        {
                            // A CommandID naming a known popup adds that popup definition itself
                            // as the entry; the lookup uses the prefixed id, so with Prefix
                            // "Edit." a CommandID of "Tools" finds popup "Edit.Tools".
                            commandRef = parentLayout.GetPopup(AddPrefix(subNode.Attribute(CommandRefId).Value)) as PopupMenuDefinition;
                        }

                        if (commandRef == null)
                        {
                            // Otherwise the element's local name picks a reference creator;
                            // CommandRef, Separator and Placeholder are the mapped names.
                            commandRef = CreateCommandRef(subNode);
                        }

                        if (commandRef != null)
                        {
                            parentPopupDef.AddCommand(commandRef);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Set only while GetCommandStructureDefinition runs; empty otherwise.
        /// </summary>
        private string Prefix { get; set; }

        // Utility function to add the specified prefix to a layout ID, unless the ID starts with @ in which case the @ is
        // removed and no prefix is added
        private string AddPrefix(string layoutId)
        {
            // With no prefix the id is returned as is, so "@Copy" stays "@Copy" rather than losing
            // its @.
            if (string.IsNullOrEmpty(layoutId) || string.IsNullOrEmpty(Prefix))
            {
                return layoutId;
            }

            if (layoutId.StartsWith("@"))
            {
                // TrimStart removes every leading @, so with any prefix "@@Copy" becomes "Copy".
                return layoutId.TrimStart(new char[] { '@' });
            }

            // For example Prefix "Edit." and id "Copy" give "Edit.Copy".
            return Prefix + layoutId;
        }

        // Create a single command definition
        private delegate BaseCommandDefinition CreateCommandDefMethod(XElement commandNode);
        /// <summary>
        /// Each creator reads the id from the element's attribute rather than from a parameter, so
        /// the prefixed value has to be written into the attribute before the creator runs.
        /// </summary>
        private BaseCommandDefinition CreateCommandDefinition(XElement cmdNode)
        {
            string cmdId = cmdNode.Attribute(IdAttribute).Value;

            // The prefixed id is written back into the element because each creator reads the id
            // from the attribute, not from cmdId; the original id is restored afterwards.
            cmdNode.Attribute(IdAttribute).Value = AddPrefix(cmdId);

            try
            {
                CreateCommandDefMethod method = m_cmd_def_creators[cmdNode.Name.LocalName];

                return method(cmdNode);
            }
            finally
            {
                // Runs even when the creator throws, so the attribute goes back to its loaded
                // value either way.
                cmdNode.Attribute(IdAttribute).Value = cmdId;
            }
        }

        // Create a command definition
        private BaseCommandDefinition CreateCommandDef(XElement cmdNode)
        {
            // Plain Command elements become toggle-capable definitions; Toggles keeps its default
            // unless a Toggle element is present.
            ToggleCommandDefinition command = new ToggleCommandDefinition(cmdNode.Attribute(IdAttribute).Value);

            // An element with no children yields a definition with only its id set.
            if (!cmdNode.HasElements)
            {
                return command;
            }

            if (cmdNode.Element(IconProperty) != null)
            {
                command.Icon = cmdNode.Element(IconProperty).Value;
            }

            if (cmdNode.Element(AcceleratorProperty) != null)
            {
                // Same single-character rule as for popups: anything but one character throws
                // FormatException.
                command.Accelerator = char.Parse(cmdNode.Element(AcceleratorProperty).Value);
            }

            if (cmdNode.Element(ShortcutProperty) != null)
            {
                command.Shortcut = cmdNode.Element(ShortcutProperty).Value;
            }

            // WindowType may repeat; each value is appended in document order, and WindowTypes
            // stays null when there is none.
            foreach (XElement subNode in cmdNode.Elements())
            {
                if (subNode.Name == WindowTypeProperty)
                {
                    if (command.WindowTypes == null)
                    {
                        command.WindowTypes = new List<string>();
                    }
                    command.WindowTypes.Add(subNode.Value);
                }
            }

            if (cmdNode.Element(ToggleProperty) != null)
            {
                // bool.Parse accepts "true" or "false" in any letter case and throws
                // FormatException on anything else.
                command.Toggles = bool.Parse(cmdNode.Element(ToggleProperty).Value);
            }

            return command;
        }

        // Create a float command definition
        private BaseCommandDefinition CreateFloatCommandDef(XElement cmdNode)
        {
            // Only the id is read; child elements of the element are not used by this creator.
            FloatCommandDefinition command = new FloatCommandDefinition(cmdNode.Attribute(IdAttribute).Value);
            return command;
        }

        // Create a int command definition
        private BaseCommandDefinition CreateIntCommandDef(XElement cmdNode)
        {
            IntCommandDefinition command = new IntCommandDefinition(cmdNode.Attribute(IdAttribute).Value);
            return command;
        }

        // Create a string command definition
        private BaseCommandDefinition CreateStringCommandDef(XElement cmdNode)
        {
            StringCommandDefinition command = new StringCommandDefinition(cmdNode.Attribute(IdAttribute).Value);
            return command;
        }

        // Create a color command definition
        private BaseCommandDefinition CreateColorCommandDef(XElement cmdNode)
        {
            ColorCommandDefinition command = new ColorCommandDefinition(cmdNode.Attribute(IdAttribute).Value);

            return command;
        }

        // Create a combo command definition
        private BaseCommandDefinition CreateComboCommandDef(XElement cmdNode)
        {
            // As with the other typed creators, only the id is taken from the element.
            ComboCommandDefinition command = new ComboCommandDefinition(cmdNode.Attribute(IdAttribute).Value);

            return command;
        }

        // Create a tree combo command definition
        private BaseCommandDefinition CreateTreeComboCommandDef(XElement cmdNode)
        {
            TreeComboCommandDefinition command = new TreeComboCommandDefinition(cmdNode.Attribute(IdAttribute).Value);

            return command;
        }

        // Create a command reference
        private delegate CommandRefDefinition CreateCommandRefMethod(XElement commandNode);
        /// <summary>
        /// Unlike the ID of a command, CommandID is optional here because Separator and Placeholder
        /// elements need not carry it, so the rewrite and restore happen only when it is present.
        /// </summary>
        private CommandRefDefinition CreateCommandRef(XElement cmdNode)
        {
            string originalRefId = null;
            if (cmdNode.Attribute(CommandRefId) != null)
            {
                originalRefId = cmdNode.Attribute(CommandRefId).Value;
                cmdNode.Attribute(CommandRefId).Value = AddPrefix(originalRefId);
            }

            try
            {
                // An element name outside the three reference names throws KeyNotFoundException;
                // the finally block still restores CommandID.
                CreateCommandRefMethod method = m_cmd_ref_creators[cmdNode.Name.LocalName];

                return method(cmdNode);
            }
            finally
            {
                if (originalRefId != null)
                {
                    cmdNode.Attribute(CommandRefId).Value = originalRefId;
                }
            }
        }

        // Create a base command reference
        private CommandRefDefinition CreateBaseCommandRef(XElement cmdNode)
        {
            // CreateCommandRef has already prefixed CommandID, so the reference holds the prefixed
            // id; a CommandRef element without CommandID throws here.
            CommandRefDefinition commandRef = new CommandRefDefinition(cmdNode.Attribute(CommandRefId).Value);
            return commandRef;
        }

        // Create a separator command reference
        private CommandRefDefinition CreateSeparatorRef(XElement cmdNode)
        {
            // Separators carry no id and read nothing from the element.
            SeparatorRef commandRef = new SeparatorRef();
            return commandRef;
        }

        // Create a placeholder reference
        private CommandRefDefinition CreatePlaceholderRef(XElement cmdNode)
        {
            PlaceholderRef commandRef = new PlaceholderRef();
            return commandRef;
        }
    }
}
