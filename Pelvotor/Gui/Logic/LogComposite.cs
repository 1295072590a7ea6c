using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Layout;
using Autodesk.Pelvotor.Gui.Physical;

namespace Autodesk.Pelvotor.Gui.Logic
{
   /// <summary>
   /// A composite represents a series of sub windows/controls arranged in some 
   /// layout. The purpose of this class is to abstract away how composites are 
   /// receiving and distributing events. This allows these controls to provide 
   /// an easy means of creating modal dialogs, accepting events from the native 
   /// UI widgets and propagating outcomes to the application.
   /// </summary>
   public class LogComposite : LogControl, ILogicalComposite, IDisposable
   {
      public event ChildLogicChangeHandler ChildLogicChanged;
      public event EventHandler Loaded;
      public event EventHandler Idle;

      /// <summary>
      /// Disposes only the physical container; the child controls are not disposed here.
      /// </summary>
      public void Dispose()
      {
         PhysContainer pc = this.PhysicalControl as PhysContainer;
         if (pc != null)
            pc.Dispose();
      }

      public override string Name
      {
         // Keeps the layout's name in step with the composite's name, because the layout can be
         // created before Name is set.
         get
         {
            //may not be set, so catch it the last possible movement
            if (m_layout != null)
            {
               if (m_layout.Name != base.Name)
               {
                  m_layout.Name = base.Name;
               }
            }
            return base.Name;
         }
         set
         {
            base.Name = value;
            if (m_layout != null)
            {
               m_layout.Name = value;
            }
         }
      }

      /// <summary>
      /// A client may sub class this class and use the layout to control how
      /// they would like subclasses to be laid out.
      /// </summary>
      protected IControlLayout Layout
      {
         get
         {
            // Created lazily so subclasses can build the layout in their constructors.
            if (m_layout == null)
               m_layout = new NWControlLayout(this);

            return m_layout;
         }
      }

      #region Properties

      public string Title
      {
         get
         {
            // Falls back to the runtime type name when no title is set.
            if (string.IsNullOrEmpty(m_title))
               return GetType().Name;
            return m_title;
         }
         set
         {
            m_title = value;
         }
      }

      /// <summary>
      /// File contains the XML definition of the layout of this composite
      /// </summary>
      public string LayoutFile
      {
         get
         {
            return m_layout_file;
         }
         set
         {
            m_layout_file = value;
         }
      }

      //set default focus like this:
      //DefaultFocus = ControlOnDialog;
      //this ensures developers will be able to handle renames
      // or moving variable declarations to properties which is a good thing
      private object m_focus_control = null;

      public object DefaultFocus
      {
         get { return m_focus_control; }
         // Only accepts objects held in a non-public instance field declared on the runtime type
         // itself. Private fields of base classes are not included, and any other value clears the
         // focus.
         set
         {
            //check objects for reference (iterate parent members)
            FieldInfo[] fieldVals = this.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (FieldInfo info in fieldVals)
            {
               if (Object.ReferenceEquals(info.GetValue(this), value))
               {
                  m_focus_control = value;
                  return;
               }
            }
            m_focus_control = null;
         }
      }

      public override bool HasFocus()
      {
         IPhysicalContainer phys = this.PhysicalControl as IPhysicalContainer;
         return phys != null && phys.ContainsFocus;
      }

      /// <summary>
      /// Should this layout group be drawn with a frame
      /// </summary>
      public bool ShowBorder
      {
         get
         {
            return m_show_border;
         }
         set
         {
            m_show_border = value;
         }
      }

      /// <summary>
      /// Should this layout group keep additional space in mind when
      /// attempting layout
      /// </summary>
      public bool InternalSpacing
      {
         get
         {
            return m_internal_spacing;
         }
         set
         {
            if (m_internal_spacing != value)
            {
               m_internal_spacing = value;
               m_update_layout = true;
            }
         }
      }

      private bool m_internal_spacing = true;

      public override bool ExternalSpacing
      {
         get
         {
            return base.ExternalSpacing;
         }
         set
         {
            if (base.ExternalSpacing != value)
            {
               base.ExternalSpacing = value;
               m_update_layout = true;
            }
         }
      }

      #endregion

      #region Construct

      public LogComposite()
      {
      }

      public LogComposite(string caption)
      {
         Title = caption;
      }

      #endregion

      #region ILogicalControl

      public override NWDialogResult ShowDialog(DialogButtons buttonCombi)
      {
         return ShowDialog(buttonCombi, Title);
      }

      /// <summary>
      /// Initialises this composite and its children into a physical
      /// control that can be used in an application.
      /// </summary>
      /// <returns>System.Windows.Forms.Control</returns>
      /// In addition to setting up the child controls, this method also
      /// registers events and applies layout instructions.
      public override Control InitializeControl()
      {
         if (Initialized)
            return null;

         // Set before building so a repeat call returns null instead of building twice.
         Initialized = true;
         InitializeComposite();

         return this.Control;
      }

      #endregion

      #region Creation

      public virtual bool InitializeComposite()
      {
         // The physical control is created only once; later calls only re-apply the layout when
         // the update flag is set.
         if (this.PhysicalControl == null)
         {
            ILogicalControl logCtrl = this;
            IPhysicalControl physCtrl = null;
            NWControlFactory.GetControlFactory().CreateControl(ref logCtrl, out physCtrl);

            // CreateControl sets PhysicalControl through the logic reference, so this checks
            // whether a physical type was registered.
            if (this.PhysicalControl == null)
               return false;

            // Only the root composite links logic and physical events directly; children are
            // reached through their parent's PhysicalControlEvent.
            if (this.ParentControl == null)
            {
               logCtrl.LogicChanged += PhysicalControl.EventReceiver;
               PhysicalControl.BaseControlEvent += logCtrl.EventReceiver;
            }

            IPhysicalContainer vContainer = this.PhysicalControl as IPhysicalContainer;

            //all events need to be sent to the parent composite
            //which decides to do something with it, or pass it
            //back up to the grandparent composite etc.
            vContainer.PhysicalControlEvent += new PhysicalEventHandler(OnPhysicalControlEvent);
            vContainer.Load += new EventHandler(this.OnLoad);
            vContainer.Idle += new EventHandler(this.OnIdle);
         }

         // The layout file takes precedence when it exists, otherwise the code-built Layout is
         // used.
         if (m_update_layout)
         {
            IPhysicalContainer physCtrl = this.PhysicalControl as IPhysicalContainer;
            if (!string.IsNullOrEmpty(m_layout_file) && File.Exists(m_layout_file))
               physCtrl.Initialize(this, m_layout_file);
            else
               physCtrl.Initialize(this, this.Layout);

            m_update_layout = false;
         }

         return true;
      }

      #endregion

      #region Adding and Removing of Controls
      protected virtual void AddControl(ILogicalControl ctrl)
      {
         // A control can have only one parent, so it is removed from a previous container first.
         if (ctrl.ParentControl != null && ctrl.ParentControl != this)
         {
            ILogicalContainer lc = ctrl.ParentControl as ILogicalContainer;

            if (lc == null)
            {
               throw new Exception("Attempt to remove a control from a ILogicalComposite");
            }
            //need to remove control from existing composite so we can add it
            lc.RemoveControl(ctrl);
         }
         //make sure our child's parent is equal to us
         ctrl.ParentControl = this;
         // If the name already exists, the control is not listed again, but the handlers below are
         // still attached.
         AddControl(ctrl.Name, ctrl);
         ctrl.LogicChanged += OnChildLogicChanged;
         //subscribe to help to provide extra context with child controls
         ctrl.OverrideHelpEvent += OnChildHelpRequest;
      }

      /// <summary>
      /// Add a control to this composite
      /// </summary>
      /// <param name="ctrl">
      /// Winforms control or ILogicalControl wrapper class to be added
      /// </param>
      protected virtual void AddControl(Control ctrl)
      {
         if (string.IsNullOrEmpty(ctrl.Name))
            ctrl.Name = Guid.NewGuid().ToString();
         AddControl(ctrl.Name, ctrl);
      }

      /// <summary>
      /// Names must be unique. A duplicate is ignored and does not trigger a layout update.
      /// </summary>
      private void AddControl(string name, object child)
      {
         if (!m_control_list.ContainsKey(name))
         {
            m_control_list[name] = child;
            //list of indexed controls maintains ordering - no need to update unless we add a control
            m_indexed_controls.Add(name);

            m_update_layout = true;
         }
      }

      protected virtual void RemoveControl(ILogicalControl ctrl)
      {
         RemoveControl(ctrl.Name);
         // Handlers are detached so a removed child no longer raises events through this
         // composite.
         ctrl.ParentControl = null;

         ctrl.LogicChanged -= OnChildLogicChanged;
         ctrl.OverrideHelpEvent -= OnChildHelpRequest;
      }

      protected virtual void RemoveControl(Control ctrl)
      {
         RemoveControl(ctrl.Name);
      }

      private void RemoveControl(string name)
      {
         if (m_control_list.ContainsKey(name))
         {
            m_control_list.Remove(name);
         }
         m_indexed_controls.Remove(name);

         // Also removes the name from the layout tree, so the next layout pass does not reference
         // it.
         Layout.RemoveControl(name);

         m_update_layout = true;
      }

      /// <summary>
      /// Initialising first ensures the physical container exists and holds the current layout
      /// before PerformLayout runs.
      /// </summary>
      protected void RefreshLayout()
      {
         //make sure that our child hierarchy is initialized
         InitializeComposite();

         IPhysicalContainer physCtrl = this.PhysicalControl as IPhysicalContainer;
         if (physCtrl != null)
         {
            physCtrl.PerformLayout();
         }
      }

      /// <summary>
      /// Refreshes the layout; force rebuilds it from the layout description even when nothing
      /// is marked as changed.
      /// </summary>
      public void RefreshLayout(bool force)
      {
         if (force)
            m_update_layout = true;
         RefreshLayout();
      }

      protected void SetUpdateFlag()
      {
         m_update_layout = true;
      }

      #endregion

      #region Index and Key functions

      public virtual int ControlCount
      {
         get
         {
            return m_control_list.Count;
         }
      }
      /// <summary>
      /// Iterative control collection access - uses the indexing order of the 
      /// layout, allowing clients to predict what index they will find a certain
      /// control.
      /// </summary>
      /// Implemented so composites can be used in collections. There may be a time 
      /// where certain controls may want to operate in this form.
      public virtual object this[int index]
      {
         get
         {
            // Only the upper bound is checked. The order follows the order in which controls were
            // added, not dictionary order.
            if (index < ControlCount)
            {
               return m_control_list[m_indexed_controls[index]];
            }
            return null;
         }
      }

      public virtual object GetControl(string controlName)
      {
         if (m_control_list.ContainsKey(controlName))
            return m_control_list[controlName];
         else
            return null;
      }

      #endregion

      #region Event Handlers

      protected void OnChildLogicChanged(object child, EventArgs e)
      {
         ILogicalControl lChild = child as ILogicalControl;
         if (ChildLogicChanged != null && lChild != null)
         {
            string name = lChild.Name;
            if (!string.IsNullOrEmpty(name))
               ChildLogicChanged(name, e);
         }
      }

      /// <summary>
      /// Routes a physical event to the named child; events for unknown or non-logical children are
      /// dropped.
      /// </summary>
      protected void OnPhysicalControlEvent(string controlName, EventArgs e)
      {
         object child = GetControl(controlName);
         if (child != null)
         {
            ILogicalControl control = child as ILogicalControl;
            if (control != null)
            {
               control.EventReceiver(null, e);
            }
         }
      }

      protected virtual void OnLoad(Object sender, EventArgs e)
      {
         if (Loaded != null)
            Loaded(this, new EventArgs());
      }

      protected virtual void OnIdle(Object sender, EventArgs e)
      {
         if (Idle != null)
            Idle(this, e);
      }

      /// <summary>
      /// Receiver of xml file and dynamic help
      /// events from connected control events - composite should
      /// provide context specific help
      /// </summary>
      protected void OnHelpRequested(object sender, HelpRequestArgs e)
      {
         ShowHelp();
      }

      /// <summary>
      /// Shows this composite's help only when the child has no help file or ID, and marks the
      /// event handled so nothing else shows help.
      /// </summary>
      void OnChildHelpRequest(IHelp sender, OverrideHelpArgs e)
      {
         if (e.Handled)
            return;

         if (sender.HelpFile == string.Empty || string.IsNullOrEmpty(sender.HelpID))
         {
            ShowHelp();
            e.Handled = true;
         }
      }

      public override string HelpFile
      {
         get
         {
            string helpFile = base.HelpFile;
            // When no help file is set, falls back to the help attached to the Winforms base
            // control.
            if (string.IsNullOrEmpty(helpFile) && this.PhysicalControl != null)
            {
               PhysContainer physCtrl = this.PhysicalControl as PhysContainer;
               if (physCtrl == null)
                  return helpFile;

               Control baseCtrl = physCtrl.BaseControlObject as Control;
               if (baseCtrl != null)
               {
                  IHelp helpCtrl = NWHelp.GetHelp(baseCtrl);
                  if (helpCtrl != null)
                     helpFile = helpCtrl.HelpFile;
               }
            }
            return helpFile;
         }
         set
         {
            base.HelpFile = value;
         }
      }

      public override string HelpID
      {
         get
         {
            string id = base.HelpID;
            // An empty HelpID means unset and triggers the same fallback.
            if (string.IsNullOrEmpty(id) && this.PhysicalControl != null)
            {
               PhysControl physCtrl = this.PhysicalControl as PhysControl;
               if (physCtrl == null)
                  return id;

               Control baseCtrl = physCtrl.BaseCtrl;
               if (baseCtrl != null)
               {
                  IHelp helpCtrl = NWHelp.GetHelp(baseCtrl);
                  if (helpCtrl != null)
                     id = helpCtrl.HelpID;
               }
            }
            return id;
         }
         set
         {
            base.HelpID = value;
         }
      }

      #endregion

      #region Member variables

      private Dictionary<string, object> m_control_list = new Dictionary<string, object>();
      //dictionary include a key which we would ideally be able to iterate over
      List<string> m_indexed_controls = new List<string>();

      IControlLayout m_layout = null;

      /// <summary>
      /// Starts true so the first InitializeComposite applies the layout.
      /// </summary>
      bool m_update_layout = true;

      string m_title = string.Empty;

      string m_layout_file = string.Empty;

      bool m_show_border = false;

      #endregion
   }
}
