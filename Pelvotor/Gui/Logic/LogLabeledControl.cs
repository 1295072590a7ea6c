using Autodesk.Pelvotor.Gui.Events;

namespace Autodesk.Pelvotor.Gui.Logic
{
  /// <summary>
  /// A base class for any logical <i>control</i> that displays text.
  /// </summary>
  public abstract class LogLabeledControl : LogControl
  {
    /// <summary>
    /// Gets or sets the text that the control displays.
    /// </summary>
    public string Text
    {
      get
      {
        return m_text;
      }
      set
      {
        // The string comparison is by value, so only real text changes are sent.
        if (m_text != value)
        {
          m_text = value;
          TextChangeArgs args = new TextChangeArgs(m_text);
          this.OnLogicChanged(this, args);
        }
      }
    }
    string m_text;

    /// <summary>
    /// Default Constructor
    /// </summary>
	protected LogLabeledControl()
		: base()
    {
    }
  }
}
