/*
 * Implements the list operations of PhysListControl on a WinForms ListBox that holds IListItem
 * objects. It keeps its own currentSelection list, and on each selection change it diffs that list
 * against the ListBox's SelectedItems. This raises one ListSelectionArgs for each item deselected
 * or selected. SetSelected uses the same list to skip requests that would change nothing.
 * SelectionModeArgs commands switch the selection mode, and other commands go to the base classes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Events;

namespace PelvoTor.Gui.Physical
{
  public class PhysListBox : PhysListControl
  {
    protected override void SetBaseControl()
    {
      ListBox lbCtrl = new ListBox();
      lbCtrl.SelectionMode = SelectionMode.One;
      // Items are shown through their Text property.
      lbCtrl.DisplayMember = "Text";
      baseControl = lbCtrl;
    }


    public override void Init(Interface.ILogicalControl logic)
    {
      base.Init(logic);

      if (logic != null)
      {
        LogListBox listBoxLogic = logic as LogListBox;
        if (listBoxLogic != null)
        {
          // Select the items to be selected
          ListBox lbCtrl = baseControl as ListBox;
          // Runs after base.Init has already inserted the items and applied the single
          // SelectedItem.
          lbCtrl.Sorted = listBoxLogic.Sorted;
          SetSelectionMode(listBoxLogic.SelectionMode);
          // In multi mode, each item the logical control lists as selected is applied one at a
          // time.
          if (listBoxLogic.SelectionMode == NWSelectionMode.Multi)
          {
            for (int i = 0; i < listBoxLogic.SelectedItems.Length; i++)
            {
              SetSelected(listBoxLogic.SelectedItems[i], true);
            }
          }
        }
      }
    }

    ///////////////////////////////////////////////////
    // Events

    #region Virtual Methods redefinition

    public override void InsertItem(IListItem listItem, int pos)
    {
      // Any position outside 0..Count-1 appends, for example pos -1 or pos equal to Count.
      ListBox lbCtrl = baseControl as ListBox;
      if (pos < 0 || pos >= lbCtrl.Items.Count)
      {
        lbCtrl.Items.Add(listItem);
      }
      else
      {
        lbCtrl.Items.Insert(pos, listItem);
      }
    }

    public override void InsertRange(List<IListItem> listItems, int pos)
    {
      ListBox lbCtrl = baseControl as ListBox;
      // An empty list or an out-of-range position appends the whole batch at once. Otherwise items
      // are inserted one after another at increasing positions, keeping their order: pos 2 with A,
      // B puts A at 2 and B at 3. BeginUpdate/EndUpdate hold back redrawing during the loop.
      if (lbCtrl.Items.Count == 0 || pos < 0 || pos >= lbCtrl.Items.Count)
      {
        lbCtrl.Items.AddRange(listItems.ToArray());
        return;
      }
      lbCtrl.BeginUpdate();
      foreach (IListItem newItem in listItems)
      {
        lbCtrl.Items.Insert(pos, newItem);
        pos++;
      }
      lbCtrl.EndUpdate();
    }

    public override void RemoveItem(IListItem listItem)
    {
      ListBox lbCtrl = baseControl as ListBox;
      lbCtrl.Items.Remove(listItem);
    }

    public override void RemoveRange(int startPos, int count)
    {
      ListBox lbCtrl = baseControl as ListBox;
      lbCtrl.BeginUpdate();
      // Removes at startPos count times, because each removal shifts later items down. For
      // startPos 1 and count 3, the items originally at 1, 2 and 3 are removed; i only counts
      // iterations.
      for (int i = startPos; i < (startPos + count); i++)
      {
        lbCtrl.Items.RemoveAt(startPos);
      }
      lbCtrl.EndUpdate();
    }

    public override void ReplaceItem(IListItem newItem, int pos)
    {
      ListBox lbCtrl = baseControl as ListBox;
      // pos must be an existing index.
      lbCtrl.Items[pos] = newItem;
    }


    public override void Clear()
    {
      ListBox lbCtrl = baseControl as ListBox;
      lbCtrl.Items.Clear();
    }

    #endregion Event Connections and Event Handlers

    /// <summary>
    /// Replaces the base handler entirely. currentSelection is updated only here, so it mirrors the
    /// ListBox as of the last change. The loop runs backwards so items can be removed from
    /// currentSelection while iterating, and deselections are reported before new selections.
    /// </summary>
    protected override void OnSelectionChanged(Object o, EventArgs args)
    {
      // SelectedItem is not reliable AT ALL in a case of a multi-selection in the 
      // list box. The only way to get all selection info is by iteration.
      // So we are going to parse the items and see which is the new and which has 
      // been removed.

      // Detect unselection
      for (int i = currentSelection.Count - 1; i >= 0; i--)
      {
        object item = currentSelection[i];
        if (! ((ListBox)baseControl).SelectedItems.Contains(item))
        {
          // unselect
          currentSelection.Remove((IListItem)item);
          OnBaseControlEvent(this, new ListSelectionArgs((IListItem)item, false));
        }
      }
      // Detect selection
      foreach (IListItem item in ((ListBox)baseControl).SelectedItems)
      {
        if (!currentSelection.Contains(item))
        {
          // select
          currentSelection.Add(item);
          OnBaseControlEvent(this, new ListSelectionArgs(item, true));
        }
      }
    }

    
    /// <summary>
    /// Items last seen as selected; it starts empty and is maintained by OnSelectionChanged.
    /// </summary>
    List<IListItem> currentSelection = new List<IListItem>();

 
    /// <summary>
    /// Returns early when currentSelection already matches the request, meaning the item is already
    /// selected or already unselected. A null item clears every selection in the ListBox.
    /// </summary>
    public override void SetSelected(IListItem item, bool selected)
    {
      if (currentSelection.Contains(item))
      {
        if (selected)
        {
          // No change
          return;
        }
      }
      if (!currentSelection.Contains(item) && !selected)
      {
        return;
      }
      // OK, should do something
      ListBox lbCtrl = baseControl as ListBox;
      if (item != null)
      {
        // Select proper item
        int index = lbCtrl.Items.IndexOf(item);
        lbCtrl.SetSelected(index, selected);
      }
      else
      {
        lbCtrl.ClearSelected();
      }
    }

    ////////////////////////////////////////////////////////
    override public void EventReceiver(object sender, EventArgs e)
    {
      if (e == null)
      {
        throw new ArgumentNullException("e");
      }

      SelectionModeArgs sme = e as SelectionModeArgs;
      if (sme != null)
      {
        SetSelectionMode(sme.Mode);
      }
      else
      {
        base.EventReceiver(sender, e);
      }
    }
    
    #region List box internals

    /// <summary>
    /// Multi maps to MultiExtended, which allows Shift and Ctrl selection; an unlisted mode leaves
    /// the current mode unchanged.
    /// </summary>
    public virtual void SetSelectionMode(NWSelectionMode newMode)
    {
      ListBox lbCtrl = baseControl as ListBox;
      switch (newMode)
      {
        case NWSelectionMode.One:
          lbCtrl.SelectionMode = SelectionMode.One;
          break;
        case NWSelectionMode.Multi:
          lbCtrl.SelectionMode = SelectionMode.MultiExtended;
          break;
        case NWSelectionMode.None:
          lbCtrl.SelectionMode = SelectionMode.None;
          break;
      }
    }


    /// <summary>
    /// Position of item in the ListBox, or -1 when it is absent.
    /// </summary>
    protected override int IndexOf(IListItem item)
    {
      ListBox lbCtrl = baseControl as ListBox;
      return lbCtrl.Items.IndexOf(item);
    }


    #endregion
  }
}
