using System.Drawing;
namespace PelvoTor.Gui.Interface
{
  public interface IMenu : ICommandContainer
  {
    string Text { get; set; }
    void Show(Point pos);
    void Show(Point pos, string title);
    bool IsDynamic { get; set; }
  }
  public interface IToolbar : ICommandContainer
  {
    DockPosition Dock { get; set; }
  }
}
