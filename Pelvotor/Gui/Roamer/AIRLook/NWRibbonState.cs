/*
 * Holds ribbon, quick access toolbar and application frame state in one XML document rooted at
 * "RibbonState". Ribbons and toolbars are kept per content file under the "Ribbons" and
 * "QuickAccessToolBars" containers. They are matched by a ContentFile attribute, compared
 * case-insensitively. Create methods reuse a matching node or add one, creating the container on
 * first use, then replace its inner XML with the given state. Get methods do the same lookup and
 * return null on no match. Saving ribbon state also drops add-in tabs that NWRibbonControl no
 * longer lists.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Autodesk.Pelvotor.Gui.Roamer.AIRLook
{
  /// <summary>
  /// This class wraps XmlDocument used to store state of Roamer.
  /// NWRibbonState class complies how state information is stored in XML format.
  /// </summary>
  [System.Diagnostics.DebuggerDisplay("[{GetType().Name},nq]")]
  internal class NWRibbonState : XmlDocument
  {
    #region Constructors

    public NWRibbonState()
    {
      // A new state starts as an empty root element.
      this.AppendChild(CreateNode(XmlNodeType.Element, "RibbonState", null));
    }

    public NWRibbonState(XmlNode rootNode)
    {
      // ImportNode deep-copies the given node into this document, and it becomes the root whatever
      // its name. A null node falls back to an empty RibbonState root.
      if (rootNode != null)
        this.AppendChild(ImportNode(rootNode, true));
      else
        this.AppendChild(CreateNode(XmlNodeType.Element, "RibbonState", null));
    }

    #endregion Constructors

    #region Public Functions

    /// <summary>
    /// Create/set ribbon state node with the inputs
    /// </summary>
    /// <param name="ribbonFile">the ribbon file path</param>
    /// <param name="ribbonState">the ribbon state</param>
    public void CreateRibbonNode(string ribbonFile, string ribbonState)
    {
      XmlNode ribbonsNode = GetNode("Ribbons");
      XmlNode newRibbonNode = null;
      if (ribbonsNode != null)
      {
        foreach (XmlNode oldRibbonNode in ribbonsNode.ChildNodes)
        {
          XmlAttribute attr = GetAttribute(oldRibbonNode, "ContentFile");
          // Because of the case-insensitive comparison, "C:\A.xml" and "c:\a.xml" share one node.
          if (attr != null && string.Equals(ribbonFile, attr.Value, StringComparison.OrdinalIgnoreCase))
          {
            newRibbonNode = oldRibbonNode;
            break;
          }
        }
      }
      else
      {
        // The container is created lazily the first time a ribbon is stored.
        ribbonsNode = CreateNode(XmlNodeType.Element, "Ribbons", null);
        this.DocumentElement.AppendChild(ribbonsNode);
      }

      if (newRibbonNode == null)
      {
        newRibbonNode = CreateNode(XmlNodeType.Element, "Ribbon", null);
        XmlAttribute attr = this.CreateAttribute("ContentFile");
        attr.Value = ribbonFile;
        newRibbonNode.Attributes.Append(attr);
        ribbonsNode.AppendChild(newRibbonNode);
      }
      // InnerXml replaces all existing children with the parsed state string.
      newRibbonNode.InnerXml = ribbonState;
      // Filtering has to come after InnerXml, since the tabs are read from the freshly parsed
      // content.
      RemoveAddInsTabXmlNode(newRibbonNode);
    }

    /// <summary>
    /// Gets ribbon state node
    /// </summary>
    /// <param name="ribbonFile">the ribbon file path</param>
    /// <returns>The ribbon state node</returns>
    public XmlNode GetRibbonNode(string ribbonFile)
    {
      XmlNode ribbonsNode = GetNode("Ribbons");
      if (ribbonsNode != null)
      {
        foreach (XmlNode oldRibbonNode in ribbonsNode.ChildNodes)
        {
          XmlAttribute attr = GetAttribute(oldRibbonNode, "ContentFile");
          if (attr != null && string.Equals(ribbonFile, attr.Value, StringComparison.OrdinalIgnoreCase))
          {
            // The first matching child is returned, even if later ones share the same file.
            return oldRibbonNode;
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Create/set quick access toolbar node with the inputs
    /// </summary>
    /// <param name="ribbonFile">the ribbon file path</param>
    /// <param name="qatState">the qat state</param>
    public void CreateQATNode(string ribbonFile, string qatState)
    {
      XmlNode qatsNode = GetNode("QuickAccessToolBars");
      XmlNode newQATNode = null;
      if (qatsNode != null)
      {
        foreach (XmlNode oldQATNode in qatsNode.ChildNodes)
        {
          XmlAttribute attr = GetAttribute(oldQATNode, "ContentFile");
          if (attr != null && string.Equals(ribbonFile, attr.Value, StringComparison.OrdinalIgnoreCase))
          {
            newQATNode = oldQATNode;
            break;
          }
        }
      }
      else
      {
        qatsNode = CreateNode(XmlNodeType.Element, "QuickAccessToolBars", null);
        this.DocumentElement.AppendChild(qatsNode);
      }
      
      if (newQATNode == null)
      {
        newQATNode = CreateNode(XmlNodeType.Element, "QuickAccessToolBar", null);
        XmlAttribute attr = this.CreateAttribute("ContentFile");
        attr.Value = ribbonFile;
        newQATNode.Attributes.Append(attr);
        qatsNode.AppendChild(newQATNode);
      }
      // Toolbar state is stored as given, with no add-in tab filtering.
      newQATNode.InnerXml = qatState;
    }

    /// <summary>
    /// Gets quick access toolbar node
    /// </summary>
    /// <param name="ribbonFile">the ribbon file path</param>
    /// <returns>The QAT node</returns>
    public XmlNode GetQATNode(string ribbonFile)
    {
      XmlNode qatsNode = GetNode("QuickAccessToolBars");
      if (qatsNode != null)
      {
        foreach (XmlNode oldQATNode in qatsNode.ChildNodes)
        {
          XmlAttribute attr = GetAttribute(oldQATNode, "ContentFile");
          if (attr != null && string.Equals(ribbonFile, attr.Value, StringComparison.OrdinalIgnoreCase))
          {
            return oldQATNode;
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Create/set application frame node with the inputs
    /// </summary>
    /// <param name="appFrameState"> the application frame state</param>
    public void CreateApplicationFrameNode(string appFrameState)
    { 
      XmlNode frameNode = GetNode("ApplicationFrame");
      if (frameNode == null)
      {
        frameNode = CreateNode(XmlNodeType.Element, "ApplicationFrame", null);
        this.DocumentElement.AppendChild(frameNode);
      }
      // There is a single frame node, and each call overwrites its contents.
      frameNode.InnerXml = appFrameState;
    }

    /// <summary>
    /// Gets application frame node
    /// </summary>
    /// <returns>The application frame node</returns>
    public XmlNode GetApplicationFrameNode()
    {
      return GetNode("ApplicationFrame");
    }

    #endregion Public Functions


    #region Private Functions
    /// <summary>
    /// Searches only the direct children of the root, case-insensitively, and returns the first
    /// match. Returns null when there is no root.
    /// </summary>
    private XmlNode GetNode(string nodeName)
    {
      XmlNode rootNode = this.DocumentElement;
      if (rootNode == null)
        return null;
      foreach (XmlNode node in rootNode.ChildNodes)
      {
        if (string.Equals(nodeName, node.Name, StringComparison.OrdinalIgnoreCase))
        {
          return node;
        }
      }
      return null;
    }

    private static XmlAttribute GetAttribute(XmlNode node, string attrName)
    {
      // Nodes that have no attribute collection, such as text or comments, yield null.
      if (node.Attributes != null)
      {
        foreach (XmlAttribute attr in node.Attributes)
        {
          if (string.Equals(attrName, attr.Name, StringComparison.OrdinalIgnoreCase))
          {
            return attr;
          }
        }
      }
      return null;
    }

    private XmlNodeList GetRibbonTabNodes(XmlNode ribbonNode)
    {
      // Expects a RibbonControl element as the first child of the ribbon node and Tabs as the
      // first child under that. Any other layout returns null, and nothing is removed.
      if (ribbonNode.FirstChild != null && ribbonNode.FirstChild.Name == "RibbonControl")
      {
        XmlNode ribbonControlNode = ribbonNode.FirstChild;
        if (ribbonControlNode != null && ribbonControlNode.FirstChild != null 
            && ribbonControlNode.FirstChild.Name == "Tabs")
        {
          return ribbonControlNode.FirstChild.ChildNodes;
        }
      }
      return null;
    }

    private void RemoveAddInsTabXmlNode(XmlNode ribbonNode)
    {
      var ribbonTabNodes = GetRibbonTabNodes(ribbonNode);
      if (ribbonTabNodes != null)
      {
        List<XmlNode> tabsToRemove = new List<XmlNode>();
        foreach (XmlNode tabNode in ribbonTabNodes)
        {
          XmlAttribute attribute = GetAttribute(tabNode, "Cookie");
          // An add-in tab survives only if NWRibbonControl's AllAddInsTabs has its cookie as a
          // key.
          if (attribute.Value.StartsWith("RoamerGUI_AddIns"))
          {
            if (!NWRibbonControl.Instance.AllAddInsTabs.ContainsKey(attribute.Value))
            {
              tabsToRemove.Add(tabNode);
            }
          }
        }

        // Tabs are removed in a second pass so the live XmlNodeList is not changed while it is
        // being enumerated.
        foreach (XmlNode tabNode in tabsToRemove)
        {
          tabNode.ParentNode.RemoveChild(tabNode);
        }
      }
    }
    #endregion Private Functions

  }
}
