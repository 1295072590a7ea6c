/*
 * Abstract base for logic controls with a text label; every Text assignment, even of the same
 * string, is reported to OnLogicChanged as a TextChangeArgs.
 */
using PelvoTor.Gui.Events;
using PelvoTor.Gui.Interface;

namespace PelvoTor.Gui.Logic
{
  public abstract class LogLabeledControl
      : LogControl
  {
    #region Class Members

    private string m_text;

    #endregion // Class Members

    #region Public Properties

    public string Text
    {
      get { return m_text; }
      set
      {
        m_text = value;
        OnLogicChanged(this, new TextChangeArgs(m_text));
      }
    }

    #endregion // Public Properties
  }
}
