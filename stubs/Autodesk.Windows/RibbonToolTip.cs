// Stand-in for Autodesk.Windows.RibbonToolTip: a tooltip object kept in the application's resources
// and shown as a control's ToolTip; the program writes the command's shortcut text onto it.
namespace Autodesk.Windows
{
    public class RibbonToolTip
    {
        /// <summary>The keyboard shortcut shown with the tooltip.</summary>
        public string Shortcut { get; set; }
    }
}
