using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;

using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Api.Interop.ComApi;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui.Layout
{
    using PelvoTor.clr;
  /// <summary>
  /// This class represents an XML document that is used to store the layout of dialogs.
  /// </summary>
  public class NWLayoutDocument : XmlDocument
  {
    /// <summary>
    /// Internal layout types that are registered.  This information is needed when serializing
    /// the internal layouts to files.
    /// </summary>
    public static List<System.Type> RegisteredInternalLayoutTypes
    {
      // One static list shared by all documents; a serializer built from it only knows the types
      // registered before it was created.
      get { return s_dlg_layout_types; }
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public NWLayoutDocument()
    {
      // Create a declaration at the beginning of the XmlDocument.
      XmlDeclaration decl = CreateXmlDeclaration("1.0", null, null);
      InsertAfter(decl, null);
      // Create a document root node for the Dock Layout root XML element.
      XmlElement dockRootNode = CreateElement(WorkspaceNode);
      InsertAfter(dockRootNode, decl);
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="filepath">File to load</param>
    public NWLayoutDocument(string filepath)
    {
      // A path that does not exist leaves the document empty with no root and no Filepath, so
      // later lookups return null. A file whose root is not Workspace throws.
      if (File.Exists(filepath))
      {
        Filepath = filepath;
        Load(filepath);
        if (RootLayout == null)
        {
          throw new Exception("Invalid layout document");
        }
        RemoveCommentNodes(RootLayout);
      }
    }

    /// <summary>
    /// Method to register an internal layout, which is a derived class of NWDialogControlLayout
    /// </summary>
    /// <param name="layoutType">Type of NWDialogControlLayout to register</param>
    public static void RegisterDialogControlLayout(Type layoutType)
    {
      // Types that do not derive from NWDialogControlLayout are ignored without error, and
      // registering a type twice has no effect.
      if (layoutType.IsSubclassOf(typeof(NWDialogControlLayout)))
      {
        if (!s_dlg_layout_types.Contains(layoutType))
          s_dlg_layout_types.Add(layoutType);
      }
    }

    private void RemoveCommentNodes(XmlNode parentNode)
    {
      for (int itChild = 0; itChild < parentNode.ChildNodes.Count; ++itChild)
      {
        XmlNode childNode = parentNode.ChildNodes[itChild];
        if (childNode.NodeType == XmlNodeType.Comment)
        {
          parentNode.RemoveChild(childNode);
          // The index is stepped back after a removal because the later siblings shift down one
          // place.
          --itChild;
        }
        else if (childNode.ChildNodes.Count > 0)
        {
          RemoveCommentNodes(childNode);
        }
      }
    }

    /// <summary>
    /// Get or set the file path of the document
    /// </summary>
    public string Filepath
    {
      get { return file; }
      set { file = value; }
    }

    private XmlNode RootLayout
    {
      get
      {
        // The root element name is compared without regard to case.
        if (DocumentElement != null && DocumentElement.LocalName.Equals("Workspace", StringComparison.OrdinalIgnoreCase))
        {
          return DocumentElement;
        }
        return null;
      }
    }

    /// <summary>
    /// Get the dock layout as an XmlDocument.  This is a separate XmlDocument, which needs to have an Xml
    /// declaration that is set at Dock Manager load time.
    /// </summary>
    /// <returns>XmlDocument containing dock layout information</returns>
    public XmlDocument GetDockLayoutDoc()
    {
      // Search for section called "DockingLayout" and return an XmlDocument that has an Xml
      // declaration at the first line.
      if (RootLayout == null) return null;
      for (int itDockingLayout = 0; itDockingLayout < RootLayout.ChildNodes.Count; ++itDockingLayout)
      {
        XmlNode node = RootLayout.ChildNodes[itDockingLayout];
        if (node.LocalName.Equals(DockingLayoutNode, StringComparison.OrdinalIgnoreCase))
        {
          XmlDocument doc = new XmlDocument();
          XmlDeclaration decl = doc.CreateXmlDeclaration("1.0", null, null);
          doc.InsertAfter(decl, null);
          // Only the first child of DockingLayout becomes the new root. A DockingLayout with no
          // child gives a null FirstChild, which makes ImportNode throw.
          XmlNode importedDockingNode = doc.ImportNode(node.FirstChild, true);
          doc.InsertAfter(importedDockingNode, decl);
          return doc;
        }
      }
      return null;
    }

    /// <summary>
    /// Get the dialog control layout for a particular dialog control.  The control is identified by
    /// the Id provided.
    /// </summary>
    /// <param name="dlgID">Dialog control Id</param>
    /// <returns>Dialog layout for the specified dialog control</returns>
    public NWDialogLayout GetDialogLayout(string dlgID)
    {
      if (RootLayout == null) return null;
      XmlNode node = DialogLayoutNode(dlgID);
      if (node != null)
      {
        return GetDialogLayout(node);
      }
      return null;
    }

    /// <summary>
    /// Private method to get a dialog layout from a specified node in the XmlDocument.
    /// </summary>
    /// <param name="dlgNode">Node that identifies a dialog layout.</param>
    /// <returns>Dialog layout encapsulated in an NWDialogLayout</returns>
    private NWDialogLayout GetDialogLayout(XmlNode dlgNode)
    {
      // We create an XmlWriter to pull out the branch of our document that defines this
      // dialog's layout.
      MemoryStream writerStream = new MemoryStream();
      XmlTextWriter writer = new XmlTextWriter(writerStream, null);
      dlgNode.WriteTo(writer);
      writer.Flush();
      writerStream.Position = 0;

      XmlSerializer serializer = new XmlSerializer(typeof(NWDialogLayout), RegisteredInternalLayoutTypes.ToArray());
      NWDialogLayout layout = (NWDialogLayout)serializer.Deserialize(writerStream);
      writer.Close();
      writerStream.Close();
      return layout;
    }

    /// <summary>
    /// Save the Dock Layout to the Layout Document.  The method encapsulates getting references to the nodes.
    /// </summary>
    /// <param name="dockLayoutDoc">Dock Layout for the Dock Manager defined as a separate XmlDocument</param>
    public void SaveDockingLayout(XmlDocument dockLayoutDoc)
    {
      // With no Workspace root the dock layout is dropped without error.
      if (RootLayout == null) return;
      // Search for section called "DockingLayout" and if found delete it.
      for (int itDockingLayout = 0; itDockingLayout < RootLayout.ChildNodes.Count; ++itDockingLayout)
      {
        XmlNode node = RootLayout.ChildNodes[itDockingLayout];
        if (node.LocalName.Equals(DockingLayoutNode, StringComparison.OrdinalIgnoreCase))
        {
          RootLayout.RemoveChild(node);
          break;
        }
      }

      // Create the node and insert it at the top of the document.
      XmlNode dockingNode = CreateElement(DockingLayoutNode);
      dockingNode.AppendChild(ImportNode(dockLayoutDoc.DocumentElement, true));
      RootLayout.InsertAfter(dockingNode, null);
    }

    /// <summary>
    /// Save the Dialog Layout for a particular dialog control.  If this function already exists then replace it.
    /// </summary>
    /// <param name="dlgLayout">Layout of a particular dialog control (the entire layout for the
    /// desired dialog).</param>
    public void SaveDialogLayout(NWDialogLayout dlgLayout)
    {
      // With no Workspace root the dialog layout is dropped without error.
      if (RootLayout == null) return;
      // Search for this dialog's layout node and if found delete it.
      XmlNode dialogNode = DialogLayoutNode(dlgLayout.LayoutId);
      if (dialogNode != null)
      {
        DialogsSection.RemoveChild(dialogNode);
      }

      MemoryStream writerStream = new MemoryStream();
      // The layout is serialized with the registered types and then loaded as XML, so its root can
      // be imported into this document.
      XmlSerializer serializer = new XmlSerializer(typeof(NWDialogLayout), s_dlg_layout_types.ToArray());
      serializer.Serialize(writerStream, dlgLayout);
      writerStream.Position = 0;

      // Create the node and append it to the dialogs section.
      XmlDocument doc = new XmlDocument();

      doc.Load(writerStream);
      XmlNode dialogsNode = ImportNode(doc.DocumentElement, true);
      DialogsSection.AppendChild(dialogsNode);
      writerStream.Close();
    }

    #region Private Members
    /// <summary>
    /// The Dialogs node is cached on first use and created if it is absent; RootLayout must not be
    /// null at that point.
    /// </summary>
    private XmlNode DialogsSection
    {
      get
      {
        if (m_dialogs_node == null)
        {
          for (int itDocElement = 0; itDocElement < RootLayout.ChildNodes.Count; ++itDocElement)
          {
            XmlNode node = RootLayout.ChildNodes[itDocElement];
            if (node.LocalName.Equals(DialogsNode, StringComparison.OrdinalIgnoreCase))
            {
              m_dialogs_node = node;
              break;
            }
          }
          if (m_dialogs_node == null)
          {
            m_dialogs_node = CreateElement(DialogsNode);
            RootLayout.AppendChild(m_dialogs_node);
          }
        }
        return m_dialogs_node;
      }
    }

    private XmlNode DialogLayoutNode(string dlgID)
    {
      for (int itPanel = 0; itPanel < DialogsSection.ChildNodes.Count; ++itPanel)
      {
        XmlNode node = DialogsSection.ChildNodes[itPanel];
        // Every child of Dialogs must carry an ID attribute; a child without one throws here.
        if (node.Attributes["ID"].Value == dlgID)
        {
          return node;
        }
      }
      return null;
    }

    public static readonly string DialogsNode = "Dialogs";
    public static readonly string WorkspaceNode = "Workspace";
    public static readonly string DockingLayoutNode = "DockingLayout";
    private static List<Type> s_dlg_layout_types = new List<Type>();
    private XmlNode m_dialogs_node = null;
    private string file = string.Empty;
    #endregion
  }

  public class Workspace
  {
    public Workspace( string fullpath )
    {
      Filepath = fullpath;
    }

    public string Filepath
    {
      get
      {
        return filepath;
      }
      set
      {
        filepath = value;
      }
    }

    public string DisplayName
    {
      get
      {
        string name = filepath;
        // Strips every extension, so a name like a.b.xml becomes "a". The result is the key for a
        // localized display name, and the plain name is used when no string is found.
        while ( name.IndexOf( '.' ) > 0 )
        {
          name = System.IO.Path.GetFileNameWithoutExtension( name );
        }
        string s = Autodesk.Pelvotor.Api.Application.Resources.TryGetString( "pelvotor.workspace.saved_name." + name );
        if ( string.IsNullOrEmpty( s ) )
        {
          s = name;
        }
        return s;
      }
    }

    /// <summary>
    /// The filepath argument is not used in the message shown.
    /// </summary>
    public static void ReportError( string filepath )
    {
      string sError = Api.Application.Resources.GetStringSafe( "GenericGUI_WorkspaceFailed" );
      LcUError.PostWideString( LcUSysErrorSeverity.eERROR, sError );
      NWMessageBox.Show( sError );
    }

    public static void ReportStartUpError()
    {
      string sError = Api.Application.Resources.GetStringSafe( "GenericGUI_StartUpWorkspaceFailed" );
      NWMessageBox.Show( sError );
    }

    #region Private Members
    public static readonly string FileExtension = ".xml";
    private string filepath;
    #endregion
  }
}
