using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui.Command
{
  /// <summary>
  /// Defines a command that the client may execute but not undo (the older plug-ins are handed it as their IGUICommand).
  /// </summary>

  public class ToggleCommand : BaseCommand, IToggleCommand, PelvoTor.api.v0600.IGUICommand, PelvoTor.api.v0000.IGUICommand
  {
    /// <summary>
    /// The command's toggle on or off.
    /// </summary>
    private bool m_on;

    /// <summary>
    /// The command's shortcut.
    /// </summary>
    private NWShortcut m_shortcut;

    /// <summary>
    /// The window types.
    /// </summary>
    private List<string> m_window_types;

    /// <summary>
    /// The large icon.
    /// </summary>
    private Uri m_large_icon;

    /// <summary>
    /// The icon.
    /// </summary>
    private Uri m_icon;

    /// <summary>
    /// The command's execute handler.
    /// </summary>
    private CommandExecuteHandler m_execute_handler;

    /// <summary>
    /// The command's can execute handler.
    /// </summary>
    private CommandCanExecuteHandler m_can_execute_handler;

    /// <summary>
    /// The is ribbon command.
    /// </summary>
    private bool m_is_ribbon_command;

    /// <summary>
    /// The ribbon tab.
    /// </summary>
    private string m_ribbon_tab;

    /// <summary>
    /// The ribbon panel.
    /// </summary>
    private string m_ribbon_panel;

    /// <summary>
    /// The command's accelerator key.
    /// </summary>
    private char m_accelerator_key;

    /// <summary>
    /// Initializes a new instance of the ToggleCommand class.
    /// </summary>
    ///
    /// <param name="id">   The command id. </param>
    
    internal ToggleCommand(string id) : base(id) 
    {
    }

    #region IGUICommand

    /// <summary>
    /// Executes the command.
    /// </summary>
    ///
    /// <param name="parameter">    Specifies other information to the command (reserved). </param>
    /// <param name="context">      LcUCIPExecution context. </param>

   public void Execute(object parameter, LcUCIPExecutionContext context)
   {
      // The parameter argument is not passed on; the handler receives only the command itself, so
      // null is given as the event argument.
      ExecuteCommand(null, context);    
   }

    /// <summary>
    /// Query if the command can be executed.
    /// </summary>
    ///
    /// <param name="parameter">        Information describing the parameter. </param>
    /// <param name="toggledOn">        The toggled on. </param>
    /// <param name="configId">         Identifier for the configuration.  </param>
    ///
    /// <returns>   True if it can execute, false if not. </returns>

   public bool CanExecute(object parameter, out bool toggledOn, out int configId)
   {
      // The handler update runs before On and ConfigId are read, so a can-execute handler that
      // changes them is reflected in the values returned here.
      bool executable = CanExecuteCommand();

      toggledOn = On;
      configId = ConfigId;

      return executable;
   }

    #endregion

    #region IToggleCommand

    /// <summary>
    /// Gets or sets a value indicating whether this object toggles.
    /// </summary>
    ///
    /// <value>  True if toggles, false if not. </value>
    
    public bool Toggles
    {
      // This flag is independent of On; nothing in this class consults it when executing or
      // reporting state.
      get;
      set;
    }

    /// <summary>
    /// Gets or sets a value indicating whether this object is on.
    /// </summary>
    ///
    /// <value>  True if on, false if not. </value>
    
   public bool On
    {
      get { return m_on; }

      set
      {
        // The comparison only avoids a redundant write; unlike TreeIterator, changing On does not
        // bump the configuration id.
        if (m_on != value)
        {
          m_on = value;
        }
      }
    }

    /// <summary>
    /// Gets or sets the shortcut.
    /// </summary>
    ///
    /// <value>  The shortcut. </value>
    
    public NWShortcut Shortcut
    {
      get { return m_shortcut; }

      set { m_shortcut = value; }
    }

    /// <summary>
    /// Gets or sets the window types.
    /// </summary>
    ///
    /// <value>  The window types. </value>
    
    public List<string> WindowTypes
    {
      get { return m_window_types; }

      set { m_window_types = value; }
    }

    /// <summary>
    /// Gets or sets the large icon.
    /// </summary>
    ///
    /// <value>  The large icon. </value>

    public Uri LargeIcon
    {
      get { return m_large_icon; }

      set { m_large_icon = value; }
    }

    /// <summary>
    /// Gets or sets the icon.
    /// </summary>
    ///
    /// <value>  The icon. </value>
    
    public Uri Icon
    {
      get { return m_icon; }

      set { m_icon = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this object is ribbon command.
    /// </summary>
    ///
    /// <value>  True if this object is ribbon command, false if not. </value>

    public bool IsRibbonCommand
    {
      get { return m_is_ribbon_command; }

      set { m_is_ribbon_command = value; }
    }

    /// <summary>
    /// Gets or sets the ribbon tab.
    /// </summary>
    ///
    /// <value>  The ribbon tab. </value>

    public string RibbonTab
    {
      get { return m_ribbon_tab; }

      set { m_ribbon_tab = value; }
    }

    /// <summary>
    /// Gets or sets the ribbon panel.
    /// </summary>
    ///
    /// <value>  The ribbon panel. </value>

    public string RibbonPanel
    {
      get { return m_ribbon_panel; }

      set { m_ribbon_panel = value; }
    }

    /// <summary>
    /// Gets or sets the accelerator.
    /// </summary>
    ///
    /// <value>  The accelerator. </value>
    
    public char Accelerator
    {
      get { return m_accelerator_key; }

      set { m_accelerator_key = value; }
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

      // A delegate of any other type becomes null here because of the "as" cast, so a mismatched
      // handler is dropped and DoCmd returns false instead of throwing.
      set { m_execute_handler = value as CommandExecuteHandler; }
    }

    /// <summary>
    /// Gets or sets the can execute handler.
    /// </summary>
    ///
    /// <value>  The can execute handler. </value>

    public override Delegate CanExecuteHandler
    {
      get { return m_can_execute_handler; }

      // Same rule as ExecuteHandler: only a CommandCanExecuteHandler is kept, any other delegate
      // type clears the handler.
      set { m_can_execute_handler = value as CommandCanExecuteHandler; }
    }

    /// <summary>
    /// Returns the largest available icon
    /// </summary>

    public Uri LargestIcon
    {
      // Falls back to the small icon when no large one is set; returns null only when both are
      // null.
      get { return (LargeIcon != null) ? LargeIcon : Icon; }
    }
    
    /// <summary>
    /// Returns the smallest available icon
    /// </summary>

    public Uri SmallestIcon
    {
      // Mirror of LargestIcon: prefers the small icon and falls back to the large one.
      get { return (Icon != null) ? Icon : LargeIcon; }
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
      // The event argument is ignored because the toggle handler takes only the command; the
      // return value tells the caller whether any handler ran.
      if( m_execute_handler != null )
      {
        m_execute_handler(this);
        return true;
      }

      return false;
    }

    /// <summary>
    /// Executes on the command update.
    /// </summary>
    ///
    /// <returns>   True if it succeeds, false if it fails. </returns>

   protected override bool DoUpdate()    
    {
      // Returning false with no handler lets the caller tell "no update logic" apart from an
      // update that ran.
      if( m_can_execute_handler != null )
      {
        m_can_execute_handler(this);
        return true;
      }

      return false;
    }

    #endregion
  }
}
