/*
 * Display options for command bars: icon size, full menus and their delay, tooltips, shortcuts in
 * tooltips and menu animation.
 */
namespace PelvoTor.Gui.Interface
{
  public interface ICommandOptions
  {
    bool LargeIcons { get; set; }
    bool FullMenus { get; set; }
    bool FullMenuDelay { get; set; }
    bool ShowTooltips { get; set; }
    bool ShortcutsInTooltips { get; set; }
    NWDropDownStyle MenuAnimation { get; set; }
  }
}
