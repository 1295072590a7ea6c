/*
 * Logical model of a combo box whose drop-down holds a tree control. Setters for the tree, text
 * and drop-down width and height store the value and report it to OnLogicChanged, the tree and
 * sizes as TreeComboArgs and the text as TextChangeArgs. Incoming DropDownArgs are mapped to the
 * BeforeDropDown, DropDown and DropDownClosed events or clear the tree's selection; any other
 * argument goes to the base class.
 */
using System;

using PelvoTor.Gui.Events;
using PelvoTor.Gui.Interface;

namespace PelvoTor.Gui.Logic
{
    public class LogTreeCombo
      : LogControl
    {
      #region Class Members

      private LogTreeControl m_tree = new LogTreeControl();
      private string m_text = string.Empty;
      /// <summary>
      /// Both drop-down sizes start at -1; the setters accept any int without checks.
      /// </summary>
      private int m_dropdown_width = -1;
      private int m_dropdown_height = -1;

      #endregion // Class Members

      #region Construction

      public LogTreeCombo()
        :
        base()
      {
      }
      
      #endregion // Construction

    #region Public Methods

      /// <summary>
      /// BeforeDropDown handling receives the typed DropDownArgs so it can write back a cancel
      /// flag, while the open and close cases pass the original e on.
      /// </summary>
      public override void EventReceiver(object sender, EventArgs e)
      {
        if (e == null)
          throw new ArgumentNullException("e");

        DropDownArgs x_drop_down = e as DropDownArgs;
        if (x_drop_down != null)
        {
          switch (x_drop_down.Type)
          {
            case DropDownArgs.EventType.BeforeDropDown:
              OnBeforeDropDown(this, x_drop_down);
              break;
            case DropDownArgs.EventType.DropDownOpen:
              OnDropDown(this, e);
              break;
            case DropDownArgs.EventType.DropDownClosed:
              OnDropDownClosed(this, e);
              break;
            // Clears SelectedNode of the current tree, skipping the step when TreeControl has been
            // set to null.
            case DropDownArgs.EventType.NullSelection:
              if (TreeControl != null)
              {
                TreeControl.SelectedNode = null;
              }
              break;
            // DropDownArgs types not handled above still reach the base class.
            default:
              base.EventReceiver(sender, e);
              break;
          }
        }
        else
        {
          base.EventReceiver(sender, e);
        }
      }

    #endregion // Public Methods

    #region Public Properties

    public LogTreeControl TreeControl
    {
      get { return m_tree; }
      set
      {
        m_tree = value;
        this.OnLogicChanged(this, new TreeComboArgs(TreeComboArgs.EventType.TreeChange, m_tree));
      }
    }

    public string Text
    {
      get { return m_text; }
      set 
      {
        m_text = value;
        this.OnLogicChanged(this, new TextChangeArgs(m_text));
      }
    }

    public int DropDownWidth
    {
      get { return m_dropdown_width; }
      set
      {
        m_dropdown_width = value;
        this.OnLogicChanged(this, new TreeComboArgs(TreeComboArgs.EventType.DropDownWidth, m_dropdown_width));
      }
    }

    public int DropDownHeight
    {
      get { return m_dropdown_height; }
      set
      {
        m_dropdown_height = value;
        this.OnLogicChanged(this, new TreeComboArgs(TreeComboArgs.EventType.DropDownHeight, m_dropdown_height));
      }
    }

    #endregion // Public Properties

    #region Events

    /// <summary>
    /// Handlers see a fresh CancelEventArgs, and its final Cancel value is copied into e so whoever
    /// holds e can read it after EventReceiver returns. With no handlers attached, e.Cancel is left
    /// untouched.
    /// </summary>
    protected virtual void OnBeforeDropDown(object o, DropDownArgs e)
    {
      if (BeforeDropDown != null)
      {
        System.ComponentModel.CancelEventArgs ce = new System.ComponentModel.CancelEventArgs();
        BeforeDropDown(this, ce);
        e.Cancel = ce.Cancel;
      }
    }

    protected virtual void OnDropDown(object o, EventArgs e)
    {
      if (DropDown != null)
      {
        DropDown(this, e);
      }
    }

    protected virtual void OnDropDownClosed(object o, EventArgs e)
    {
      if (DropDownClosed != null)
      {
        DropDownClosed(this, e);
      }
    }

    public event System.ComponentModel.CancelEventHandler BeforeDropDown;
    public event EventHandler DropDown;
    public event EventHandler DropDownClosed;

    #endregion // Events
    }
}
