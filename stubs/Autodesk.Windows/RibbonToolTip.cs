// Stand-in for Autodesk.Windows.RibbonToolTip: a tooltip object kept in the application's resources
// and shown as a control's ToolTip; the program writes the command's shortcut text onto it.
namespace Autodesk.Windows
{
    public class RibbonToolTip
    {
        /// <summary>The keyboard shortcut shown with the tooltip.</summary>
        public string Shortcut { get; set; }

        /// <summary>The tooltip's heading, the command's name.</summary>
        public string Title { get; set; }

        /// <summary>The tooltip's text below the heading.</summary>
        public object Content { get; set; }
    }
}
