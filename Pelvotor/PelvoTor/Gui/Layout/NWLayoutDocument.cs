/*
 * Keeps a whole workspace layout as one XML tree under a Workspace root, with a command section, a
 * docking section and a Dialogs element of dialog entries keyed by an ID attribute. The readers
 * copy a section into a new standalone document, so edits to it stay separate until the matching
 * Save method imports it back. Each save replaces the first existing section of that name. Dialog
 * layouts are converted with XmlSerializer in both directions, using the types registered in the
 * shared static list, so subclasses must be registered before they are saved or read.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.IO;

using PelvoTor.Gui.Dock;
using PelvoTor.Gui.Command;

namespace PelvoTor.Gui.Layout {
    /// <summary>
    /// Describes layout collection of the entire workspace for PelvoTor.
    /// Contains information about window docking, controls, commands, etc.
    /// in a form of nested Xml nodes.
    /// </summary>
    public class NWLayoutDocument : XmlDocument {
        /// <summary>
        /// The Xml Node in m_doc that contains all the dialog layouts.
        /// </summary>
        private XmlNode m_dialogs_node = null;

        /// <summary>
        /// These are element names, and every lookup compares them ignoring case, so dialogs or
        /// WORKSPACE also match.
        /// </summary>
        public static readonly string DialogsNode = "Dialogs";
        public static readonly string WorkspaceNode = "Workspace";

        #region Dialog Layout Types' List...
        /// <summary>
        /// List of all regeisted node types.
        /// </summary>
        private static List<Type> s_dlg_layout_types = new List<Type>();

        /// <summary>
        /// Registered dialog layout types for serialization/deserialization.
        /// </summary>
        public static List<Type> RegisteredInternalLayoutTypes {
            // The list is static and shared by every document, and it is handed to XmlSerializer
            // as extra known types on both save and load. Callers get the live list itself.
            get { return s_dlg_layout_types; }
        }
        #endregion

        #region Public Constructors...
        public NWLayoutDocument() {
            // A null reference node puts the declaration first; the empty Workspace element then
            // follows it and becomes the DocumentElement that RootLayout checks.
            XmlDeclaration xmldecl = CreateXmlDeclaration("1.0", null, null);
            InsertAfter(xmldecl, null);

            XmlElement xmlRootNode = CreateElement(WorkspaceNode);
            InsertAfter(xmlRootNode, xmldecl);
        }

        /// <summary>
        /// A missing file leaves an empty document with no root, so every reader returns null and
        /// the save methods for commands, docking and dialogs do nothing.
        /// </summary>
        public NWLayoutDocument(string filepath) {
            if (File.Exists(filepath)) {
                // Filepath is recorded only when the file exists; otherwise it stays the empty
                // string.
                Filepath = filepath;

                // Clearing the resolver before Load stops external DTDs and entities from being
                // fetched while parsing.
                XmlResolver = null;

                // catch for exception in case the user
                // needs to re-specify the format file
                try {
                    Load(filepath);
                } catch (Exception e) {
                    throw e;
                }

                // XmlDocument contains comment nodes,
                // Remove comment nodes before further process
                if (RootLayout == null) {
                    // A file whose root element is not Workspace is rejected here, because every
                    // other method reads through RootLayout.
                    throw new Exception("Invalid layout document");
                }

                RemoveCommentNodes(RootLayout);
            }
        }
        #endregion

        #region Public Static Methods...
        public static void RegisterDialogControlLayout(Type layoutType) {
            // Types that don't derive from NWDialogControlLayout, or are already listed, are
            // ignored without error.
            if (layoutType.IsSubclassOf(typeof(NWDialogControlLayout)) && !s_dlg_layout_types.Contains(layoutType)) {
                s_dlg_layout_types.Add(layoutType);
            }
        }
        #endregion

        #region Helper Methods...
        private void RemoveCommentNodes(XmlNode parentNode) {
            for (int i = 0; i < parentNode.ChildNodes.Count; i++) {
                XmlNode childNode = parentNode.ChildNodes[i];

                if (childNode.NodeType == XmlNodeType.Comment) {
                    parentNode.RemoveChild(childNode);
                    // Removing a node shifts the next sibling into slot i, so the index steps
                    // back; without that, a comment directly after another comment would be
                    // skipped.
                    i--;
                } else if (childNode.ChildNodes.Count > 0) {
                    RemoveCommentNodes(childNode);
                }
            }
        }
        #endregion

        private string m_file = "";

        #region Public Properties...
        public string Filepath {
            get { return m_file; }
            set { m_file = value; }
        }

        /// <summary>
        /// Root layout Xml Node.
        /// </summary>
        private XmlNode RootLayout {
            get {
                // This returns null for an empty document or for any other root name, and every
                // public reader and writer treats null as nothing to do.
                if (this.DocumentElement != null
                    && this.DocumentElement.LocalName.Equals(WorkspaceNode, StringComparison.OrdinalIgnoreCase)) {
                    return this.DocumentElement;
                }

                return null;
            }
        }
        #endregion

        #region Layout Interpretation...
        public NWCommandDocument GetCommandDoc() {
            if (RootLayout == null) {
                return null;
            }

            NWCommandDocument cmd_doc = null;

            // Only the first matching child is copied. ImportNode with deep set to true clones it
            // into the new document, so edits to the result reach this document only through
            // SaveCommandLayout.
            for (int i = 0; i < RootLayout.ChildNodes.Count; i++) {
                XmlNode childNode = RootLayout.ChildNodes[i];

                if (childNode.LocalName.Equals(NWCommandDocument.CommandLayout, StringComparison.OrdinalIgnoreCase)) {
                    cmd_doc = new NWCommandDocument();
                    XmlDeclaration xmldecl = cmd_doc.CreateXmlDeclaration("1.0", null, null);
                    cmd_doc.InsertAfter(xmldecl, null);

                    XmlNode cmd_node = cmd_doc.ImportNode(childNode, true);
                    cmd_doc.InsertAfter(cmd_node, xmldecl);

                    break;
                }
            }

            return cmd_doc;
        }

        public NWDockLayoutDocument GetDockLayoutDoc() {
            if (RootLayout == null) {
                return null;
            }

            NWDockLayoutDocument xdoc = null;

            // This is the same first-match copy as GetCommandDoc, for the docking section; the
            // result is null when no such child exists.
            for (int i = 0; i < RootLayout.ChildNodes.Count; i++) {
                XmlNode childNode = RootLayout.ChildNodes[i];

                if (childNode.LocalName.Equals(NWDockLayoutDocument.DockingLayoutNode, StringComparison.OrdinalIgnoreCase)) {
                    xdoc = new NWDockLayoutDocument();
                    XmlDeclaration xmldecl = xdoc.CreateXmlDeclaration("1.0", null, null);
                    xdoc.InsertAfter(xmldecl, null);

                    XmlNode cmd_node = xdoc.ImportNode(childNode, true);
                    xdoc.InsertAfter(cmd_node, xmldecl);

                    break;
                }
            }

            return xdoc;
        }

        /// <summary>
        /// Retrieve dialog layout information given the dialog's ID.
        /// </summary>
        /// <param name="dlgID"></param>
        /// <returns>Dialog layout information.</returns>
        public NWDialogLayout GetDialogLayout(string dlgID) {
            if (RootLayout == null) {
                return null;
            }

            // The lookup goes through DialogsSection, which creates an empty Dialogs element when
            // none exists, so even this read can add a node to the document.
            XmlNode dlgNode = DialogLayoutNode(dlgID);

            if (dlgNode != null) {
                return GetDialogLayout(dlgNode);
            }

            return null;
        }

        /// <summary>
        /// Retrieve dialog layout information given the dialog's Xml node.
        /// </summary>
        /// <param name="dlgNode"></param>
        /// <returns>Dialog layout information.</returns>
        private NWDialogLayout GetDialogLayout(XmlNode dlgNode) {
            MemoryStream mm = new MemoryStream();
            // A null encoding makes the writer emit UTF-8.
            XmlTextWriter textWriter = new XmlTextWriter(mm, null);
            dlgNode.WriteTo(textWriter);
            textWriter.Flush();
            // Writing left the position at the end, so the stream is rewound; otherwise the
            // deserializer would find no data to read.
            mm.Position = 0;

            // The registered types let the serializer recognise elements of NWDialogLayout
            // subclasses; a subclass that was never registered is not recognised.
            XmlSerializer deserializer = new XmlSerializer(typeof(NWDialogLayout), RegisteredInternalLayoutTypes.ToArray());
            NWDialogLayout dlgInfo = (NWDialogLayout)deserializer.Deserialize(mm);

            textWriter.Close();
            mm.Close();

            return dlgInfo;
        }
        #endregion

        #region Layout Modification...
        public void SaveCommandLayout(NWCommandDocument commandDoc) {
            if (RootLayout == null) {
                return;
            }

            // Only the first existing command section is removed before the new one goes in.
            for (int i = 0; i < RootLayout.ChildNodes.Count; i++) {
                XmlNode childNode = RootLayout.ChildNodes[i];

                if (childNode.LocalName.Equals(NWCommandDocument.CommandLayout, StringComparison.OrdinalIgnoreCase)) {
                    RootLayout.RemoveChild(childNode);
                    break;
                }
            }

            // ImportNode copies the other document's root into this document, which must happen
            // before the node can be inserted. The null reference node puts it first among
            // Workspace's children, so the saved section moves to the front.
            XmlNode cmd_node = this.ImportNode(commandDoc.DocumentElement, true);
            RootLayout.InsertAfter(cmd_node, null);
        }

        /// <summary>
        /// Save and update the docking layout.
        /// </summary>
        /// <param name="dockLayoutDoc"></param>
        public void SaveDockingLayout(NWDockLayoutDocument dockLayoutDoc) {
            if (RootLayout == null) {
                return;
            }

            // This mirrors SaveCommandLayout for the docking section: the first match is removed
            // and the new copy is inserted first.
            for (int i = 0; i < RootLayout.ChildNodes.Count; i++) {
                XmlNode childNode = RootLayout.ChildNodes[i];

                if (childNode.LocalName.Equals(NWDockLayoutDocument.DockingLayoutNode, StringComparison.OrdinalIgnoreCase)) {
                    RootLayout.RemoveChild(childNode);
                    break;
                }
            }

            XmlNode dock_node = this.ImportNode(dockLayoutDoc.DocumentElement, true);
            RootLayout.InsertAfter(dock_node, null);
        }

        /// <summary>
        /// Updates Dialog layout.
        /// </summary>
        /// <param name="dlgLayout"></param>
        public void SaveDialogLayout(NWDialogLayout dlgLayout) {
            if (RootLayout == null) {
                return;
            }

            // Entries are matched by their ID attribute against LayoutId, so a save replaces an
            // earlier layout with the same ID instead of adding a duplicate.
            XmlNode existingDlgNode = DialogLayoutNode(dlgLayout.LayoutId);
            if (existingDlgNode != null) {
                DialogsSection.RemoveChild(existingDlgNode);
            }

            MemoryStream mm = new MemoryStream();
            // It uses the same registered types as GetDialogLayout, so a saved layout can be read
            // back.
            XmlSerializer serializer = new XmlSerializer(typeof(NWDialogLayout), s_dlg_layout_types.ToArray());
            serializer.Serialize(mm, dlgLayout);

            mm.Position = 0;

            // The serialized bytes are parsed into a temporary document and then imported, because
            // a node from one XmlDocument can't be appended to another directly.
            XmlDocument doc = new XmlDocument();
            doc.Load(mm);

            existingDlgNode = this.ImportNode(doc.DocumentElement, true);
            // The entry is appended at the end, so a replaced dialog moves behind the others in
            // Dialogs.
            DialogsSection.AppendChild(existingDlgNode);

            mm.Close();
        }

        #region Helper Methods...
        /// <summary>
        /// Find the dialogs node.
        /// </summary>
        private XmlNode DialogsSection {
            get {
                // Find the Dialogs Node
                //-------------------------------------------
                if (m_dialogs_node == null) {
                    for (int i = 0; i < RootLayout.ChildNodes.Count; i++) {
                        XmlNode childNode = RootLayout.ChildNodes[i];

                        if (childNode.LocalName.Equals(DialogsNode, StringComparison.OrdinalIgnoreCase)) {
                            m_dialogs_node = childNode;
                            break;
                        }
                    }

                    // Dialog node can't be found in layout,
                    // Create an empty one.
                    //-------------------------------------------
                    if (m_dialogs_node == null) {
                        m_dialogs_node = CreateElement(DialogsNode);
                        RootLayout.AppendChild(m_dialogs_node);
                    }
                }

                return m_dialogs_node;
            }
        }

        /// <summary>
        /// Find the Dialog Layout node corresponds to the dlgID.
        /// </summary>
        /// <param name="dlgID"></param>
        /// <returns>The dialog layout node, or null.</returns>
        private XmlNode DialogLayoutNode(string dlgID) {
            for (int i = 0; i < DialogsSection.ChildNodes.Count; i++) {
                XmlNode childNode = DialogsSection.ChildNodes[i];

                // IDs are compared exactly, with case, unlike the element names elsewhere; the
                // first child with a matching ID wins.
                if (childNode.Attributes["ID"].Value == dlgID) {
                    return childNode;
                }
            }

            return null;
        }
        #endregion
        #endregion
    }
}
