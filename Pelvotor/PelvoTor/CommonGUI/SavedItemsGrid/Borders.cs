/*
 * Static brushes and pens in system colours for painting grid cells. DrawBackground fills
 * everything except the last pixel row and column. It uses the highlight colour when selected and
 * focused, a light colour when selected without focus, and the window colour otherwise. DrawBorder
 * draws lines along that last row and column and, unless the cell is highlighted, an inner light
 * rectangle.
 */
using System.Drawing;

namespace PelvoTor.CommonGUI.SavedItemsGrid
{
public static class Borders
{
    static Brush s_background = new SolidBrush(Color.FromKnownColor(KnownColor.Window));
    static Brush s_selected = new SolidBrush(Color.FromKnownColor(KnownColor.Highlight));
    static Brush s_selected_unfocus = new SolidBrush(Color.FromKnownColor(KnownColor.ControlLight));
    static Pen s_inner_border = new Pen(Color.FromKnownColor(KnownColor.ControlLightLight));
    static Pen s_border = new Pen(Color.FromKnownColor(KnownColor.Control));
    public static void DrawBorder(Graphics gr, Rectangle cellRect, bool highlighted)
    {
        // Right and Bottom lie one pixel past the cell. For a 10x10 cell at 0,0, the border lines
        // therefore run at x=9 and y=9.
        Point bottom_right = new Point(cellRect.Right - 1, cellRect.Bottom - 1);

        gr.DrawLine(s_border, cellRect.Left, bottom_right.Y, bottom_right.X, bottom_right.Y);
        gr.DrawLine(s_border, bottom_right.X, cellRect.Top, bottom_right.X, bottom_right.Y);
        // DrawRectangle with Width-2 covers x from 0 to 8 for a 10-wide cell, stopping just inside
        // the border lines.
        if (!highlighted)
            gr.DrawRectangle(s_inner_border, cellRect.Left, cellRect.Top, cellRect.Width - 2, cellRect.Height - 2);
    }
    public static void DrawBackground(Graphics gr, Rectangle cellRect, bool selected, bool focus)
    {
        Rectangle back = new Rectangle(cellRect.Location, new Size(cellRect.Width - 1, cellRect.Height - 1));
        gr.FillRectangle(selected ? 
            (focus ? s_selected : s_selected_unfocus)
            : s_background,
            back);
    }
}

}
