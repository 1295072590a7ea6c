using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Events;

namespace Autodesk.Pelvotor.Gui.Logic
{
  /// <summary>
  /// A control to display text.
  /// </summary>
  public class LogLabel : LogLabeledControl
  {
    /// <summary>
    /// Gets or sets the horizontal alignment of the label contents.
    /// </summary>
    /// <value>The align text.</value>
    public AlignH AlignText
    {
      get
      {
        return m_text_align;
      }
      set
      {
        // Unlike Text, this notifies on every assignment, even when the value is unchanged.
        m_text_align = value;
        TextAlignArgs args = new TextAlignArgs(m_text_align);
        this.OnLogicChanged(this, args);
      }
    }


    /// <summary>
    /// Default Constructor
    /// </summary>
    public LogLabel()
      : base()
    {
    }

    private AlignH m_text_align;
  }
}
