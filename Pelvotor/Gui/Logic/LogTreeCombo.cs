using System;
using System.ComponentModel;

using Autodesk.Pelvotor.Gui.Events;

namespace Autodesk.Pelvotor.Gui.Logic
{
  /// <summary>
  /// A combobox that has a tree control embedded in its drop down
  /// based on the <see cref="LogControl"/>.
  /// </summary>
  public class LogTreeCombo : LogControl
  {
    #region Events

    #region BeforeDropDown Event
    /// <summary>
    /// Raised before the dropdown occurs, allowing derived classes to prep
    /// the tree or cancel the dropdown
    /// </summary>
    public event CancelEventHandler BeforeDropDown;
    #endregion // BeforeDropDown Event

    #region DropDown Event
    /// <summary>
    /// Raised when the drop down is clicked
    /// </summary>
    public event EventHandler DropDown;
    #endregion //DropDown Event

    #region DropDownClosed Event
    /// <summary>
    /// Raised when the drop down is closed
    /// </summary>
    public event EventHandler DropDownClosed;
    #endregion // DropDownClosed Event

    #endregion // Events

    #region Public Methods

    #region EventReceiver
    /// <summary>
    /// This is the recieving event for the link from the window back to the 
    /// Logic class, all events are first directed to the EventReceiver (from 
    /// the window) which then raises / invokes another method that can be 
    /// overridden by a derivation of the class.
    /// </summary>
    /// <param name="sender">
    /// The sender of the events.
    /// </param>
    /// <param name="e">
    /// The args.
    /// </param>
    public override void EventReceiver(object sender, EventArgs e)
    {
      // Null args are rejected before the type test, since a null would otherwise drop through to
      // the base receiver unnoticed.
      if (e == null)
      {
        throw new ArgumentNullException(nameof(e));
      }

      // Only DropDownArgs of a known type are handled here; any other args, or an unmatched type,
      // fall through to the base receiver.
      if (e is DropDownArgs args)
      {
        switch (args.Type)
        {
          case DropDownArgs.EventType.BeforeDropDown:
            // The same args instance is passed on so a cancel set by listeners is written back
            // into it and can reach the window that raised it.
            OnBeforeDropDown(this, args);
            return;
          case DropDownArgs.EventType.DropDownOpen:
            // Each handled case returns so the base receiver never sees drop-down events a second
            // time.
            OnDropDown(this, e);
            return;
          case DropDownArgs.EventType.DropDownClosed:
            OnDropDownClosed(this, e);
            return;
          // Clear the tree selection if the drop down is programmatically
          // closed without a selection being made (nothing is on the treenode)
          case DropDownArgs.EventType.NullSelection:
            // A null tree is tolerated here because the TreeControl setter accepts null.
            if (TreeControl != null)
            {
              TreeControl.SelectedNode = null;
            }

            return;
        }
      }

      base.EventReceiver(sender, e);
    }
    #endregion // EventReceiver
    #endregion // Public Methods

    #region Private Data Members

    /// <summary>
    /// A tree exists from construction, so TreeControl is non-null until a caller assigns null.
    /// </summary>
    private LogTreeControl m_tree = new LogTreeControl();
    private string m_text = string.Empty;
    /// <summary>
    /// A value of -1 means the combo's own width is used until a size is set.
    /// </summary>
    private int m_dropdown_width = -1;
    private int m_dropdown_height = -1;
    #endregion // Private Data Members

    #region Constructors
    /// <summary>
    /// Constructor
    /// </summary>
    public LogTreeCombo()
    {
    }
    #endregion // Constructors

    #region Public Properties

    #region TreeControl Property
    /// <summary>
    /// The logic representation of the tree contained within this combo.
    /// </summary>
    public LogTreeControl TreeControl
    {
      get
      {
        return m_tree;
      }
      set
      {
        m_tree = value;
        // Every assignment notifies the window, even when the same tree is set again.
        OnLogicChanged(this, new TreeComboArgs(
          TreeComboArgs.EventType.TreeChange, m_tree));
      }
    }
    #endregion // TreeControl Property

    #region Text Property
    /// <summary>
    /// The text component of the combo. This will be probably formatted as a 
    /// path inside the tree.
    /// </summary>
    public string Text
    {
      get
      {
        return m_text;
      }
      set
      {
        m_text = value;
        // The change is raised on every set, including null or unchanged text; the value is not
        // checked.
        OnLogicChanged(this, new TextChangeArgs(m_text));
      }
    }
    #endregion // Text Property

    #region DropDownWidth Property
    /// <summary>
    /// The width of the drop down in pixels.
    /// </summary>
    /// <remarks>
    /// Set this to less than zero to indicate that the width of the 
    /// combobox should be used.
    /// </remarks>
    public int DropDownWidth
    {
      get
      {
        return m_dropdown_width;
      }
      set
      {
        // Any negative width is stored as given and means the combo's width is used.
        m_dropdown_width = value;
        OnLogicChanged(this, new TreeComboArgs(
          TreeComboArgs.EventType.DropDownWidth, m_dropdown_width));
      }
    }
    #endregion // DropDownWidth Property

    #region DropDownHeight Property
    /// <summary>
    /// The height in pixels of the drop down.
    /// </summary>
    /// <remarks>
    /// Set this to less than zero to indicate that the height of the 
    /// combobox should be used.
    /// </remarks>
    public int DropDownHeight
    {
      get
      {
        return m_dropdown_height;
      }
      set
      {
        // Any negative height is stored as given and means the combo's height is used.
        m_dropdown_height = value;
        OnLogicChanged(this, new TreeComboArgs(
          TreeComboArgs.EventType.DropDownHeight, m_dropdown_height));
      }
    }
    #endregion // DropDownHeight Property
    #endregion // Public Properties

    #region Private Functions
    #region Event Reisers

    #region OnBeforeDropDown
    /// <summary>
    /// Raises the BeforeDropDown event.
    /// </summary>
    /// <param name="o">
    /// The sender of the event.
    /// </param>
    /// <param name="e">
    /// The arguments for the event.
    /// </param>
    /// <remarks>
    /// Enable overriding in derived classes allowing them to cancel
    /// the dropdown event.
    /// </remarks>
    protected virtual void OnBeforeDropDown(object o, DropDownArgs e)
    {
      if (BeforeDropDown != null)
      {
        var args = new CancelEventArgs();
        BeforeDropDown(this, args);
        // Only the final Cancel value survives; with several handlers the last one to set it
        // decides, and with no handlers e.Cancel is left as it was.
        e.Cancel = args.Cancel;
      }
    }
    #endregion // OnBeforeDropDown

    #region OnDropDown
    /// <summary>
    /// Raises the DropDown event.
    /// </summary>
    /// <param name="o">
    /// The sender of the event.
    /// </param>
    /// <param name="e">
    /// The arguments for the event.
    /// </param>
    /// <remarks>
    /// Enable overriding in derived classes.
    /// </remarks>
    protected virtual void OnDropDown(object o, EventArgs e)
    {
      // The original args are passed on unchanged, with this combo as the sender instead of the
      // window.
      if (DropDown != null)
        DropDown(this, e);
    }
    #endregion // OnDropDown

    #region OnDropDownClosed
    /// <summary>
    /// Raises the DropDownClosed event.
    /// </summary>
    /// <param name="o">
    /// The sender of the event.
    /// </param>
    /// <param name="e">
    /// The arguments for the event.
    /// </param>
    /// <remarks>
    /// Enable overriding in derived classes.
    /// </remarks>
    protected virtual void OnDropDownClosed(object o, EventArgs e)
    {
      if (DropDownClosed != null)
        DropDownClosed(this, e);
    }
    #endregion // OnDropDownClosed

    #endregion // Event Reisers
    #endregion // Private Functions
  }
}
