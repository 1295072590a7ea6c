// Stand-in for Syncfusion.Windows.Forms.Tools.DockingStyle (the WinForms docking sides).
namespace Syncfusion.Windows.Forms.Tools
{
    public enum DockingStyle
    {
        Top,
        Bottom,
        Left,
        Right,
        Fill,
        Tabbed,
        None
    }
}
