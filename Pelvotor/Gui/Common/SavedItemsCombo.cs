using System;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Events;

namespace Autodesk.Pelvotor.Gui.Common
{
  /// <summary>
  /// Generic combo items sublcass - so you have a tree of items, does not have
  /// to be a SavedItemsTree but has to be some sort of a tree control, defaults
  /// to an empty SavedItemsTree
  /// </summary>
  public class SavedItemsCombo<SavedType> : LogTreeCombo
    where SavedType : SavedItem
  {
    // ------------------------------------------------------- Constructors

    public SavedItemsCombo()
    {
      m_tree = new SavedItemsTree<SavedType>();
      m_tree.NodeSelected += new EventHandler(OnNodeSelected);
      TreeControl = m_tree;
    }

    // ------------------------------------------------------- ISavedItemsTree Interface

    public ISavedItemsTree<SavedType> Interface
    {
      get { return m_tree.Interface; }
      set { m_tree.Interface = value; }
    }

    // ------------------------------------------------------- Selected Item

    /// <summary>
    /// Set or get the selected node in the tree
    /// </summary>
    public SavedType SelectedItem
    {
      get
      {
        // The selected tree item if there is one, otherwise null.
        if(m_tree.SelectedItem != null)
          return m_tree.SelectedItem;
        return default(SavedType);
      }
      set
      {
        if(m_tree == null)
          return;

        // m_updating stops OnNodeSelected from raising SelectionChanged for a selection made from
        // code.
        m_updating = true;
        m_tree.SelectedItem = value;
        m_updating = false;
        if(value == null)
        {
          Text = DefaultText;
          m_display_item = default(SavedType);
        }
        else
        {
          m_display_item = value;
          // If the tree could not select the item, for example because it is not loaded, the name
          // is still shown as text.
          if(m_tree.SelectedItem != value)
          {
            Text = value.DisplayName;
          }
        }
      }
    }

    // ------------------------------------------------------- Default Text

    /// <summary>
    /// Set or retrieve the default text -- NB, cannot be null if you want the
    /// combo to function properly
    /// </summary>
    public String DefaultText
    {
      get { return m_default_text; }
      set
      {
        // Null is stored as an empty string so Text is never set to null.
        if(String.IsNullOrEmpty(value))
        {
          m_default_text = string.Empty;
        }
        else
        {
          m_default_text = value; 
        }

        if(m_tree.SelectedItemPath == null)
          Text = m_default_text;
      }
    }

    // ------------------------------------------------------- Selection Changed Event

    protected virtual void OnNodeSelected(object sender, System.EventArgs e)
    {
      if(m_updating)
        return;

      // Clearing the selection shows the default text and raises no SelectionChanged event.
      if(m_tree == null || m_tree.SelectedNode == null)
      {
        Text = DefaultText;
        return;
      }

      if(m_tree.SelectedNode == null)
        return;

      m_display_item = SelectedItem;

      if(SelectionChanged != null)
        SelectionChanged(this, new EventArgs());
    }

    protected override void OnBeforeDropDown(Object sender, DropDownArgs e)
    {
      m_updating = true;
      // The tree is rebuilt before every drop-down and the remembered item is selected again,
      // without raising selection events.
      m_tree.Reload();
      if(m_display_item != null)
      {
        m_tree.SelectedItem = m_display_item;
      }
      m_updating = false;
    }

    // ------------------------------------------------------- Selection Changed Event

    /// <summary>
    /// A subscribable event that is sent out when the items value has changed
    /// </summary>
    public event EventHandler SelectionChanged;

    private SavedItemsTree<SavedType> m_tree;

    private String m_default_text = "";
    private SavedType m_display_item;
    private Boolean m_updating;
  }
}
