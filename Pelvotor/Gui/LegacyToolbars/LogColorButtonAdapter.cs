/*
 * Connects a toolbar color button to a color command in both directions. Update pushes the
 * command's current color into the button, and a user change of the button's color executes the
 * command with that color. Initialize must run first, since it sets both fields and subscribes to
 * the button's change event.
 */
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Events;
using System.Drawing;

namespace Autodesk.Pelvotor.Gui.LegacyToolbars
{
  public class LogColorButtonAdapter : IToolbarControlAdapter
  {
    private IColorCommand m_logCmd = null;
    private LogColorButton m_colorButton = null;
    /// <summary>
    /// Set while Update writes the button's color, so the change event that this write raises does
    /// not execute the command again.
    /// </summary>
    private bool m_changing = false;

    public void Initialize(IToolbarCommand toolbarCommand, IBaseCommand logicalCommand)
    {
      m_logCmd = logicalCommand as IColorCommand;
      m_colorButton = toolbarCommand.InputControl as LogColorButton;
      m_colorButton.SelectedColorChanged +=
              new ColorChangeArgs.Handler(m_colorButton_SelectedColorChanged);
    }

    public void Update()
    {
      Color color;
      int likelihood;
      m_logCmd.CanExecute(this, out color, out likelihood);

      m_changing = true;
      m_colorButton.SelectedColor = color;
      m_changing = false;
    }

    void m_colorButton_SelectedColorChanged(object sender, ColorChangeArgs e)
    {
      if (!m_changing && m_logCmd != null)
      {
        Color color = m_colorButton.SelectedColor;
        m_logCmd.Execute(this, color, Api.Interop.LcUCIPExecutionContext.LcUCIPExecutionContext_ButtonClick);
      }
    }
  }
}
