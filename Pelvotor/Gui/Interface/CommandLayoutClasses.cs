using System.Windows.Forms;
using System.Drawing;
namespace Autodesk.Pelvotor.Gui.Interface
{
  public interface IBaseCommandLayout
  {
    string Id { get; }
    bool AllowCustomize { get; set; }
    string Text { get; set; }
    char Accelerator { get; set; }
    string Icon { get; set; }
    string Shortcut { get; set; }
    bool Toggle { get; set; }
    string HelpFile { get; set; }
    string HelpID { get; set; }
    bool Extended { get; set; }
    string ControlClass { get; set; }
    ControlCommandType ControlType { get; set; }
    /// <summary>
    /// Commands that extend this command, in a keyed collection of references.
    /// </summary>
    CommandRefCollection ExtensionCommands { get; }
    void AddExtension(IBaseCommandLayout cmd);
  }
  public interface ICommandContainerLayout
  {
    string Id { get; }
    string Text { get; set; }
    ICommandRef Add(IBaseCommandLayout cmd);
    ICommandRef Add(IPopupMenuLayout popup);
    CommandRefCollection Commands { get; }
  }
#if OLDER_COPY // older copy of ICommandBarLayout: the newer one (ICommandBarLayout.cs) is built
  public interface ICommandBarLayout : ICommandContainerLayout
  {
    string Title { get; set; }
    /// <summary>
    /// Dock together with Row and Position place the bar; FloatSize applies when the bar is not
    /// docked.
    /// </summary>
    DockPosition Dock { get; set; }
    int Row { get; set; }
    Point Position { get; set; }
    Size FloatSize { get; set; }
    bool Visible { get; set; }
    NWCommandType BarType { get; }
  }
#endif
#if OLDER_COPY // older copy of IPopupMenuLayout: the newer one (IPopupMenuLayout.cs) is built
  public interface IPopupMenuLayout : ICommandContainerLayout
  {
    bool AllowCustomize { get; set; }
    ButtonMenuStyle ButtonMenu { get; set; }
    char Accelerator { get; set; }
    string Icon { get; set; }
  }
#endif
}
