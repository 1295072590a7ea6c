using System.Drawing;
namespace Autodesk.Pelvotor.Gui.Interface
{
  public interface IMenu : ICommandContainer
  {
    string Text { get; set; }
  }
#if OLDER_COPY // older copy of IToolbar: the newer one (IToolbar.cs) is built
  public interface IToolbar : ICommandContainer
  {
    DockPosition Dock { get; set; }
  }
#endif
}
