/*
 * Builds a tree of named layout items in memory and writes it out as indented XML. NWControlLayout
 * keeps its children in a collection keyed by item name. Its Add methods create a typed child
 * (plain item, composite reference, spacer, scroll, grid, flow or split panel), append it and
 * return it, so callers can keep filling nested containers. NWSplitLayout is not a container
 * itself: its contents live in two fixed panes. NWControlLayoutWriter walks the tree depth first
 * and picks each element from the item's LayoutType and runtime interface. StartLayout,
 * AddComponent and EndLayout must be called in that order.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;

using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Api.Interop.ComApi;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Gui.Layout
{
  /// <summary>
  /// A layout container that is also an item, so it can be nested inside another container and
  /// carries its own name, type and properties.
  /// </summary>
  public class NWControlLayout : NWControlLayoutItem, IControlLayout
  {
    public NWControlLayout()
    {
    }

    /// <summary>
    /// Used by the flow and grid subclasses to fix their LayoutType; the name becomes a newly
    /// generated GUID string.
    /// </summary>
    public NWControlLayout(ControlLayoutType itemType)
     : base(itemType)
    {
    }

    public NWControlLayout(string itemName)
      : base(itemName)
    {
    }
    public NWControlLayout(string itemName, ControlLayoutType itemType)
      : base(itemName, itemType)
    {
    }
    public NWControlLayout(ILogicalControl logic)
      : base(logic)
    {
    }

    /// <summary>
    /// It returns the number of child controls within this layout container.
    /// </summary>
    public int ControlCount()
    {
      return m_controls.Count;
    }

    /// <summary>
    /// It allows us to iterate through all the child controls within this layout container.
    /// </summary>
    /// <param name="index">Child control index</param>
    /// <returns></returns>
    public IControlLayoutItem Control(int index)
    {
      // An index equal to or beyond the count returns null instead of throwing, so callers may
      // probe past the end.
      if (index < (ControlCount()))
      {
        return m_controls[index];
      }
      return null;
    }

    public void Add(IControlLayoutItem child)
    {
      // The collection is keyed by Name, so adding a second item whose name is already present
      // throws ArgumentException. Names are also how RemoveControl and Contains find items later.
      m_controls.Add(child);
    }

    /// <summary>
    /// Allows us to add Winforms controls to the layout contents.
    /// </summary>
    /// <param name="winformsCtrl">Winform control to be added</param>
    /// <returns>A constructed IControlLayoutItem</returns>
    public IControlLayoutItem AddControl(Control winformsCtrl)
    {
      if (winformsCtrl == null) return null;

      // A nameless WinForms control gets a GUID string written back onto the control itself. This
      // keeps the layout item's key equal to the control's Name, so RemoveControl(Control) can
      // find the item later.
      if (string.IsNullOrEmpty(winformsCtrl.Name))
        winformsCtrl.Name = System.Guid.NewGuid().ToString();

      // Only the name is recorded; the layout keeps no reference to the control object.
      NWControlLayoutItem layoutItem = new NWControlLayoutItem(winformsCtrl.Name);
      Add(layoutItem);
      return layoutItem;
    }

    /// <summary>
    /// Allows us to add LLUI logical control to the layout contents.
    /// </summary>
    /// <param name="ctrl">LLUI logical control to be added</param>
    /// <returns>A constructed IControlLayoutItem</returns>
    public IControlLayoutItem AddControl(ILogicalControl ctrl)
    {
      if (ctrl == null) return null;
      // Overload resolution is fixed at compile time, so a composite passed as an ILogicalControl
      // would otherwise become a plain item. This runtime check routes it to the composite
      // overload, so it is stored as a reference item instead.
      ILogicalComposite comp = (ctrl as ILogicalComposite);
      if (comp != null)
      {
        return AddControl(comp);
      }
      NWControlLayoutItem layoutItem = new NWControlLayoutItem(ctrl);
      Add(layoutItem);
      return layoutItem;
    }

    /// <summary>
    /// Allows us to add LLUI logical controls to the layout container.  Only logical composite controls
    /// can be added in this way.
    /// </summary>
    /// <param name="component">LLUI logical composite control to be added</param>
    /// <returns>A constructed IControlLayoutItem</returns>
    public IControlLayoutItem AddControl(ILogicalComposite component)
    {
      if (component == null) return null;

      // The reference item records the composite's runtime class name, which the writer emits as a
      // ComponentRef attribute in place of nested controls.
      NWControlLayoutItem layoutItem = new NWControlLayoutRef(component);
      Add(layoutItem);
      return layoutItem;
    }

    public IControlLayoutItem AddSpacer()
    {
      // A spacer is given no name, so it gets a generated GUID name and cannot clash with other
      // items in the keyed collection.
      NWControlLayoutItem layoutItem = new NWControlLayoutItem(ControlLayoutType.Spacer);
      Add(layoutItem);
      return layoutItem;
    }

    public IControlLayout AddScrollPanel()
    {
      // A general container of type Panel; the writer gives it only a Controls element, with no
      // type-specific settings.
      NWControlLayout layout = new NWControlLayout(ControlLayoutType.Panel);
      Add(layout);
      return layout;
    }

    public IGridLayout AddGridPanel()
    {
      NWGridLayout layout = new NWGridLayout();
      Add(layout);
      return layout;
    }

    public IGridLayout AddGridPanel(bool equalColumns, bool equalRows)
    {
      NWGridLayout layout = new NWGridLayout(equalColumns, equalRows);
      Add(layout);
      return layout;
    }

    public IFlowLayout AddFlowPanel(LayoutDirection flowDirection, bool wrap)
    {
      NWFlowLayout layout = new NWFlowLayout(flowDirection, wrap);
      Add(layout);
      return layout;
    }

    public ISplitLayout AddSplitPanel(NWOrientation split, SplitPane fixPane, bool fixSplitter)
    {
      NWSplitLayout layout = new NWSplitLayout(split, fixPane, fixSplitter);
      Add(layout);
      return layout;
    }

    public void RemoveControl(Control winformsCtrl)
    {
      RemoveControl(winformsCtrl.Name);
    }

    public void RemoveControl(ILogicalControl ctrl)
    {
      RemoveControl(ctrl.Name);
    }

    public void RemoveControl(string controlName)
    {
      // Searches this level first, by key.
      if (m_controls.Contains(controlName))
      {
        m_controls.Remove(controlName);
      }
      else
      {
        // If the name is absent here, only the first direct child container whose own collection
        // holds the name is searched. Deeper items and items inside split panes (split layouts are
        // not NWControlLayout) are not reached, and an unknown name is silently ignored.
        for (int itCtrl = 0; itCtrl < m_controls.Count; ++itCtrl)
        {
          NWControlLayout cl = m_controls[itCtrl] as NWControlLayout;
          if (cl != null && cl.Contains(controlName))
          {
            cl.RemoveControl(controlName);
            break;
          }
        }
      }
    }

    /// <summary>
    /// Removes all items in the layout.
    /// </summary>
    public void Clear()
    {
      m_controls.Clear();
    }

    /// <summary>
    /// Checks direct children only.
    /// </summary>
    public bool Contains(string controlName)
    {
      return m_controls.Contains(controlName);
    }

    private NWControlLayoutCollection m_controls = new NWControlLayoutCollection();
  }

  public class NWControlLayoutCollection : KeyedCollection<string, IControlLayoutItem>
  {
    /// <summary>
    /// The key is the item's Name at the moment it is inserted. Renaming an item later through its
    /// Name setter does not rekey the collection, so lookups by the new name miss it.
    /// </summary>
    protected override string GetKeyForItem(IControlLayoutItem item)
    {
      return item.Name;
    }
  }

  public class NWControlLayoutItem : IControlLayoutItem
  {
    public NWControlLayoutItem()
      : this(String.Empty)
    { }

    public NWControlLayoutItem(ControlLayoutType itemType)
      : this(String.Empty)
    {
      m_type = itemType;
    }

    /// <summary>
    /// Every constructor funnels here, so every item ends up with a non-empty name: a null or empty
    /// name is replaced by a new GUID string.
    /// </summary>
    public NWControlLayoutItem(string itemName)
    {
      if (!string.IsNullOrEmpty(itemName))
        Name = itemName;
      else
        Name = System.Guid.NewGuid().ToString();
    }

    public NWControlLayoutItem(string itemName, ControlLayoutType itemType)
      : this(itemName)
    {
      m_type = itemType;
    }

    /// <summary>
    /// The name is copied once from the logical control; renaming the control later does not change
    /// the item's key.
    /// </summary>
    public NWControlLayoutItem(ILogicalControl logic)
      : this(logic.Name)
    {
      m_type = ControlLayoutType.SimpleControl;
    }

    /// <summary>
    /// Runs the public logical-control constructor first, which sets SimpleControl, and then
    /// overrides the type; NWControlLayoutRef uses this to become ControlRef.
    /// </summary>
    protected NWControlLayoutItem(ILogicalControl logic, ControlLayoutType itemType)
      : this(logic)
    {
      m_type = itemType;
    }

    public string Name
    {
      get { return m_name; }
      set 
      {
         m_name = value; 
      }
    }

    public ControlLayoutType LayoutType
    {
      get { return m_type; }
    }

    public LayoutProperties LayoutProperties
    {
      get 
      {
        return m_layoutProps; 
      }
      set 
      {
        m_layoutProps = value; 
      }
    }

    public CellProperties CellProperties
    {
      get { return m_cellProps; }
      set { m_cellProps = value; }
    }

    #region Private Members
    private string m_name = string.Empty;
    private ControlLayoutType m_type;
    /// <summary>
    /// Each item starts with default property objects, so the writer has Dock, alignment and cell
    /// values to emit even when none were set.
    /// </summary>
    private LayoutProperties m_layoutProps = new LayoutProperties();
    private CellProperties m_cellProps = new CellProperties();
    #endregion
  }

  public class NWControlLayoutRef : NWControlLayoutItem
  {
    public NWControlLayoutRef(ILogicalComposite component)
      : base(component, ControlLayoutType.ControlRef)
    {
      // GetType().Name gives the class name without its namespace.
      componentType = component.GetType().Name;
    }

    public string ComponentType
    {
      get { return componentType; }
    }

    #region Private Members
    private string componentType;
    #endregion
  }

  /// <summary>
  /// Derives from XmlTextWriter so the layout helpers below can call the Write methods directly on
  /// the writer itself.
  /// </summary>
  public class NWControlLayoutWriter : XmlTextWriter
  {
    /// <summary>
    /// This method returns an XmlDocument containing the layout.  The critical element is that the
    /// root XmlNode must have an OwnerDocument if its output is to be added as a node somewhere
    /// else.
    /// </summary>
    public static XmlDocument CreateLayoutDoc(IControlLayout layout)
    {
      if (layout == null)
        return null;

      MemoryStream writerStream = new MemoryStream();
      NWControlLayoutWriter writer = new NWControlLayoutWriter(writerStream);
      writer.StartLayout();
      writer.AddComponent(layout);
      writer.EndLayout();
      // Flush is required before rewinding; otherwise text still buffered in the writer would be
      // missing and Load would see truncated XML.
      writer.Flush();
      writerStream.Seek(0, SeekOrigin.Begin);
      XmlDocument doc = new XmlDocument();
      doc.Load(writerStream);
      // The writer is closed only after Load has read the stream, because closing an XmlTextWriter
      // also closes its underlying stream.
      writer.Close();
      writerStream.Close();
      return doc;
    }

    public NWControlLayoutWriter(Stream outStream)
      : base(outStream, null)
    {
      layout = null;
      Formatting = Formatting.Indented;
    }

    public NWControlLayoutWriter(string filepath)
      : base(filepath, null)
    {
      layout = null;
      Formatting = Formatting.Indented;
    }


    public override void Flush()
    {
      base.Flush();
    }

    public void StartLayout()
    {
      WriteStartDocument();
      // The root ComponentList element stays open, so any number of AddComponent calls can add
      // GUIComponent children before EndLayout closes it.
      WriteStartElement(ComponentListNode);
    }

    public void EndLayout()
    {
      WriteEndElement();
      WriteEndDocument();
    }

    public void AddComponent(IControlLayout componentLayout)
    {
      if (componentLayout != null)
      {
        // The component goes into a field because SaveComponentLayout takes no argument. It stays
        // set after the call.
        this.layout = componentLayout;
        SaveComponentLayout();
      }
    }

    #region Private Members
    //
    // Here are all the XML node structure names.
    // ComponentList
    //  GUIComponent
    //    Controls
    //      LayoutType
    //        NameID
    //        LayoutProperties
    //          Dock
    //          AlignH
    //          AlignV
    //          Resize
    //        CellProperties
    //          StartX
    //          SpanX
    //          StartY
    //          SpanY
    // Flow Specific:
    //          Flow
    //          Wrap
    // Grid Specific:
    //          EqualRows
    //          EqualColumns
    // Split Specific:
    //          Split
    //          FixedPane
    //          FixedSplitter
    //          Pane1
    //          Pane2
    //
    public static readonly string ComponentListNode = "ComponentList";
    public static readonly string GUIComponentNode = "GUIComponent";
    public static readonly string ControlsNode = "Controls";
    public static readonly string Pane1Node = "Pane1";
    public static readonly string Pane2Node = "Pane2";
    public static readonly string LayoutPropertiesNode = "LayoutProperties";
    public static readonly string CellPropertiesNode = "CellProperties";

    public static readonly string NameIDAttribute = "NameID";
    public static readonly string ComponentRefAttribute = "ComponentRef";
    public static readonly string FlowNode = "Flow";
    public static readonly string WrapNode = "Wrap";
    public static readonly string EqualColumnsNode = "EqualColumns";
    public static readonly string EqualRowsNode = "EqualRows";
    public static readonly string SplitNode = "Split";
    public static readonly string FixedPaneNode = "FixedPane";
    public static readonly string FixedSplitterNode = "FixedSplitter";

    public static readonly string DockNode = "Dock";
    public static readonly string AlignHNode = "AlignH";
    public static readonly string AlignVNode = "AlignV";
    public static readonly string ResizeNode = "Resize";

    public static readonly string StartXNode = "StartX";
    public static readonly string StartYNode = "StartY";
    public static readonly string SpanXNode = "SpanX";
    public static readonly string SpanYNode = "SpanY";
    public static readonly string FillNode = "Fill";

    /// <summary>
    /// The component currently being written; AddComponent sets it and SaveComponentLayout reads
    /// it.
    /// </summary>
    IControlLayout layout = null;

    private void SaveComponentLayout()
    {
      WriteStartElement(GUIComponentNode);
      // Only the top layout's name and children are written; its own property blocks are not.
      WriteAttributeString(NameIDAttribute, layout.Name);
      AddControls(layout);
      WriteEndElement();
    }

    private void AddControls(IControlLayout container)
    {
      for (int itNode = 0; itNode < container.ControlCount(); itNode++)
      {
        IControlLayoutItem control = container.Control(itNode);
        // The element name is the item's LayoutType enum name, such as GridPanel or Spacer, so the
        // tag tells a reader what kind of item follows.
        WriteStartElement(control.LayoutType.ToString());
        if (!string.IsNullOrEmpty(control.Name))
        {
          // XmlWriter attributes must be written right after WriteStartElement and before any
          // child element, which is why NameID and ComponentRef come first.
          WriteAttributeString(NameIDAttribute, control.Name);
        }
        // A reference item is tested first; it writes only its ComponentRef attribute and no
        // nested controls.
        NWControlLayoutRef controlRef = control as NWControlLayoutRef;
        if (controlRef != null)
        {
          WriteAttributeString(ComponentRefAttribute, controlRef.ComponentType);
        }
        else if (control is IControlLayout)
        {

          // Flow and grid layouts write their settings and then recurse into a Controls element;
          // booleans print as True or False. For example, AddGridPanel(true, false) holding one
          // logical control named ok writes GridPanel with its GUID NameID, EqualColumns True,
          // EqualRows False, then Controls containing SimpleControl NameID ok with a
          // CellProperties block.
          IFlowLayout flowLayout = control as IFlowLayout;
          if (flowLayout != null)
          {
            WriteElementString(FlowNode, flowLayout.Flow.ToString());
            WriteElementString(WrapNode, flowLayout.Wrap.ToString());
            WriteStartElement(ControlsNode);
            AddControls(flowLayout);
            WriteEndElement();
          }
          else if (control is IGridLayout)
          {
            IGridLayout gridLayout = control as IGridLayout;
            WriteElementString(EqualColumnsNode, gridLayout.EqualColumns.ToString());
            WriteElementString(EqualRowsNode, gridLayout.EqualRows.ToString());
            WriteStartElement(ControlsNode);
            AddControls(gridLayout);
            WriteEndElement();
          }
          else if (control is IControlLayout)
          {
            IControlLayout generalLayout = control as IControlLayout;
            WriteStartElement(ControlsNode);
            AddControls(generalLayout);
            WriteEndElement();
          }
        }
        else if (control is ISplitLayout)
        {
          ISplitLayout splitLayout = control as ISplitLayout;
          if (splitLayout != null)
          {
            AddSplitPanel(splitLayout);
          }
        }

        // The property block depends on the container, not the child: children of a GridPanel get
        // CellProperties and all others get LayoutProperties. The block always follows any nested
        // Controls or pane elements.
        if (container.LayoutType == ControlLayoutType.GridPanel)
        {
          AddCellProperties(control);
        }
        else
        {
          AddLayoutProperties(control);
        }
        WriteEndElement();
      }
    }

    private void AddSplitPanel(ISplitLayout layout)
    {
      WriteElementString(SplitNode, layout.Split.ToString());
      // FixedPane is omitted when None and FixedSplitter when false, so a default split writes
      // only Split and the two panes.
      if (layout.FixedPane != SplitPane.None)
      {
        WriteElementString(FixedPaneNode, layout.FixedPane.ToString());
      }
      if (layout.FixedSplitter == true)
      {
        WriteElementString(FixedSplitterNode, layout.FixedSplitter.ToString());
      }
      WriteStartElement(Pane1Node);
      // Each pane is passed as the container, so its children get property blocks chosen by the
      // pane's own LayoutType.
      AddControls(layout.Pane1);
      WriteEndElement();

      WriteStartElement(Pane2Node);
      AddControls(layout.Pane2);
      WriteEndElement();
    }

    private void AddLayoutProperties(IControlLayoutItem control)
    {
      LayoutProperties props = control.LayoutProperties;
      WriteStartElement(LayoutPropertiesNode);
      WriteElementString(DockNode, props.Dock.ToString());
      WriteElementString(AlignHNode, props.HorizontalAlignment.ToString());
      WriteElementString(AlignVNode, props.VerticalAlignment.ToString());
      WriteElementString(ResizeNode, props.Resize.ToString());
      WriteEndElement();
    }

    private void AddCellProperties(IControlLayoutItem control)
    {
      CellProperties props = control.CellProperties;
      WriteStartElement(CellPropertiesNode);
      // Numbers use the invariant culture so the written digits do not depend on the user's
      // locale.
      WriteElementString(StartXNode, props.StartX.ToString(System.Globalization.CultureInfo.InvariantCulture));
      WriteElementString(StartYNode, props.StartY.ToString(System.Globalization.CultureInfo.InvariantCulture));
      WriteElementString(SpanXNode, props.SpanX.ToString(System.Globalization.CultureInfo.InvariantCulture));
      WriteElementString(SpanYNode, props.SpanY.ToString(System.Globalization.CultureInfo.InvariantCulture));
      WriteElementString(AlignHNode, props.HorizontalAlignment.ToString());
      WriteElementString(AlignVNode, props.VerticalAlignment.ToString());
      WriteElementString(FillNode, props.Fill.ToString());
      WriteEndElement();
    }

    #endregion
  }

  /// <summary>
  /// The FlowPanel type set by both constructors becomes this item's element name, and the
  /// direction and wrap flag are written as Flow and Wrap.
  /// </summary>
  public class NWFlowLayout : NWControlLayout, IFlowLayout
  {
    public NWFlowLayout()
      : base(ControlLayoutType.FlowPanel)
    { }

    public NWFlowLayout(LayoutDirection dir, bool wrapping)
      : base(ControlLayoutType.FlowPanel)
    {
      Flow = dir;
      Wrap = wrapping; 
    }

    public LayoutDirection Flow
    {
      get { return flow; }
      set { flow = value; }
    }

    public bool Wrap
    {
      get { return wrap; }
      set { wrap = value; }
    }

    #region Private Members
    private LayoutDirection flow;
    private bool wrap;
    #endregion
  }

  /// <summary>
  /// The GridPanel type makes the writer emit CellProperties rather than LayoutProperties for every
  /// direct child.
  /// </summary>
  public class NWGridLayout : NWControlLayout, IGridLayout
  {
    public NWGridLayout()
      : base(ControlLayoutType.GridPanel)
    { }

    public NWGridLayout(bool equalColumns, bool equalRows)
      : base(ControlLayoutType.GridPanel)
    { 
      EqualColumns = equalColumns;
      EqualRows = equalRows;
    }

    public bool EqualColumns
    {
      get { return m_equal_columns; }
      set { m_equal_columns = value; }
    }

    public bool EqualRows
    {
      get { return m_equal_rows; }
      set { m_equal_rows = value; }
    }

    #region Private Classes
    private bool m_equal_rows;
    private bool m_equal_columns;
    #endregion
  }

  /// <summary>
  /// Holds children only indirectly, since it is a plain item. The writer reaches its contents
  /// through Pane1 and Pane2, and RemoveControl or Contains on an enclosing container do not look
  /// inside them.
  /// </summary>
  public class NWSplitLayout : NWControlLayoutItem, ISplitLayout
  {
    public NWSplitLayout()
      : base(ControlLayoutType.SplitterPanel)
    {
    }

    public NWSplitLayout(NWOrientation splitterDir, SplitPane fixPane, bool fixSplitter)
      : base(ControlLayoutType.SplitterPanel)
    {
      Split = splitterDir;
      FixedPane = fixPane;
      FixedSplitter = fixSplitter;
    }

    public IControlLayout Pane1
    {
      get 
      { 
        return pane1; 
      }
    }

    public IControlLayout Pane2
    {
      get 
      { 
        return pane2; 
      }
    }

    public NWOrientation Split
    {
      get { return split;  }
      set { split = value; }
    }

    public SplitPane FixedPane
    {
      get { return fixedPane; }
      set { fixedPane = value; }
    }

    public bool FixedSplitter
    {
      get { return fixedSplitter; }
      set { fixedSplitter = value; }
    }
    
    #region Private Members
    /// <summary>
    /// Both panes exist from construction and have no setters, so callers fill them through the
    /// returned IControlLayout references.
    /// </summary>
    NWControlLayout pane1 = new NWControlLayout("Pane1");
    NWControlLayout pane2 = new NWControlLayout("Pane2");
    /// <summary>
    /// Defaults kept by the parameterless constructor: vertical split, no fixed pane, splitter not
    /// fixed.
    /// </summary>
    NWOrientation split = NWOrientation.Vertical;
    SplitPane fixedPane = SplitPane.None;
    bool fixedSplitter = false;
    #endregion
  }
}
