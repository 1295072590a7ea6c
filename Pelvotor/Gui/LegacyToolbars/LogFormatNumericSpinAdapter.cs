using System.Windows.Forms;

using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Utilities;

using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui.LegacyToolbars
{
  using LcOaUnitProps = PelvoTor.clr.LcOaUnitProps;
  /// <summary>
  /// Control adapter that interfaces with a LogFormatNumericSpin gui control.
  /// Used to corresponds to the IFloatCommand.
  /// </summary>
  public class LogFormatNumericSpinAdapter : IToolbarControlAdapter
  {
    IFloatCommand m_logCmd;
    LogFormatNumericSpin m_spin_ctrl;
    int m_configId;
    bool m_change_guard = false;

    //
    // IToolbarControlAdapter Interface
    //
    #region IToolbarControlAdapter Interface

    /// <summary>
    /// Sets the toolbar command, validating type of gui and logical commands.
    /// </summary>
    /// <param name="toolbarCommand"></param>
    /// <param name="logicalCommand"></param>
    public void Initialize(IToolbarCommand toolbarCommand, IBaseCommand logicalCommand)
    {
      m_logCmd = logicalCommand as IFloatCommand;
      m_spin_ctrl = toolbarCommand.InputControl as LogFormatNumericSpin;
      m_spin_ctrl.ValueChanged += OnValueChanged;
      m_spin_ctrl.AutoSize = false;
    }

    /// <summary>
    /// Forces an update on the control set. Called by plugin runtimes when app state changes.
    /// </summary>
    public void Update()
    {
      double value = 0;
      int configId;

      // Raised before querying the command so that setting the spin value below does not raise
      // ValueChanged back into Execute and echo the value to the command.
      m_change_guard = true;

      m_logCmd.CanExecute(this, out value, out configId);

      // m_configId starts at 0, so the range is rebuilt on the first update only if the command
      // reports a non-zero config id.
      if(configId != m_configId)  // rebuilds unit range
      {
        // The range and mode must be set before Value, or the new value could be clamped to the
        // old range.
        RebuildGUI();
        m_configId = configId;
      }

      m_spin_ctrl.Value = value;
      // Not reset if CanExecute or RebuildGUI throws, which would leave later user edits ignored.
      m_change_guard = false;
    }
    #endregion
    #region Custom Handlers
    private void OnValueChanged(double newValue)
    {
      // Ignores changes caused by Update itself, so only user edits reach the command.
      if (m_change_guard) // update in progress?
        return;
      
      if (m_logCmd != null)
      {
        m_logCmd.Execute(
          this,
          newValue,
          NumericCommandEventType.Change,
          LcUCIPExecutionContext.LcUCIPExecutionContext_MouseControl);
      }
    }
    #endregion
    #region Helper Functions

    /// <summary>
    /// Update the gui control according to command ui configuration
    /// Works when only control handling changes in the future, else the configId should be part of all gui relevant queries
    /// </summary>
    private void RebuildGUI()
    {
      // Rebuilt only when the config id changes; any other control setting that varies with
      // configuration must be added here to stay in step.
      m_spin_ctrl.Mode = m_logCmd.UnitMode;
      m_spin_ctrl.SetRange(m_logCmd.DisplayMinRange,
          m_logCmd.DisplayMaxRange, m_logCmd.DisplayStep, LcOaUnitProps.GetDecimalPlacesPref());
    }
    #endregion
  }
}
