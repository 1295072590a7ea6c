/*
 * Keeps an ordered, name-keyed list of layout items for one panel and builds a layout tree from
 * it. Each Add method creates an item or a sub-panel, appends it to this panel's list and returns
 * it, so the caller can set its properties or add children to it. Sub-panels are NWControlLayout
 * instances or subclasses, so panels nest to any depth. RemoveControl looks in this panel's own
 * list first and then in the direct lists of its immediate sub-panels.
 */
using System;
using System.Windows.Forms;
using PelvoTor.Gui.Interface;

namespace PelvoTor.Gui.Layout
{
   /// <summary>
   /// A description of how controls should fit into the composite, allows
   /// the control layout to be recursive in order to completely define the 
   /// framework for the composite.
   /// </summary>
   public class NWControlLayout : NWControlLayoutItem, IControlLayout
   {
      /// <summary>
      /// Keyed by each item's Name, so every name in one panel must be unique; KeyedCollection.Add
      /// throws ArgumentException on a duplicate key.
      /// </summary>
      private NWControlLayoutCollection m_controls = new NWControlLayoutCollection();

      public NWControlLayout()
      {
      }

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

      #region IControlLayout

      public int ControlCount()
      {
         return m_controls.Count;
      }

      /// <summary>
      /// Returns null for an index at or past the count; a negative index still reaches the
      /// collection indexer, which throws ArgumentOutOfRangeException.
      /// </summary>
      public IControlLayoutItem Control(int index)
      {
         if (index < ControlCount())
            return m_controls[index];

         return null;
      }

      public void Add(IControlLayoutItem child)
      {
         m_controls.Add(child);
      }

      /// <summary>
      /// Returns null for a null control. An unnamed control is given a new GUID name first because
      /// the list is keyed by name, and the layout item is built from that name alone.
      /// </summary>
      public IControlLayoutItem AddControl(Control winformsCtrl)
      {
         if (winformsCtrl == null)
            return null;

         if (string.IsNullOrEmpty(winformsCtrl.Name))
            winformsCtrl.Name = Guid.NewGuid().ToString();

         NWControlLayoutItem ctrlLayout = new NWControlLayoutItem(winformsCtrl.Name);

         Add(ctrlLayout);

         return ctrlLayout;
      }

      public IControlLayoutItem AddControl(ILogicalControl ctrl)
      {
         if (ctrl == null)
            return null;

         //may be a composite
         ILogicalComposite comp = ctrl as ILogicalComposite;
         // A composite is sent to the composite overload, so its item is an NWControlLayoutRef
         // that points at the composite rather than a plain item.
         if (comp != null)
            //if comp then we want the ControlLayoutItem to point to the composite
            return AddControl(comp);

         NWControlLayoutItem ctrlLayout = new NWControlLayoutItem(ctrl);

         Add(ctrlLayout);

         return ctrlLayout;
      }

      public IControlLayoutItem AddControl(ILogicalComposite component)
      {
         if (component == null)
            return null;

         NWControlLayoutItem ctrlLayout = new NWControlLayoutRef(component);

         Add(ctrlLayout);

         return ctrlLayout;
      }

      /// <summary>
      /// A spacer is built from its item type only and gets no control name here.
      /// </summary>
      public IControlLayoutItem AddSpacer()
      {
         NWControlLayoutItem spacer = new NWControlLayoutItem(ControlLayoutType.Spacer);

         Add(spacer);

         return spacer;
      }

      /// <summary>
      /// The new panel is attached before it is returned, so children added to it later still
      /// appear in this tree; for example, AddGridPanel().AddControl(x) places x one level down.
      /// </summary>
      public IControlLayout AddScrollPanel()
      {
         NWControlLayout scroll = new NWControlLayout(ControlLayoutType.ScrollPanel);
         Add(scroll);
         return scroll;
      }

      public IControlLayout AddGridPanel()
      {
         NWControlLayout grid = new NWControlLayout(ControlLayoutType.GridPanel);
         Add(grid);
         return grid;
      }

      /// <summary>
      /// Returns the flow panel typed as NWControlLayout, so the caller can add children to it as
      /// with any other panel.
      /// </summary>
      public IControlLayout AddFlowPanel(LayoutDirection flowDirection, bool wrap)
      {
         NWFlowLayout flow = new NWFlowLayout(flowDirection, wrap);
         Add(flow);
         return flow;
      }

      public ISplitLayout AddSplitPanel(NWOrientation split, SplitPane fixPane, bool fixSplitter)
      {
         NWSplitLayout splitter = new NWSplitLayout(split, fixPane, fixSplitter);
         Add(splitter);
         return splitter;
      }

      public void RemoveControl(Control winformsCtrl)
      {
         RemoveControl(winformsCtrl.Name);
      }

      public void RemoveControl(ILogicalControl ctrl)
      {
         RemoveControl(ctrl.Name);
      }

      /// <summary>
      /// A name found in neither this panel nor any immediate sub-panel's direct list is left
      /// alone, with no error.
      /// </summary>
      public void RemoveControl(string controlName)
      {
         if (m_controls.Contains(controlName))
         {
            m_controls.Remove(controlName);
         }
         else
         {
            //recursive look for subpanels that contain this control
            for (int ctrlIndex = 0; ctrlIndex < m_controls.Count; ctrlIndex++)
            {
               NWControlLayout subPanel = m_controls[ctrlIndex] as NWControlLayout;
               // Contains checks only the sub-panel's direct items, and the return stops the
               // search after the first sub-panel that holds the name.
               if (subPanel != null && subPanel.Contains(controlName))
               {
                  subPanel.RemoveControl(controlName); //may actually remove a sub panel
                  return;
               }
            }
         }
      }
      /// <summary>
      /// Looks only at this panel's direct items and not at nested panels.
      /// </summary>
      public bool Contains(string controlName)
      {
         return m_controls.Contains(controlName);
      }
      #endregion
   }
}
