/*
 * Describes a complete command layout: its options, categories, popup menus and command bars, a
 * lookup of a command by Id, and merges with other layouts passed by ref.
 */
using System.Windows.Forms;
namespace Autodesk.Pelvotor.Gui.Interface
{
  public interface ICommandLayout
  {
    ICommandOptions Options { get; }
    CategoryCollection CategoryList { get; }
    PopupMenuCollection PopupList { get; }
    CommandBarCollection CommandBarList { get; }
    IBaseCommandLayout GetCommand(string id);
    void Add(ref ICommandLayout commandLayout);
    void Update(ref ICommandLayout commandLayout);
    void UpdateCustomLayout(ref ICommandLayout baselineCommandLayout);
  }
}
