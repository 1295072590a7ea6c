using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Logic
{
  /// <summary>
  /// An implementation of <see cref="LogLabeledControl"/> that appears with a frame which optionally has a caption.
  /// </summary>
  public class LogGroupBox : LogLabeledControl
  {
    /// <summary>
    /// default constructor
    /// </summary>
    public LogGroupBox()
    {
      InitControls();
    }

    /// <summary>
    /// Initialises a new instance of the class with the required display text (caption).
    /// </summary>
    public LogGroupBox(string caption)
      : this()
    {
      Text = caption;
    }

    /// <summary>
    /// Create the child control.
    /// </summary>
    private void InitControls()
    {
      m_inside_box = new LogContainer();
      m_inside_box.Name = "m_inside_box";
      m_inside_box.OverrideHelpEvent += OnChildHelpRequest;
    }

    /// <summary>
    /// Gets a container representing the contents of the group box.
    /// </summary>
    /// <remarks>You can rely on this member's persistence for the lifetime of
    /// an instance of the <see cref="LogGroupBox"/> class.</remarks>
    public LogContainer Contents
    {
      get
      {
        return m_inside_box;
      }
    }

    /// <summary>
    /// Handle help-click event for child container.
    /// </summary>
    /// <param name="sender">child container</param>
    private void OnChildHelpRequest(IHelp sender, OverrideHelpArgs e)
    {
      // Another handler has already answered the help request.
      if (e.Handled)
      {
        return;
      }

      // If child container neither has help file nor ID, use group-box help instead.
      if (sender.HelpFile == string.Empty || string.IsNullOrEmpty(sender.HelpID))
      {
        ShowHelp();
        e.Handled = true;
      }
    }

    private LogContainer m_inside_box;
  }
}
