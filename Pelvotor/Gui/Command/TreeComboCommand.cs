using System;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui.Command
{
  /// <summary>
  /// 	<para>Defines a combobox containing a tree, with class that clients may use to customize 
  /// 		commands.</para>
  /// </summary>

  public class TreeComboCommand : BaseCommand, ITreeComboCommand
  {
    /// <summary>
    /// 	<para>The tree iterator.</para>
    /// </summary>
    private ITreeIterator m_iterator;

    /// <summary>
    /// 	<para>The selected tree iterator.</para>
    /// </summary>
    private ITreeIterator m_selected_iterator;

    /// <summary>
    /// The command's execute handler.
    /// </summary>
    private TreeComboCommandExecuteHandler m_execute_handler;

    /// <summary>
    /// The command's can execute handler.
    /// </summary>
    private TreeComboCommandCanExecuteHandler m_can_execute_handler;

    /// <summary>
    /// Initialize a new instance of the TreeComboCommand class.
    /// </summary>
    ///
    /// <param name="id">   The command id. </param>

    internal TreeComboCommand(string id) : base(id)
    {
    }

    #region ITreeComboCommand

    /// <summary>
    /// Gets or sets the selected tree value.
    /// </summary>
    ///
    /// <value>  The tree value. </value>

    public ITreeIterator SelectedItem
    {
      get { return m_selected_iterator; }

      set
      {
        // A node that cannot be selected is treated the same as null, so assigning one clears the
        // selection instead of keeping the previous item.
        if ((value != null) && value.CanSelect)
        {
          m_selected_iterator = value;

          return;
        }

        m_selected_iterator = null;
      }
    }

    #endregion

    #region IGUICommand

    /// <summary>
    /// Executes the command.
    /// </summary>
    ///
    /// <param name="parameter">    Specifies other information to the command (reserved). </param>
    /// <param name="value">        This client can return a value to pelvotor. </param>
    /// <param name="context">      LcUCIPExecution context. </param>

    public void Execute(object parameter, ITreeIterator value, LcUCIPExecutionContext context)
    {
      // Reselecting the current item is a no-op: no handler call and no event, which avoids
      // redundant notifications. This is reference comparison on the iterator.
      if (value == SelectedItem)
      {
        return;
      }

      // The handler runs before SelectedItem is updated, so inside the handler SelectedItem still
      // holds the old value and the new one is only in the event argument.
      ExecuteCommand(new TreeComboCommandEventArgs(value), context);
      // If the new value cannot be selected, the setter stores null, so a later Execute with the
      // same value will not be skipped by the equality check above.
      SelectedItem = value;
    }

    /// <summary>
    /// Query if the command can be executed.
    /// </summary>
    ///
    /// <param name="parameter">        Specifies other information to the command (reserved). </param>
    /// <param name="value">            This client can return a value to pelvotor. </param>
    /// <param name="configId">         Identifier for the configuration.  </param>
    ///
    /// <returns>   True if it can execute, false if not. </returns>

    public bool CanExecute(object parameter, out ITreeIterator value, out int configId)
    {
      // Handler update first, then the selection and configuration id are read, so changes the
      // handler makes are returned to the caller.
      bool executable = CanExecuteCommand();

      value = SelectedItem;
      configId = ConfigId;

      return executable;
    }

    #endregion

    #region ITreeComboCommand

    /// <summary>
    /// Gets or sets the tree iterator.
    /// </summary>
    ///
    /// <value>  The tree iterator value. </value>
    ///
    /// <remarks>    Just setting the value is not enough to refresh the
    ///              control at the application level. </remarks>

    public ITreeIterator TreeIterator
    {
      get { return m_iterator; }

      set
      {
        // Assigning the same iterator does not bump the configuration id, so callers comparing
        // ConfigId see no spurious change.
        if (m_iterator == value)
        {
          return;
        }

        m_iterator = value;
        // Changing the tree bumps the configuration id so that the control can detect that its
        // contents must be rebuilt; per the remarks, the value alone does not refresh the control.
        IncConfigId();
      }
    }

    #endregion
    
    #region IBaseCommand

    /// <summary>
    /// Gets or sets the execute handler.
    /// </summary>
    ///
    /// <value>  The execute handler. </value>

    public override Delegate ExecuteHandler
    {
      get { return m_execute_handler; }

      // Only a TreeComboCommandExecuteHandler is kept; a delegate of any other type is silently
      // replaced with null by the "as" cast.
      set { m_execute_handler = value as TreeComboCommandExecuteHandler; }
    }

    /// <summary>
    /// Gets or sets the can execute handler.
    /// </summary>
    ///
    /// <value>  The can execute handler. </value>

    public override Delegate CanExecuteHandler
    {
      get { return m_can_execute_handler; }

      // As with ExecuteHandler, a delegate of the wrong type clears the handler.
      set { m_can_execute_handler = value as TreeComboCommandCanExecuteHandler; }
    }

    #endregion

    #region Internal Methods

    /// <summary>
    /// 	<para>Invokes the command's execute handler.</para>
    /// </summary>
    ///
    /// <param name="e">    	<para>Command Event argument.</para></param>
    ///
    /// <returns>
    /// 	<para><see langword="true" />, handler invoked, otherwise <see langword="false" />.</para>
    /// </returns>

    protected override bool DoCmd(EventArgs e)
    {
      if (m_execute_handler != null)
      {
        // The cast assumes callers pass a TreeComboCommandEventArgs; Execute always does, but any
        // other EventArgs type would throw InvalidCastException here.
        m_execute_handler(this, (TreeComboCommandEventArgs)e);

        return true;
      }

      return false;
    }

    /// <summary>
    /// Executes the command do update action.
    /// </summary>
    ///
    /// <returns>   True if it succeeds, false if it fails. </returns>

    protected override bool DoUpdate()
    {
      if (m_can_execute_handler != null)
      {
        // The can-execute handler takes only the command; it is expected to update state on it
        // such as TreeIterator or SelectedItem.
        m_can_execute_handler(this);

        return true;
      }

      return false;
    }

    #endregion
  }
}
