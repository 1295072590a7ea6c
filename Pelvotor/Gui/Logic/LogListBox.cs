using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Logic
{
  /// <summary>
  /// A logical class that wraps a list box (multi-item control).
  /// </summary>
  public class LogListBox : LogListControl
  {
    /// <summary>
    /// Default constructor.
    /// </summary>
    public LogListBox()
      : this(true)
    {
    }

    /// <summary>
    /// Constructor with option to set sorted list.
    /// </summary>
    /// <param name="sortedList"><c>true</c> to sort list alphabetically</param>
    public LogListBox(bool sortedList)
      : base(sortedList)
    {
      // Multi-extended selection by default; the derived list is sorted unless false is passed.
      SelectionMode = NWSelectionMode.Multi;
    }

    /// <summary>
    /// Gets or sets the selection mode for this list box.
    /// </summary>
    /// <value>A member of the <see cref="NWSelectionMode"/> enumeration.</value>
    /// <remarks>Default is <see cref="NWSelectionMode.MultiExtended"/> so that the list box
    /// works like a standard Windows Explorer list view. Set this property to
    /// override this behaviour.</remarks>
    public NWSelectionMode SelectionMode
    {
      get
      {
        return m_select_mode;
      }
      set
      {
        if (m_select_mode != value)
        {
          m_select_mode = value;
          OnLogicChanged(this, new SelectionModeArgs(m_select_mode));
        }
      }
    }

    /// <summary>
    /// Returns an array of all selected items.
    /// </summary>
    public IListItem[] SelectedItems
    {
      get
      {
        // Copied into a new array so callers cannot change the internal selection list.
        IListItem[] the_array = new IListItem[m_current_selection.Count];
        for (int i = 0; i < m_current_selection.Count; ++i)
        {
          the_array[i] = m_current_selection[i];
        }
        return the_array;
      }
    }

    // Extend LogControl

    public override object InputData
    {
      // Input data is the selected items as strings, in selection order; it is empty when nothing
      // is selected.
      get
      {
        string[] user_input = new string[m_current_selection.Count];
        for (int i = 0; i < m_current_selection.Count; ++i)
        {
          user_input[i] = m_current_selection[i].ToString();
        }
        return user_input;
      }
    }
  }
}
