/*
 * Base for list-like edit controls that wrap a WinForms ListControl. It declares the item
 * operations as abstract members and dispatches list commands to them. EventReceiver handles
 * ListSelectionArgs and ListControlArgs and passes all other arguments on to PhysEditControl and
 * then PhysControl. Init fills the control with the logical control's items and selects its
 * SelectedItem, and selection changes on the control are reported as ListSelectionArgs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Events;

namespace PelvoTor.Gui.Physical
{

  public abstract class PhysListControl : PhysEditControl
  {
    ///////////////////////////////
    // Public methods
    // Constructor
    protected PhysListControl()
    {
      ;
    }

    protected abstract override void SetBaseControl();

    ///////////////////////////////////////////////////
    // Events

    #region Event Connections and Event Handlers

    protected override void ConnectBaseControl()
    {
      // baseControl must be a ListControl here. Its SelectedValueChanged drives
      // OnSelectionChanged, which subclasses may replace.
      ListControl lbCtrl = baseControl as ListControl;
      lbCtrl.SelectedValueChanged += new EventHandler(OnSelectionChanged);
      base.ConnectBaseControl();
    }

    public override void Init(Interface.ILogicalControl logic)
    {
      base.Init(logic);

      if (logic != null)
      {
        LogListControl listLogic = logic as LogListControl;
        if (listLogic != null)
        {
          // Set list item objects
          InsertRange(new System.Collections.Generic.List<IListItem>(listLogic.ListItems), 0);
          // The selection is applied only after insertion, so the item already exists in the
          // control. The items were copied into a new list and inserted at 0, which appends them
          // on an empty control.
          SetSelected(listLogic.SelectedItem, true);
        }
      }

    }

    ////////////////////////////////////////////////////////
    override public void EventReceiver(object sender, EventArgs e)
    {
      if (e == null)
      {
        throw new ArgumentNullException("e");
      }

      ListSelectionArgs lse = e as ListSelectionArgs;
      if (lse != null)
      {
        SetSelected(lse.Item, lse.Selected);
      }
      else
      {
        ListControlArgs lce = e as ListControlArgs;
        if (lce != null)
        {
          // Index and Value carry the arguments. For RemoveRange, Index is the start and Value is
          // the count.
          switch (lce.Type)
          {
            case ListControlArgs.EventType.InsertItem:
              InsertItem((IListItem) lce.Value, (int) lce.Index);
              break;
            case ListControlArgs.EventType.InsertRange:
              InsertRange((List<IListItem>) lce.Value, (int) lce.Index);
              break;
            case ListControlArgs.EventType.RemoveItem:
              RemoveItem((IListItem) lce.Value);
              break;
            case ListControlArgs.EventType.RemoveRange:
              RemoveRange((int) lce.Index, (int) lce.Value);
              break;
            case ListControlArgs.EventType.ReplaceItem:
              ReplaceItem((IListItem) lce.Value, (int) lce.Index);
              break;
            case ListControlArgs.EventType.Clear:
              Clear();
              break;
            // MoveItem is accepted but changes nothing.
            case ListControlArgs.EventType.MoveItem:
              break;
          }
        }
        else
        {
          base.EventReceiver(sender, e);
        }
      }
    }


    ////////////////////////////////////////////////////////
    protected virtual void OnSelectionChanged(Object o, EventArgs args)
    {
      ListControl lbCtrl = baseControl as ListControl;
      // SelectedIndex -1 means nothing is selected, and no event is raised.
      if (lbCtrl.SelectedIndex != -1)
      {
        // If selectionning an item by index
        // let's cast to a list item.
        IListItem newItem = (IListItem)lbCtrl.SelectedValue;
        if (newItem == null)
        {
          // Create a new list item
          newItem = new NWListItem(lbCtrl.SelectedValue.ToString());
        }
        OnBaseControlEvent(this, new ListSelectionArgs(newItem, true));
      }
    }
    #endregion

    #region Virtual Methods

    /// <summary>
    /// Each concrete control decides how out-of-range positions behave; PhysListBox, for example,
    /// appends.
    /// </summary>
    public abstract void InsertItem(IListItem listItem, int pos);
    public abstract void InsertRange(List<IListItem> listItems, int pos);
    public abstract void RemoveItem(IListItem listItem);
    public abstract void RemoveRange(int startPos, int count);
    public abstract void ReplaceItem(IListItem newItem, int pos);
    public abstract void Clear();
    public abstract void SetSelected(IListItem item, bool selected);
    protected abstract int IndexOf(IListItem itemText);


    #endregion Virtual Methods
  }
}
