/*
 * Wraps a CustomAction for binding, exposing its name as display text and its command unchanged;
 * both getters read the wrapped action on every access.
 */
using System.Timers;
using Autodesk.Pelvotor.Gui.Common.VM;


namespace Autodesk.Pelvotor.Gui.Common.ColumnChooser
{
  public class CustomActionVM : BaseVM
  {
    private CustomAction m_action;

    public CustomActionVM(CustomAction action) : base("CustomActionVM")
    {
      m_action = action;
    }

    public string DisplayText
    {
      get
      {
        return m_action.Name;
      }
    }

    public System.Windows.Input.ICommand Command
    {
      get
      {
        return m_action.Command;
      }
    }
  }
}
