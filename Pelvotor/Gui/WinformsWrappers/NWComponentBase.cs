using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;
using Janus.Windows.Common;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.Physical;
using Autodesk.Pelvotor.Gui.Layout;
using System.Xml;
using System.IO;
using System.Globalization;
using System.Drawing;

namespace Autodesk.Pelvotor.Gui.WinformsWrappers
{
  /// <summary>
  /// Initializes a new instance of <see cref="NWComponentBase">NWComponentBase</see> class. 
  /// This is the base class for component controls.
  /// </summary>
  public class NWComponentBase:UserControl
  {
    /// <summary>
    /// Returns an int with the number of splitter panels in this component
    /// </summary>
    int m_num_splitters = 0;
    Size calculatedSize = Size.Empty;
    IDictionary<Control, NWDirection> behaviour = new Dictionary<Control, NWDirection>();
    IDictionary<string, PhysControl> m_child_controls = new Dictionary<string, PhysControl>();

    static Padding s_zero_padding = new Padding(0);
    IContainer m_components = null;
    JanusSuperTip m_tooltip_manager = null;

    /// <summary>
    /// Initializes a new instance of the <see cref="NWComponentBase">NWComponentBase</see> class. 
    /// This is the base class for component controls.
    /// </summary>
    public NWComponentBase()
    {
      this.MinimumSize = System.Drawing.Size.Empty;
      //set initial size to empty so we can figure out size based on children.
      Size = this.MinimumSize;
      // GrowAndShrink lets the control shrink back to its content as well as grow.
      AutoSize = true;
      AutoSizeMode = AutoSizeMode.GrowAndShrink;

      // initialize context sensitive toolTip pop-ups
      m_components = new Container();
      m_tooltip_manager = new JanusSuperTip(m_components);
      m_tooltip_manager.ShowAlways = true;  // Display tool tips even when outside of the form.  
      // The delay is in milliseconds.
      m_tooltip_manager.InitialDelay = 500; // Set the tool tip display after a half a second

    }

    /// <summary>
    /// Releases the managed and unmanaged resources used by the <see cref="Control"></see> object and its child controls.
    /// </summary>
    /// <param name="disposing">
    /// true to release both managed and unmanaged resources; false to release only unmanaged resources.
    /// </param>
    protected override void Dispose(bool disposing)
    {
      //dispose of all resources
      if (disposing)
      {
        if (m_components != null)
        {
          m_components.Dispose();
        }

        // The wrappers are disposed after the tooltip container, and the idle handler is removed
        // so the Application does not keep this control alive.
        ClearControls(true);   // Dispose of controls - recursively

        Application.Idle -= new EventHandler(OnIdle);
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Clears the underlying collection of control for the object.
    /// </summary>
    /// <param name="disposing">Set this to true to dispose managed control state(self and children),
    /// false to unhook events.
    /// </param>
    void ClearControls(bool disposing)
    {
      // first ensure that the Controls collection gets emptied.
      Control[] laid_out = new Control[Controls.Count];
      Controls.CopyTo(laid_out, 0);
      Controls.Clear();

      // then dispose of all our child controls, with the panels and controls that were laid out
      if (disposing)
      {
        foreach (Control ctrl in laid_out)
          ctrl.Dispose();

        foreach (KeyValuePair<string, PhysControl> pair in m_child_controls)
        {
          PhysControl ctrl = pair.Value;
          ctrl.Dispose();
        }
      }

      // now clear our array of child controls
      m_child_controls.Clear();

    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.CreateControl">Create Control</see> event.
    /// </summary>
    protected override void OnCreateControl()
    {
      // The idle handler is attached once the handle exists, and detached in Dispose.
      base.OnCreateControl();

      // now add out Idle event handler
      Application.Idle += OnIdle;
    }

    /// <summary>
    /// Idle handler for this class.
    /// </summary>
    void OnIdle(object sender, EventArgs e)
    {
      if (Idle != null)
        Idle(this, new EventArgs());
    }

    /// <summary>
    /// Occurs when the component control class is idle (no messages in queue).
    /// </summary>
    public event EventHandler Idle;

    void OnLostFocus(object sender, EventArgs e)
    {
      base.OnLostFocus(e);
    }

    void OnGotFocus(object sender, EventArgs e)
    {
      base.OnGotFocus(e);
    }

    /// <summary>
    /// Determines whether the control or one of its child controls currently has the input focus.
    /// </summary>
    /// <returns>
    /// <b>true</b> if the control or one of its child controls currently has the input focus; otherwise, <b>false</b>.
    /// </returns>
    public bool HasFocus()
    {
      return ContainsFocus;
    }

    /// <summary>
    /// Generates a Help event
    /// </summary>
    public void RequestHelp()
    {
      OnHelpRequested(new HelpEventArgs(Point.Empty));
    }

    /// <summary>
    /// Add a tooltip to a control.  Automatically enables tooltips if none have been assigned for the component yet.
    /// </summary>
    /// <param name="ctrl">Reference to the control that requires a tooltip. This control must belong to the component,
    /// and not one of the child components.
    /// </param>
    /// <param name="text">The actual tooltip text</param>
    public void SetTooltip(IPhysicalControl ctrl, string text)
    {
      PhysControl pCtrl = ctrl as PhysControl;

      // Make sure that the control really belongs to the component, and not one of the child components.
      // Otherwise, it's a really big error!
      if (pCtrl == null || !m_child_controls.ContainsKey(pCtrl.Name))
        return;

      SuperTipSettings tooltip_ctrl_text = new SuperTipSettings();
      tooltip_ctrl_text.Text = text;

      m_tooltip_manager.SetSuperTip(pCtrl.BaseCtrl, tooltip_ctrl_text);
    }

    /// <summary>
    /// Initializes the component using the logical component with the default layout.
    /// </summary>
    /// <param name="Logic">Reference to the logical component</param>
    /// <param name="layout">Reference to control layout object</param>
    public void Initialize(ILogicalComposite Logic, IControlLayout layout)
    {
      bool autoSize = Logic.AutoSize;
      Size size = Logic.Size;

      SuspendLayout();

      if (Logic.ShowBorder)
      {
        BorderStyle = BorderStyle.Fixed3D;
      }

      // remove padding if not used 
      if (!Logic.InternalSpacing)
        Padding = s_zero_padding;

      // remove external spacing (margin) if not used 
      if (!Logic.ExternalSpacing)
        Margin = s_zero_padding;

      // remove any existing controls and set default sizes
      ClearControls(false);  // do not dispose of the controls as we might be re-initializing
      calculatedSize = Size.Empty;
      MinimumSize = Size.Empty;
      DockStyle old_dock_style = DockStyle.None;

      // Docking is turned off while rebuilding so the parent does not force a size during
      // measurement. It is restored afterwards.
      if (Parent != null)
      {
        old_dock_style = Dock;
        Dock = DockStyle.None;
      }

      Size = Size.Empty;

      // Add and layout the controls
      AddControls(Logic, layout);

      // adjust the size of the component, as it has now been reset
      int height = Size.Height;
      // The result is the larger of the current and preferred sizes in each dimension. It is
      // cached in calculatedSize, which GetPreferredSize returns from then on.
      if (height < PreferredSize.Height)
        height = PreferredSize.Height;

      int width = Size.Width;
      if (width < PreferredSize.Width)
        width = PreferredSize.Width;

      calculatedSize = new Size(width, height);

      AutoSize = autoSize;

      // wait before layout so that parent control can calculate it's sizes
      if (size.IsEmpty || size == new Size(-1, -1))
      {
        Size = calculatedSize;
      }
      else
        Size = size;

      if (old_dock_style != DockStyle.None)
      {
        // handle the AutoScrollMinSize of a SplitterPanel separately
        if (Parent != null)
        {
          // A Fill-docked component inside an autoscrolling parent sets the parent's scroll area
          // to its content size, so it scrolls instead of being clipped.
          if (old_dock_style == DockStyle.Fill)
          {
            ScrollableControl scrollCtrl = Parent as ScrollableControl;
            if (scrollCtrl != null)
            {
              if (scrollCtrl.AutoScroll)
              {
                scrollCtrl.AutoScrollMinSize = calculatedSize;
              }
            }
          }
        }
        Dock = old_dock_style;
      }

      // Layout is resumed without forcing a pass. Focus is set only after the controls exist.
      ResumeLayout(false);

      SetDefaultFocus(Logic);
    }

    /// <summary>
    /// Initializes the component using a logical component and a layout file
    /// </summary>
    /// <param name="Logic">Reference to the logical component</param>
    /// <param name="layoutfile">Path of an xml file containing the layout</param>
    public void Initialize(ILogicalComposite Logic, string layoutfile)
    {
      bool autoSize = Logic.AutoSize;
      Size size = Logic.Size;

      SuspendLayout();

      if (Logic.ShowBorder)
      {
        BorderStyle = BorderStyle.Fixed3D;
      }

      // remove padding if not used 
      if (!Logic.InternalSpacing)
        Padding = s_zero_padding;

      // remove external spacing (margin) if not used 
      if (!Logic.ExternalSpacing)
        Margin = s_zero_padding;

      // remove any existing controls and set default sizes
      ClearControls(false);    // don't dispose of the controls as we may be re-initializing
      calculatedSize = Size.Empty;
      MinimumSize = Size.Empty;
      DockStyle old_dock_style = DockStyle.None;

      if (Parent != null)
      {
        old_dock_style = Dock;
        Dock = DockStyle.None;
      }

      Size = Size.Empty;

      // Add and layout the controls
      AddControls(Logic, layoutfile);

      // adjust the size of the component, as it has now been reset
      int height = Size.Height;
      if (height < PreferredSize.Height)
        height = PreferredSize.Height;

      int width = Size.Width;
      if (width < PreferredSize.Width)
        width = PreferredSize.Width;

      calculatedSize = new Size(width, height);

      AutoSize = autoSize;

      // wait before layout so that parent control can calculate it's sizes
      if (size.IsEmpty || size == new Size(-1, -1))
      {
        Size = calculatedSize;
      }
      else
        Size = size;

      if (old_dock_style != DockStyle.None)
      {
        if (Parent != null)
        {
          if (old_dock_style == DockStyle.Fill)
          {
            ScrollableControl scrollCtrl = Parent as ScrollableControl;
            if (scrollCtrl != null)
            {
              if (scrollCtrl.AutoScroll)
              {
                scrollCtrl.AutoScrollMinSize = calculatedSize;
              }
            }
          }
        }

        Dock = old_dock_style;
      }

      ResumeLayout(false);

      SetDefaultFocus(Logic);
    }

    void SetDefaultFocus(ILogicalComposite Logic)
    {
      if (Logic.DefaultFocus != null)
      {
        Control defaultFocus = Logic.DefaultFocus as Control;

        if (defaultFocus == null)
        {
          ILogicalControl logCtrl = Logic.DefaultFocus as ILogicalControl;

          if (logCtrl != null)
          {
            // The result is used without a null check. A default-focus control that is not
            // registered here throws a NullReferenceException.
            PhysControl phyCtrl = GetControl(logCtrl.Name) as PhysControl;
            defaultFocus = phyCtrl.BaseCtrl;
          }
        }

        if (defaultFocus != null)
        {
          ActiveControl = defaultFocus;
        }
      }
    }

    /// <summary>
    /// Returns the size of a rectangular area into which a control can be fitted.
    /// </summary>
    /// <param name="proposedSize">
    /// The custom-sized area for a control.
    /// </param>
    /// <returns>
    /// An ordered pair of type <see cref="System.Drawing.Size"></see> representing the width and height of a rectangle.
    /// </returns>
    public override Size GetPreferredSize(Size proposedSize)
    {
      // calculatedSize is empty until Initialize has measured the content. Until then the base
      // measurement is used.
      if (calculatedSize == Size.Empty)
        return base.GetPreferredSize(proposedSize);
      else
        return calculatedSize;
    }
    /// <summary>
    /// Returns child control with the given name
    /// </summary>
    object GetControl(string controlName)
    {
      // Physical wrappers take precedence over native controls that have the same name.
      if (m_child_controls.ContainsKey(controlName))
        return m_child_controls[controlName];

      if (Controls.ContainsKey(controlName))
        return Controls[controlName];

      return null;
    }

    /// <summary>
    /// Passes on physical control events.
    /// </summary>
    void OnPhysicalControlEvent(string sender, EventArgs e)
    {
      if (PhysicalControlEvent != null)
        PhysicalControlEvent(sender, e);
    }

    /// <summary>
    /// Occurs when there's a Physical Control event.
    /// </summary>
    public event PhysicalEventHandler PhysicalControlEvent;

    /// <summary>
    /// This method passes on logic events to its children.
    /// </summary>
    /// <param name="sender">name of the control that signaled the event</param>
    /// <param name="e">parameters for the event</param>
    public void LogicEventHandler(string sender, EventArgs e)
    {
      object child = GetControl(sender);

      if (child != null)
      {
        IPhysicalControl ctrl = child as IPhysicalControl;

        if (ctrl != null)
        {
          LogicalControlArgs args = e as LogicalControlArgs;
          // Tooltip events are handled here; every other event is forwarded to the child control.
          if (args != null && args.Type == LogicalControlArgs.EventType.ToolTip)
          {
            // SetTooltip ignores controls that are not registered in m_child_controls.
            SetTooltip(ctrl, (string)args.Value);
          }
          else
            ctrl.EventReceiver(null, e);
        }
      }
    }

    /// <summary>
    /// This method gets the layout of the Logic layout from the Logic, gets the appropriate 
    /// controls from the factory and inserts the controls into the collection of controls, 
    /// setting the dock property of each added control to the top of the Controls collection.
    /// </summary>
    /// <param name="Logic">The logic layout.</param>
    void AddControls(ILogicalComposite Logic)
    {
      // listen to all events from the logic control (once, however often the component is laid out)
      Logic.ChildLogicChanged -= LogicEventHandler;
      Logic.ChildLogicChanged += LogicEventHandler;

      // I am creating a panel here to get all the support I want.
      FlowLayoutPanel panel = new FlowLayoutPanel();
      if (!Logic.InternalSpacing)
        panel.Padding = s_zero_padding;
      panel.AutoScroll = true;
      panel.FlowDirection = FlowDirection.TopDown;
      panel.WrapContents = false;
      panel.Size = panel.PreferredSize;
      panel.AutoSize = true;
      panel.AutoSizeMode = AutoSizeMode.GrowAndShrink;

      for (int i = 0; i < Logic.ControlCount; i++)
      {
        object ctrl = Logic[i];

        ILogicalControl Control = ctrl as ILogicalControl;

        if (Control != null)
        {
          // a control may be another a sub component of this component

          ILogicalComposite theComponent = Control as ILogicalComposite;
          IPhysicalControl controller;

          if (theComponent != null)
          {
            // ok we got a component..
            // we initialize it to make sure all its components are there.
            theComponent.InitializeComposite();
          }
          else
          {
            // it must be a logical control but not a component! Let's create a controller for it
            controller = null;

            // so let's create a controller for it.
            NWControlFactory.GetControlFactory().CreateControl(ref Control, out controller);
          }

          PhysControl addedControl = Control.PhysicalControl as PhysControl;

          if (addedControl != null)
          {
            // keep track of the child the controls
            m_child_controls[addedControl.Name] = addedControl;

            // listen to all events from the component control (once: a child component is kept across layouts)
            addedControl.BaseControlEvent -= OnPhysicalControlEvent;
            addedControl.BaseControlEvent += OnPhysicalControlEvent;

            // wait, let me get the base control that's the Control in winForm parlance.
            Control thecontrol = addedControl.BaseCtrl;

            // set the initial spacing if requied
            if (!Logic.InternalSpacing)
              thecontrol.Margin = s_zero_padding;

            // this will make sure that the control gets its minimum size if it supports autosize
            if (thecontrol.AutoSize)
            {
              // An autosized child gets its preferred size as its minimum, so it cannot shrink
              // below its content.
              thecontrol.MinimumSize = thecontrol.PreferredSize;
            }

            // and since this is a default case, dock it to the panel.
            thecontrol.Dock = DockStyle.Top;

            panel.Controls.Add(thecontrol);
          }
        }
        else
        {
          // It may be a static Control as in it's a native Winforms control.
          Control staticControl = ctrl as Control;
          if (staticControl != null)
          {
            // set the initial spacing if requied
            staticControl.Margin = s_zero_padding;

            panel.Controls.Add(staticControl);
          }

        }
      }

      InsertDummyControl(panel);

      panel.Size = panel.PreferredSize;
      // now add our panel to the control
      this.Controls.Add(panel);
      // Size is taken from the preferred size before the panel is filled to the component.
      Size = PreferredSize;
      panel.Dock = DockStyle.Fill; // this will fill and instead fill the containing class
    }

    /// <summary>
    /// Inserts an empty control at the end of a flow layout panel.
    /// </summary>
    void InsertDummyControl(FlowLayoutPanel f)
    {
      // The dummy has zero extent along the flow direction, so it adds nothing to the length. Its
      // cross size is updated on every layout so it spans the panel. This keeps the panel's width
      // or height at full size even without wrapping.
      Control ctrl = new Control();

      if (f.FlowDirection == FlowDirection.BottomUp ||
          f.FlowDirection == FlowDirection.TopDown)
      {
        ctrl.Height = 0;
      }
      else
      {
        ctrl.Width = 0;
      }
      ctrl.Dock = DockStyle.None;
      ctrl.Margin = s_zero_padding;
      ctrl.Padding = s_zero_padding;
      f.Controls.Add(ctrl);
      // The dummy must be the last child, because UpdateFlowLayout resizes whichever control is
      // last.
      f.Controls.SetChildIndex(ctrl, f.Controls.Count - 1);

      // This subscribes on every call, so each InsertDummyControl adds one more handler to the
      // panel.
      f.Layout += UpdateFlowLayout;
    }

    void UpdateFlowLayout(object sender, LayoutEventArgs e)
    {
      FlowLayoutPanel flPanel = sender as FlowLayoutPanel;
      if (flPanel == null)
        return;

      Control ctrl = flPanel.Controls[flPanel.Controls.Count - 1];
      if (flPanel.FlowDirection == FlowDirection.TopDown ||
          flPanel.FlowDirection == FlowDirection.BottomUp)
      {
        // For a top-down flow the last control is widened to the panel's display width minus its
        // margins.
        ctrl.Width = flPanel.DisplayRectangle.Width - ctrl.Margin.Horizontal;
      }
      else
      {
        ctrl.Height = flPanel.DisplayRectangle.Height - ctrl.Margin.Vertical;
      }
    }

    /// <summary>
    /// This method gets the layout of the Logic layout from the Logic, gets the appropriate 
    /// controls from the Logic. If is then gets the appropriate control from the factory and 
    /// inserts the controls into the collection of controls, setting the appropriate properties 
    /// to arrange the controls in the same layout as the logic layout does.
    /// </summary>
    /// <param name="Logic">The logic layout.</param>
    /// <param name="layout">A specific arrangement of the members of the logic layout</param>
    void AddControls(ILogicalComposite Logic, IControlLayout layout)
    {
      // If the control layout was empty, do the default layout
      if (layout.ControlCount() <= 0)
      {
        AddControls(Logic);
        return;
      }

      XmlDocument xmlLayoutDoc = NWControlLayoutWriter.CreateLayoutDoc(layout);
      AddControls(Logic, xmlLayoutDoc);
    }

    /// <summary>
    /// This method gets the layout of the Logic layout from the Logic, gets the appropriate 
    /// controls from the Logic. If is then gets the appropriate control from the factory and 
    /// inserts the controls into the collection of controls, setting the appropriate properties 
    /// to arrange the controls in the same layout as the logic layout does.
    /// </summary>
    /// <param name="Logic">The logic layout.</param>
    /// <param name="layoutFile">An xml file containing the layout for this component.</param>
    void AddControls(ILogicalComposite Logic, string layoutFile)
    {
      XmlDocument xmlLayoutDoc = null;

      // Load the layout file (if it exists) and do custom initialization
      if (!string.IsNullOrEmpty(layoutFile) && File.Exists(layoutFile))
      {
        xmlLayoutDoc = new XmlDocument();
        xmlLayoutDoc.Load(layoutFile);
      }

      AddControls(Logic, xmlLayoutDoc);
    }

    /// <summary>
    /// This method gets the layout of the Logic layout from the Logic, gets the appropriate 
    /// controls from the Logic. If is then gets the appropriate control from the factory and 
    /// inserts the controls into the collection of controls, setting the appropriate properties 
    /// to arrange the controls in the same layout as the logic layout does.
    /// </summary>
    /// <param name="Logic">The logic layout.</param>
    /// <param name="xmlLayoutDoc">An xml document containing the layout of the components and controls</param>
    void AddControls(ILogicalComposite Logic, XmlDocument xmlLayoutDoc)
    {
      // If the layout was empty, do the default layout
      if (xmlLayoutDoc == null)
      {
        AddControls(Logic);
        return;
      }

      // listen to all events from the logic control (once, however often the component is laid out)
      Logic.ChildLogicChanged -= LogicEventHandler;
      Logic.ChildLogicChanged += LogicEventHandler;

      // Get the root node of the XML Document (should be a component list)
      XmlElement rootNode = xmlLayoutDoc.DocumentElement;
      // Only a root named ComponentListNode is read. The first child whose NameID matches
      // Logic.Name is used. If no child matches, no controls are added, and there is no fallback
      // to the default layout.
      if (rootNode != null && rootNode.LocalName.Equals(NWControlLayoutWriter.ComponentListNode, StringComparison.OrdinalIgnoreCase))
      {
        XmlNode compNode = null;
        // Find the node of this component and lay out its controls.
        for (int i = 0; i < rootNode.ChildNodes.Count; i++)
        {
          compNode = rootNode.ChildNodes[i];

          // A child node without a NameID attribute makes this throw a NullReferenceException.
          if (compNode.Attributes[NWControlLayoutWriter.NameIDAttribute].Value.Equals(Logic.Name, StringComparison.OrdinalIgnoreCase))
          {
            if (compNode != null)
            {
              LoadControls(Logic, compNode, this);
              break;
            }
          }
        }
      }
    }

    void LoadControls(ILogicalComposite logicalComposite, XmlNode controlNode, Control parent)
    {
      // Suspend layout to avoid Layout to be called for each control
      if (parent != this)
        parent.SuspendLayout();

      if (controlNode.HasChildNodes)
      {
        XmlNode currNode = null;
        for (int n = 0; n < controlNode.ChildNodes.Count; n++)
        {
          currNode = controlNode.ChildNodes[n];
          // A null child ends the whole load early, which also skips the ResumeLayout at the end.
          if (currNode == null)
            return;

          // Node names are matched case-insensitively against the enum member names. Any
          // unrecognised node is treated as a single named control.
          if (currNode.LocalName.Equals(ControlLayoutType.ControlRef.ToString(), StringComparison.OrdinalIgnoreCase))
          {
            AddComposite(logicalComposite, parent, currNode);
          }
          else if (currNode.LocalName.Equals(ControlLayoutType.Spacer.ToString(), StringComparison.OrdinalIgnoreCase))
          {
            Control winform = new Control();
            winform.AutoSize = true;
            AddWinformsControl(parent, winform, logicalComposite, currNode);
          }
          else if (currNode.LocalName.Equals(ControlLayoutType.Panel.ToString(), StringComparison.OrdinalIgnoreCase))
          {
            //Add a panel to the tab/parent
            Panel panel = new Panel();
            if (logicalComposite.InternalSpacing)
              panel.Padding = PhysControl.ContainerPadding;
            else
            {
              panel.Padding = s_zero_padding;
              panel.Margin = s_zero_padding;
            }
            panel.AutoSize = true;
            // The panel starts at the preferred size of its empty state. After its children are
            // added, a panel without a scroll area gets its preferred size as both its size and
            // its scroll area.
            panel.MinimumSize = panel.PreferredSize;
            panel.Size = panel.PreferredSize;
            panel.AutoScroll = true;
            AddWinformsControl(parent, panel, logicalComposite, currNode);

            if (panel.AutoScrollMinSize.IsEmpty)
            {
              panel.Size = panel.PreferredSize;
              panel.AutoScrollMinSize = panel.PreferredSize;
            }

            UpdateParentSize(logicalComposite, parent, panel);

          }
          else if (currNode.LocalName.Equals(ControlLayoutType.GridPanel.ToString(), StringComparison.OrdinalIgnoreCase))
          {
            TableLayoutPanel gridLayout = new TableLayoutPanel();
            if (!logicalComposite.InternalSpacing)
            {
              gridLayout.Padding = s_zero_padding;
              gridLayout.Margin = s_zero_padding;
            }
            gridLayout.Size = gridLayout.PreferredSize;
            gridLayout.AutoSize = true;

            AddWinformsControl(parent, gridLayout, logicalComposite, currNode);

            // Autosized composites keep the grid at its preferred size as a minimum; otherwise the
            // grid is given that size outright. The row and column percentages are then derived
            // from the measured sizes.
            if (logicalComposite.AutoSize)
            {
              gridLayout.MinimumSize = gridLayout.PreferredSize;
            }
            else
            {
              gridLayout.Size = gridLayout.PreferredSize;
            }

            UpdateGridLayout(gridLayout);

          }
          else if (currNode.LocalName.Equals(ControlLayoutType.FlowPanel.ToString(), StringComparison.OrdinalIgnoreCase))
          {
            AddFlowPanel(logicalComposite, parent, currNode);
          }
          else if (currNode.LocalName.Equals(ControlLayoutType.SplitterPanel.ToString(), StringComparison.OrdinalIgnoreCase))
          {
            AddSplitterPanel(logicalComposite, parent, currNode);
          }
          else
          {
            AddSingleControl(logicalComposite, parent, currNode);
          }
        }
      }

      if (parent != this)
        parent.ResumeLayout(false);
    }

    void AddWinformsControl(Control parent, Control ctrl, ILogicalComposite logicalComposite, XmlNode controlNode)
    {
      // Insert the winforms into the collection of controls
      parent.Controls.Add(ctrl);

      // Focus changes on children are forwarded to this component's own focus handlers, once for
      // a control that is kept across layouts.
      ctrl.LostFocus -= OnLostFocus;
      ctrl.LostFocus += OnLostFocus;
      ctrl.GotFocus -= OnGotFocus;
      ctrl.GotFocus += OnGotFocus;

      // Child nodes named ControlsNode recurse into nested content. Every other child node is
      // treated as layout or cell properties for this control.
      if (controlNode.HasChildNodes)
      {
        XmlNode currNode = null;
        for (int n = 0; n < controlNode.ChildNodes.Count; n++)
        {
          currNode = controlNode.ChildNodes[n];

          // Check if we have a new control grid
          if (currNode.LocalName.Equals(NWControlLayoutWriter.ControlsNode, StringComparison.OrdinalIgnoreCase))
          {
            LoadControls(logicalComposite, currNode, ctrl);
            continue;
          }
          else
            SetLayoutBehaviour(parent, ctrl, currNode);
        }
      }
    }

    void AddSingleControl(ILogicalComposite logicalComposite, Control parent, XmlNode controlNode)
    {
      // Get the type from the name attribute
      string controlName = controlNode.Attributes[NWControlLayoutWriter.NameIDAttribute].Value;

      if (string.IsNullOrEmpty(controlName))
      {
        string nodename = controlNode.LocalName;
        throw new Exception("No control name associated with control type " + nodename);
      }

      object child = logicalComposite.GetControl(controlName);
      if (child == null)
        throw new Exception("Looks you have added the control as a child of one component but\r\n                                  added it to the layout of another component. Please check the parent \r\n                                  of the following control: Control name " + controlName);

      Control ctrl = null;
      string tooltip = string.Empty;

      // Native WinForms controls are renamed to their layout name, so GetControl can find them
      // through Controls.ContainsKey.
      if (child is Control)
      {
        // Whenever we have a winforms control...
        ctrl = child as Control;

        // Name the control after its layout name. This makes some of the code easier later on.
        ctrl.Name = controlName;
      }
      else
      {
        // the logical control the XML tag, but the child control might not be a member
        ILogicalControl ILogicalCtrl = child as ILogicalControl;

        if (ILogicalCtrl == null)
          return;

        IPhysicalControl controller = null;

        // create the appropriate controller
        NWControlFactory.GetControlFactory().CreateControl(ref ILogicalCtrl, out controller);

        if (ILogicalCtrl.PhysicalControl == null)
          throw new Exception("Cannot create physical control for logical control " + controlName);

        PhysControl pctrl = ILogicalCtrl.PhysicalControl as PhysControl;

        if (pctrl != null)
        {
          // keep track of the child the controls
          m_child_controls[pctrl.Name] = pctrl;

          // listen to all events from the component control
          pctrl.BaseControlEvent += OnPhysicalControlEvent;

          ctrl = pctrl.BaseCtrl;

          // if no additional margins required, then don't use them.
          if (!ILogicalCtrl.ExternalSpacing)
            ctrl.Margin = s_zero_padding;

          tooltip = ILogicalCtrl.ToolTip;
        }
      }

      if (ctrl != null)
      {
        // if no additional margins required, then don't use them.
        if (!logicalComposite.InternalSpacing)
          ctrl.Margin = s_zero_padding;

        // Add a winformsControlctrl to the Userinterface;
        AddWinformsControl(parent, ctrl, logicalComposite, controlNode);


        if (!string.IsNullOrEmpty(tooltip))
        {
          // Add tooltips to controls
          SuperTipSettings tooltip_ctrl_text = new SuperTipSettings();
          tooltip_ctrl_text.Text = tooltip;
          m_tooltip_manager.SetSuperTip(ctrl, tooltip_ctrl_text);
        }

        // An autoscrolling control has AutoSize turned off, so its scroll area is used instead of
        // growing. Any other autosized control gets its preferred size as its minimum.
        ScrollableControl scroller = ctrl as ScrollableControl;
        if (scroller == null || !scroller.AutoScroll)
        {
          if (ctrl.AutoSize)
            ctrl.MinimumSize = ctrl.PreferredSize;
        }

        else
          ctrl.AutoSize = false;  // to make scrolling with autosized controls work.

        UpdateParentSize(logicalComposite, parent, ctrl);
      }
    }

    void AddComposite(ILogicalComposite logicalComposite, Control parent, XmlNode componentNode)
    {
      ILogicalComposite logicalChild = null;

      string childName = componentNode.Attributes["NameID"].Value;

      if (string.IsNullOrEmpty(childName))
        throw new Exception("No name associated with layout item");

      logicalChild = logicalComposite.GetControl(childName) as ILogicalComposite;

      if (logicalChild == null)
        throw new Exception("The composite " + logicalComposite.Name + " does not contain a child control called " + childName + " but it has been added to the Layout of the composite");

      // just in case we have layout info that differs from the child-component name,
      // get the info from the layout.
      string componentRef = componentNode.Attributes["ComponentRef"]?.Value;

      // The attribute is optional; without it the child's type name stands in. componentRef is
      // not read after this point.
      if (componentRef == null)
        componentRef = logicalChild.GetType().Name;

      // we need to remove any existing containers as we will be swapping them with nested controls/components
      if (logicalChild.PhysicalControl != null)
      {
        PhysContainer container = logicalChild.PhysicalControl as PhysContainer;
        if (container.BaseCtrl.Parent != null)
          container.BaseCtrl.Parent.Controls.Remove(container.BaseCtrl);
      }

      // initialize composite in case it hasn't been created yet
      if (logicalChild.InitializeComposite())
      {
        PhysContainer PhyControl = logicalChild.PhysicalControl as PhysContainer;
        // Child controls are keyed by name, so a duplicate name replaces the earlier entry. The
        // earlier control then stays subscribed and is no longer disposed by ClearControls.
        m_child_controls[PhyControl.Name] = PhyControl;

        // listen to all events from the component control (once: the child component is kept across layouts)
        PhyControl.BaseControlEvent -= OnPhysicalControlEvent;
        PhyControl.BaseControlEvent += OnPhysicalControlEvent;

        // Get the winforms component from the component.
        AddWinformsControl(parent, PhyControl.BaseCtrl, logicalChild, componentNode);

        UpdateParentSize(logicalComposite, parent, PhyControl.BaseCtrl);
      }
    }

    void UpdateParentSize(ILogicalComposite logicalComposite, Control parent, Control child)
    {
      // Don't bother updating size of Parent if it is splitter panel
      if (parent != this &&
        !parent.GetType().Equals(typeof(Panel)) &&
        !parent.GetType().Equals(typeof(SplitterPanel)))
        return;

      /*
       Update the parent size based on child properties
       calculatedSize is used in GetPreferredSize()
       If autosize is set for control, We will update
       the minimum size of the control based on the
       maximum size of its children.
      */



      // references to the size
      int w = 0;
      int h = 0;


      // calculate the compregenated width and height
      if (parent.Controls.Count > 1)
      {
        w = parent.Width;
        h = parent.Height;
      }

      //figure out the minimum size
      int minWidth = 0;
      int minHeight = 0;
      ScrollableControl scrollParent = parent as ScrollableControl;

      // For a scrolling parent the accumulated minimum is its AutoScrollMinSize; otherwise it is
      // its MinimumSize.
      if (scrollParent != null && scrollParent.AutoScroll)
      {
        minWidth = scrollParent.AutoScrollMinSize.Width;
        minHeight = scrollParent.AutoScrollMinSize.Height;
      }
      else
      {
        minWidth = parent.MinimumSize.Width;
        minHeight = parent.MinimumSize.Height;
      }

      // hold the childs width and height
      int childWidth = 0;
      int childHeight = 0;
      int childMinWidth = 0;
      int childMinHeight = 0;

      // hold the width and height of its child
      ScrollableControl scroller = child as ScrollableControl;
      // A scrolling child with a scroll area reports that area as its minimum. An autosized child
      // reports its preferred size for both values. Any other child reports its current size and
      // its MinimumSize.
      if (scroller != null && scroller.AutoScroll && !scroller.AutoScrollMinSize.IsEmpty)
      {
        childWidth = child.Width;
        childHeight = child.Height;
        childMinWidth = scroller.AutoScrollMinSize.Width;
        childMinHeight = scroller.AutoScrollMinSize.Height;
      }
      else if (child.AutoSize)
      {
        childWidth = child.PreferredSize.Width;
        childHeight = child.PreferredSize.Height;
        childMinWidth = child.PreferredSize.Width;
        childMinHeight = child.PreferredSize.Height;
      }
      else
      {
        childWidth = child.Width;
        childHeight = child.Height;
        childMinWidth = child.MinimumSize.Width;
        childMinHeight = child.MinimumSize.Height;
      }


      // Top and Bottom children stack vertically, so heights add and the width is the maximum.
      // Left and Right children add widths instead. Fill adds both. Undocked children take the
      // maximum in both directions.
      switch (child.Dock)
      {
        // update parent size based on what's on top and at the bottom
        case DockStyle.Top:
        case DockStyle.Bottom:
          h += childHeight;
          minHeight += childMinHeight;
          // for width select the width of the widest child element.
          w = Math.Max(w, childWidth);
          minWidth = Math.Max(minWidth, childMinWidth);
          break;
        // update width of the parent size based on what's to the left and right
        case DockStyle.Left:
        case DockStyle.Right:
          w += childWidth;
          minWidth += childMinWidth;
          // for heigt select the height of the highest child
          h = Math.Max(h, childHeight);
          minHeight = Math.Max(minHeight, childMinHeight);
          break;
        // This is will be the only element if it is there, so set its width to the 
        // widest child element and height to sum of all the heights of child elements
        case DockStyle.Fill:
          h += childHeight;
          minHeight += childMinHeight;
          w += childWidth;
          minWidth += childMinWidth;
          break;
        // all other options choose the child that occupies the most amount of 
        // room.
        default:
          w = Math.Max(w, childWidth);
          h = Math.Max(h, childHeight);
          minWidth = Math.Max(minWidth, childMinWidth);
          minHeight = Math.Max(minHeight, childMinHeight);
          break;
      }

      // update the parent size
      parent.Size = new Size(w, h);

      if (scrollParent != null && scrollParent.AutoScroll)
      {
        // update the auto scroll area
        scrollParent.AutoScrollMinSize = new Size(minWidth, minHeight);
      }
      else if (child.AutoSize == false)
        return;
      else
      {
        // SplitterPanels never get a MinimumSize here; the splitter sizes its panes itself.
        if (!parent.GetType().Equals(typeof(SplitterPanel)) && logicalComposite.AutoSize)
          parent.MinimumSize = new Size(minWidth, minHeight);
      }
    }

    void AddFlowPanel(ILogicalComposite logicalComposite, Control parent, XmlNode flowPanelNode)
    {
      // create the flow layout panel
      FlowLayoutPanel panel = new FlowLayoutPanel();
      if (!logicalComposite.InternalSpacing)
      {
        panel.Padding = s_zero_padding;
        panel.Margin = s_zero_padding;
      }
      panel.AutoSize = true;
      panel.MinimumSize = panel.PreferredSize;
      panel.Size = panel.PreferredSize;

      // The panel is attached to its parent before its children are loaded.
      parent.Controls.Add(panel);

      if (flowPanelNode.HasChildNodes)
      {
        XmlNode currNode = null;
        for (int n = 0; n < flowPanelNode.ChildNodes.Count; n++)
        {
          currNode = flowPanelNode.ChildNodes[n];
          if (currNode.LocalName.Equals(NWControlLayoutWriter.FlowNode, StringComparison.OrdinalIgnoreCase))
          {
            // Enum.Parse and Boolean.Parse throw on invalid text, so a malformed layout aborts
            // initialization.
            FlowDirection val = (FlowDirection)Enum.Parse(typeof(FlowDirection), currNode.InnerText);
            panel.FlowDirection = val;
          }
          else if (currNode.LocalName.Equals(NWControlLayoutWriter.WrapNode, StringComparison.OrdinalIgnoreCase))
          {
            bool val = Boolean.Parse(currNode.InnerText);
            panel.WrapContents = val;
          }
          else if (currNode.LocalName.Equals(NWControlLayoutWriter.ControlsNode, StringComparison.OrdinalIgnoreCase))
          {
            LoadControls(logicalComposite, currNode, panel);

            // A non-wrapping flow gets a trailing dummy control. UpdateFlowLayout stretches it
            // across the panel.
            if (!panel.WrapContents)
            {
              InsertDummyControl(panel);
            }

            if (panel.WrapContents)
            {
              // If we are using wrapped contents, we cannot have autoscroll turned on easily. 
              if (panel.FlowDirection == FlowDirection.BottomUp ||
                panel.FlowDirection == FlowDirection.TopDown)
              {
                panel.MinimumSize = new Size(panel.PreferredSize.Width, 20);
              }
              else
              {
                panel.MinimumSize = new Size(20, panel.PreferredSize.Height);
              }
            }
            else
            {
              panel.MinimumSize = panel.PreferredSize;
            }
          }
          else
            SetLayoutBehaviour(parent, panel, currNode);
        }
      }
    }

    void AddSplitterPanel(ILogicalComposite logicalComposite, Control parent, XmlNode splitterNode)
    {
      NWSplitContainer splitter = new NWSplitContainer();

      // create a unique name using a string count
      string name = string.Empty;
      // The Guid constructor throws for any name that is not a GUID. A GUID-named composite is
      // therefore named after its type, and any other composite after its own name. The counter
      // keeps the splitter names unique within this component.
      try
      {
        new Guid(logicalComposite.Name);
        name = logicalComposite.GetType().ToString() + "_Splitter_" + m_num_splitters++.ToString(CultureInfo.InvariantCulture);
      }
      catch
      {
        name = logicalComposite.Name + "_Splitter_" + m_num_splitters++.ToString(CultureInfo.InvariantCulture);
      }
      splitter.Name = name;
      splitter.AutoSize = true;
      if (logicalComposite.InternalSpacing)
        splitter.Padding = PhysControl.ContainerPadding;
      else
      {
        splitter.Padding = s_zero_padding;
        splitter.Margin = s_zero_padding;
      }
      // The splitter is added to the parent before its panes are filled, so the panes have a
      // parent when they are measured.
      parent.Controls.Add(splitter);

      // Suspend the layout of the splitter to avoid flicker and improve performance.
      splitter.SuspendLayout();

      if (splitterNode.HasChildNodes)
      {
        XmlNode node = null;
        for (int i = 0; i < splitterNode.ChildNodes.Count; i++)
        {
          node = splitterNode.ChildNodes[i];
          if (node.LocalName.Equals(NWControlLayoutWriter.SplitNode, StringComparison.OrdinalIgnoreCase))
          {
            Orientation o = (Orientation)Enum.Parse(typeof(Orientation), node.InnerText);
            splitter.Orientation = o;
          }
          else if (node.LocalName.Equals(NWControlLayoutWriter.FixedPaneNode, StringComparison.OrdinalIgnoreCase))
          {
            if (node.InnerText.Equals(SplitPane.Pane1.ToString(), StringComparison.OrdinalIgnoreCase))
              splitter.FixedPanel = FixedPanel.Panel1;
            else
              splitter.FixedPanel = FixedPanel.Panel2;
          }
          else if (node.LocalName.Equals(NWControlLayoutWriter.FixedSplitterNode, StringComparison.OrdinalIgnoreCase))
          {
            splitter.IsSplitterFixed = Boolean.Parse(node.InnerText);
          }
          else if (node.LocalName.Equals(NWControlLayoutWriter.Pane1Node, StringComparison.OrdinalIgnoreCase))
          {
            // The pane is shrunk to zero before loading, so its ClientSize afterwards does not
            // inflate the measured content size.
            splitter.Panel1.Size = new Size(0, 0);
            LoadControls(logicalComposite, node, splitter.Panel1);
          }
          else if (node.LocalName.Equals(NWControlLayoutWriter.Pane2Node, StringComparison.OrdinalIgnoreCase))
          {
            splitter.Panel2.Size = new Size(0, 0);
            LoadControls(logicalComposite, node, splitter.Panel2);

            // Each pane is measured as the larger of its client and preferred sizes. This only
            // happens once Pane2 is read, so the layout must list Pane1 before Pane2 for the
            // sizing to see both panes.
            Size sizeP1 = new Size(
              Math.Max(splitter.Panel1.ClientSize.Width, splitter.Panel1.PreferredSize.Width),
              Math.Max(splitter.Panel1.ClientSize.Height, splitter.Panel1.PreferredSize.Height));

             Size sizeP2 = new Size(
              Math.Max(splitter.Panel2.ClientSize.Width, splitter.Panel2.PreferredSize.Width),
              Math.Max(splitter.Panel2.ClientSize.Height, splitter.Panel2.PreferredSize.Height));

            if (splitter.Orientation.Equals(Orientation.Horizontal))
            {
              // A horizontal split stacks the panes, so the heights are added together with the
              // splitter bar and the padding. For example, panes of 100 and 80 with a 4-pixel bar
              // and 6 of padding give 190. The width is the wider pane.
              splitter.Height = Math.Max(sizeP1.Height, splitter.Panel1MinSize) + Math.Max(sizeP2.Height, splitter.Panel2MinSize) + splitter.SplitterWidth + splitter.Padding.Vertical;
              if (sizeP1.Width > sizeP2.Width)
                splitter.Width = sizeP1.Width;
              else
                splitter.Width = sizeP2.Width;

              if (splitter.IsSplitterFixed)
              {
                // If the splitters are fixed, we want to ensure that the panels are exactly the size of the content
                splitter.Panel1MinSize = sizeP1.Height + splitter.Padding.Vertical;
                splitter.Panel2MinSize = sizeP2.Height + splitter.Padding.Vertical;
                splitter.SplitterDistance = splitter.Panel1MinSize;
              }
              else
              {
                // A movable splitter starts just past Panel1's content, and never below
                // Panel1MinSize.
                splitter.SplitterDistance = Math.Max(sizeP1.Height + splitter.Padding.Vertical, splitter.Panel1MinSize);
                splitter.BorderStyle = BorderStyle.Fixed3D; 
              }
            }
            else
            {
              // For a vertical split the panes sit side by side, so their widths are added
              // together with the bar and padding. The height is the taller pane.
              splitter.Width = Math.Max(sizeP1.Width, splitter.Panel1MinSize) + Math.Max(sizeP2.Width, splitter.Panel2MinSize) + splitter.SplitterWidth + splitter.Padding.Horizontal;
              if (sizeP1.Height > sizeP2.Height)
                splitter.Height = sizeP1.Height;
              else
                splitter.Height = sizeP2.Height;

              if (splitter.IsSplitterFixed)
              {
                // If the splitters are fixed, we want to ensure that the panels are exactly the size of the content
                splitter.Panel1MinSize = sizeP1.Width + splitter.Padding.Horizontal;
                splitter.Panel2MinSize = sizeP2.Width + splitter.Padding.Horizontal;
                splitter.SplitterDistance = splitter.Panel1MinSize;
              }
              else
              {
                splitter.SplitterDistance = Math.Max(sizeP1.Width + splitter.Padding.Horizontal, splitter.Panel1MinSize);
                splitter.BorderStyle = BorderStyle.Fixed3D; 
              }
            }
          }
          else
          {
            SetLayoutBehaviour(parent, splitter, node);
          }
        }
      }

      // Resume the layout for the splitterpanel (by default we update the size)
      splitter.ResumeLayout(true);
    }

    void SetLayoutBehaviour(Control parent, Control ctrl, XmlNode layoutProps)
    {
      Type t = ctrl.GetType();

      // Only autosized controls that expose an AutoSizeMode property are switched to
      // GrowAndShrink. The property is set through reflection because Control itself has no such
      // property.
      if(ctrl.AutoSize)
      {
        PropertyInfo autosizeMode = t.GetProperty("AutoSizeMode");

        if(autosizeMode != null)
        {
          autosizeMode.SetValue(ctrl, AutoSizeMode.GrowAndShrink, null);
        }
      }

      if (layoutProps.LocalName.Equals(NWControlLayoutWriter.LayoutPropertiesNode, StringComparison.OrdinalIgnoreCase))
      {
        SetControlLayout(ctrl, layoutProps);
      }
      else if (layoutProps.LocalName.Equals(NWControlLayoutWriter.CellPropertiesNode, StringComparison.OrdinalIgnoreCase)
        && parent.GetType() == typeof(TableLayoutPanel))
      {
        SetCellLayout((TableLayoutPanel)parent, ctrl, layoutProps);
      }
    }

    void SetControlLayout(Control ctrl, XmlNode layoutProps)
    {
      // These reset the control to the WinForms default before the layout properties are applied,
      // so a repeated layout does not keep old values.
      ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left;
      ctrl.Dock = DockStyle.None;

      HorizontalAlignment horizAlignment = HorizontalAlignment.Left;
      VerticalAlignment vertAlignment = VerticalAlignment.Top;
      NWDirection expands = NWDirection.None;

      for (int i = 0; i < layoutProps.ChildNodes.Count; i++)
      {
        XmlNode propNode = layoutProps.ChildNodes[i];

        if (propNode.LocalName.Equals(NWControlLayoutWriter.DockNode, StringComparison.OrdinalIgnoreCase))
        {
          DockStyle dockStyle = (DockStyle)Enum.Parse(typeof(DockStyle), propNode.InnerText);
          ctrl.Dock = dockStyle;
        }
        else if (propNode.LocalName.Equals(NWControlLayoutWriter.AlignHNode, StringComparison.OrdinalIgnoreCase))
        {
          // The writer writes the logical AlignH, whose None and Fill have no WinForms alignment: those
          // keep the default, and the cell's Fill (expansion) stretches the control.
          Enum.TryParse(propNode.InnerText, out horizAlignment);
        }
        else if (propNode.LocalName.Equals(NWControlLayoutWriter.AlignVNode, StringComparison.OrdinalIgnoreCase))
        {
          // As above: AlignV's None, Fill and Baseline keep the default.
          Enum.TryParse(propNode.InnerText, out vertAlignment);
        }
        else if (propNode.LocalName.Equals(NWControlLayoutWriter.ResizeNode, StringComparison.OrdinalIgnoreCase))
        {
          expands = (NWDirection)Enum.Parse(typeof(NWDirection), propNode.InnerText);
        }
      }

      // if ctrl.Dock == DockStyle.Fill then the rest of the properties are irrelevant
      if (ctrl.Dock == DockStyle.None)
      {
        // The anchor is rebuilt from None so that only the sides chosen by the alignment and
        // resize settings remain.
        ctrl.Anchor = AnchorStyles.None;

        int x = ctrl.Location.X;
        int y = ctrl.Location.Y;

        switch (horizAlignment)
        {
          case HorizontalAlignment.Left:
            ctrl.Anchor |= AnchorStyles.Left;
            break;
          case HorizontalAlignment.Right:
            // Right alignment places the control against the parent's right edge, minus its right
            // margin, in the parent's own coordinates.
            x = ctrl.Parent.Width - ctrl.Margin.Right - ctrl.Width;
            // Must set the anchor here or easy abstraction not possible
            ctrl.Anchor |= AnchorStyles.Right;
            break;
          case HorizontalAlignment.Center:
            // The centre is half the parent's width, less half the control's width including
            // margins. For example, a parent 200 wide, holding a 50-wide control with 5-pixel
            // margins gives x = 100 - 30 = 70.
            x = ctrl.Parent.Width / 2 - (ctrl.Width + ctrl.Margin.Left + ctrl.Margin.Right) / 2;
            break;
        }
        switch (vertAlignment)
        {
          case VerticalAlignment.Top:
            ctrl.Anchor |= AnchorStyles.Top;
            break;
          case VerticalAlignment.Bottom:
            y = ctrl.Parent.Height - ctrl.Margin.Bottom - ctrl.Height;
            // Must set the anchor here or easy abstraction not possible
            ctrl.Anchor |= AnchorStyles.Bottom;
            break;
          case VerticalAlignment.Center:
            y = ctrl.Parent.Height / 2 - (ctrl.Height + ctrl.Margin.Top + ctrl.Margin.Bottom) / 2;
            break;
        }

        ctrl.Location = new Point(x, y);

        // Resize adds the opposite anchors, so the control stretches along with its parent. Both
        // replaces the whole anchor.
        switch (expands)
        {
          case NWDirection.None:
            break;
          case NWDirection.Both:
            ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            break;
          case NWDirection.Horizontal:
            ctrl.Anchor |= (AnchorStyles.Left | AnchorStyles.Right);
            break;
          case NWDirection.Vertical:
            ctrl.Anchor |= (AnchorStyles.Top | AnchorStyles.Bottom);
            break;
        }
      }
    }

    void SetCellLayout(TableLayoutPanel parent, Control ctrl, XmlNode cellProps)
    {
      short colStart = 0;
      short rowStart = 0;
      short colSpan = 1;
      short rowSpan = 1;

      HorizontalAlignment horizAlignment = HorizontalAlignment.Left;
      VerticalAlignment vertAlignment = VerticalAlignment.Top;
      NWDirection expands = NWDirection.None;

      ctrl.Dock = DockStyle.None;
      ctrl.Anchor = AnchorStyles.None;

      for (int i = 0; i < cellProps.ChildNodes.Count; i++)
      {
        XmlNode propNode = cellProps.ChildNodes[i];

        if (propNode.LocalName.Equals(NWControlLayoutWriter.StartXNode, StringComparison.OrdinalIgnoreCase))
        {
          colStart = Int16.Parse(propNode.InnerText, CultureInfo.InvariantCulture);
        }
        else if (propNode.LocalName.Equals(NWControlLayoutWriter.StartYNode, StringComparison.OrdinalIgnoreCase))
        {
          rowStart = Int16.Parse(propNode.InnerText, CultureInfo.InvariantCulture);
        }
        else if (propNode.LocalName.Equals(NWControlLayoutWriter.SpanXNode, StringComparison.OrdinalIgnoreCase))
        {
          colSpan = Int16.Parse(propNode.InnerText, CultureInfo.InvariantCulture);
        }
        else if (propNode.LocalName.Equals(NWControlLayoutWriter.SpanYNode, StringComparison.OrdinalIgnoreCase))
        {
          rowSpan = Int16.Parse(propNode.InnerText, CultureInfo.InvariantCulture);
        }
        else if (propNode.LocalName.Equals(NWControlLayoutWriter.AlignHNode, StringComparison.OrdinalIgnoreCase))
        {
          // The writer writes the logical AlignH, whose None and Fill have no WinForms alignment: those
          // keep the default, and the cell's Fill (expansion) stretches the control.
          Enum.TryParse(propNode.InnerText, out horizAlignment);
        }
        else if (propNode.LocalName.Equals(NWControlLayoutWriter.AlignVNode, StringComparison.OrdinalIgnoreCase))
        {
          // As above: AlignV's None, Fill and Baseline keep the default.
          Enum.TryParse(propNode.InnerText, out vertAlignment);
        }
        else if (propNode.LocalName.Equals(NWControlLayoutWriter.FillNode, StringComparison.OrdinalIgnoreCase))
        {
          expands = (NWDirection)Enum.Parse(typeof(NWDirection), propNode.InnerText);
        }
      }

      // The grid grows to fit the cell plus its span, e.g. start 2 with span 2 needs 4 columns.
      // Each added column is AutoSize, so the styles stay index-aligned with the columns.
      while (parent.ColumnCount < colStart + colSpan)
      {
        parent.ColumnCount += 1;
        parent.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
      }
      while (parent.RowCount < rowStart + rowSpan)
      {
        parent.RowCount += 1;
        parent.RowStyles.Add(new RowStyle(SizeType.AutoSize));
      }
      // The position and spans are applied only after the row and column counts cover them.
      parent.SetCellPosition(ctrl, new TableLayoutPanelCellPosition(colStart, rowStart));
      parent.SetColumnSpan(ctrl, colSpan);
      parent.SetRowSpan(ctrl, rowSpan);

      // In a cell, stretching is expressed through Dock: Fill for both directions, Top or Bottom
      // for horizontal, Left or Right for vertical. A centred alignment uses opposite anchors
      // instead. The result is recorded for UpdateGridLayout.
      switch (expands)
      {
        case NWDirection.Both:
          ctrl.Dock = DockStyle.Fill;
          StoreControlBehaviour(ctrl, NWDirection.Both);
          break;
        case NWDirection.Horizontal:
          if (vertAlignment == VerticalAlignment.Top)
            ctrl.Dock = DockStyle.Top;
          if (vertAlignment == VerticalAlignment.Bottom)
            ctrl.Dock = DockStyle.Bottom;
          if (vertAlignment == VerticalAlignment.Center)
            ctrl.Anchor = AnchorStyles.Left | AnchorStyles.Right;
          StoreControlBehaviour(ctrl, NWDirection.Horizontal);
          break;
        case NWDirection.Vertical:
          if (horizAlignment == HorizontalAlignment.Left)
            ctrl.Dock = DockStyle.Left;
          if (horizAlignment == HorizontalAlignment.Right)
            ctrl.Dock = DockStyle.Right;
          if (horizAlignment == HorizontalAlignment.Center)
            ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
          StoreControlBehaviour(ctrl, NWDirection.Vertical);
          break;
        case NWDirection.None:
          switch (horizAlignment)
          {
            case HorizontalAlignment.Left:
              if (vertAlignment == VerticalAlignment.Top)
                ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left;
              else if (vertAlignment == VerticalAlignment.Bottom)
                ctrl.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
              else
                ctrl.Anchor = AnchorStyles.Left;
              break;
            case HorizontalAlignment.Right:
              if (vertAlignment == VerticalAlignment.Top)
                ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Right;
              else if (vertAlignment == VerticalAlignment.Bottom)
                ctrl.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
              else
                ctrl.Anchor = AnchorStyles.Right;
              break;
            // When both alignments are Center the anchor stays None, which centres the control in
            // its cell.
            case HorizontalAlignment.Center:
              if (vertAlignment == VerticalAlignment.Top)
                ctrl.Anchor = AnchorStyles.Top;
              else if (vertAlignment == VerticalAlignment.Bottom)
                ctrl.Anchor = AnchorStyles.Bottom;
              break;
          }
          StoreControlBehaviour(ctrl, NWDirection.None);
          break;
      }
    }

    void StoreControlBehaviour(Control ctrl, NWDirection expands)
    {
      behaviour[ctrl] = expands;
    }

    void UpdateGridLayout(TableLayoutPanel gridLayout)
    {
      int[] rows = gridLayout.GetRowHeights();
      int rowSum = 0;
      // GetRowHeights reflects the last layout pass. When its length disagrees with RowCount the
      // styles would not line up, so the rows are left alone.
      if (rows.Length == gridLayout.RowCount)
      {
        rowSum = 0;
        for (int k = 0; k < gridLayout.RowCount; k++)
        {
          rowSum += rows[k];
        }
        for (int l = 0; l < gridLayout.RowCount; l++)
        {
          gridLayout.RowStyles[l].SizeType = SizeType.Percent;
          if (gridLayout.RowCount > 1)
          {
            // Each row gets its share of the summed measured heights as a percentage, e.g. rows
            // 20, 30 and 50 pixels become 20%, 30% and 50%. If every row measures zero, rowSum is
            // zero and the division yields NaN.
            gridLayout.RowStyles[l].Height = (float)(rows[l] * 100) / (float)rowSum;
          }
          else
          {
            gridLayout.RowStyles[l].Height = 100;
          }
        }
        // Rows stay Percent only when a control in them expands vertically. All other rows revert
        // to AutoSize at their measured height, so only the stretching rows absorb extra space.
        for (int l = 0; l < gridLayout.RowCount; l++)
        {
          Control ctrl = null;
          bool expandVert = false;
          for (int m = 0; m < gridLayout.ColumnCount && !expandVert; m++)
          {
            ctrl = gridLayout.GetControlFromPosition(m, l);
            // Only SetCellLayout records a behaviour, so a control placed without cell properties
            // has none and does not expand.
            if (ctrl != null && behaviour.TryGetValue(ctrl, out NWDirection expands) && (expands == NWDirection.Vertical || expands == NWDirection.Both))
            {
              expandVert = true;

              int span = gridLayout.GetRowSpan(ctrl);
              // A control that spans several rows counts only for its last spanned row, and only
              // while no earlier row it spans is already Percent. That way a spanning control
              // stretches just one of its rows.
              if (span > 1)
              {
                for (int i = gridLayout.GetRow(ctrl); i < l && expandVert != false; i++)
                {
                  if (gridLayout.RowStyles[i].SizeType == SizeType.Percent)
                  {
                    expandVert = false;
                  }
                }
                if (gridLayout.GetRow(ctrl) + span - 1 != l)
                {
                  expandVert = false;
                }
              }
            }
          }
          if (!expandVert)
          {
            gridLayout.RowStyles[l].SizeType = SizeType.AutoSize;
            gridLayout.RowStyles[l].Height = rows[l];
          }
        }
      }
      // Columns get the same treatment as rows. They are set to percentages of the measured
      // widths, then every column without a horizontally filling control reverts to AutoSize.
      int[] cols = gridLayout.GetColumnWidths();
      if (cols.Length == gridLayout.ColumnCount)
      {
        int colSum = 0;
        for (int k = 0; k < cols.Length; k++)
        {
          colSum += cols[k];
        }
        for (int k = 0; k < gridLayout.ColumnCount; k++)
        {
          gridLayout.ColumnStyles[k].SizeType = SizeType.Percent;
          if (gridLayout.ColumnCount > 1)
          {
            gridLayout.ColumnStyles[k].Width = (float)(cols[k] * 100) / (float)colSum;
          }
          else
          {
            gridLayout.ColumnStyles[k].Width = 100;
          }
        }

        for (int k = 0; k < gridLayout.ColumnCount; k++)
        {
          Control ctrl = null;
          bool fillHoriz = false;
          for (int j = 0; j < gridLayout.RowCount && !fillHoriz; j++)
          {
            ctrl = gridLayout.GetControlFromPosition(k, j);
            if (ctrl != null && behaviour.TryGetValue(ctrl, out NWDirection expands) && (expands == NWDirection.Horizontal || expands == NWDirection.Both))
            {
              fillHoriz = true;

              int span = gridLayout.GetColumnSpan(ctrl);
              if (span > 1)
              {
                for (int i = gridLayout.GetColumn(ctrl); i < k && fillHoriz != false; i++)
                {
                  if (gridLayout.ColumnStyles[i].SizeType == SizeType.Percent)
                  {
                    fillHoriz = false;
                  }
                }
                if (gridLayout.GetColumn(ctrl) + span - 1 != k)
                {
                  fillHoriz = false;
                }
              }
            }
          }
          if (!fillHoriz)
          {
            gridLayout.ColumnStyles[k].SizeType = SizeType.AutoSize;
            gridLayout.ColumnStyles[k].Width = cols[k];
          }
        }
      }
    }
  }

}
