/*
 * Paints the background and edge lines of a saved-items grid cell in system colours, using brushes
 * and pens created once and shared by every call. DrawBackground fills all of the cell except its
 * last pixel column and row, and DrawBorder draws its lines into exactly that column and row, so
 * together they cover the cell without overlapping.
 */
using System.Drawing;

namespace Autodesk.Pelvotor.Gui.Common.SavedItemsGrid
{
    public static class Borders
    {
        public static void DrawBorder(System.Drawing.Graphics gr, System.Drawing.Rectangle cellRect, bool highlighted)
        {
            // Right and Bottom lie just outside the rectangle, so subtracting one gives the last
            // pixel inside it; a cell at X 0 with width 20 gets its right line at X 19.
            var bottomright = new System.Drawing.Point(cellRect.Right - 1, cellRect.Bottom - 1);
            gr.DrawLine(s_border, cellRect.Left, bottomright.Y, bottomright.X, bottomright.Y);
            gr.DrawLine(s_border, bottomright.X, cellRect.Top, bottomright.X, bottomright.Y);

            // An unhighlighted cell also gets a lighter inner frame; a width of Width - 2 puts its
            // right edge at Right - 2, one pixel inside the outer line.
            if (!highlighted)
                gr.DrawRectangle(s_inner_border, cellRect.Left, cellRect.Top, cellRect.Width - 2, cellRect.Height - 2);
        }

        public static void DrawBackground(System.Drawing.Graphics gr, System.Drawing.Rectangle cellRect, bool selected, bool focus)
        {
            var bg_rect = new System.Drawing.Rectangle(cellRect.Location,
                new System.Drawing.Size(cellRect.Width - 1, cellRect.Height - 1));
            gr.FillRectangle(selected ? (focus ? s_selected : s_selected_unfocus) : s_background, bg_rect);
        }

        #region Member Variables

        private static System.Drawing.Brush s_background =
            new System.Drawing.SolidBrush(
                System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Window));

        private static System.Drawing.Brush s_selected =
            new System.Drawing.SolidBrush(
                System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Highlight));

        private static System.Drawing.Brush s_selected_unfocus =
            new System.Drawing.SolidBrush(
                System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.ControlLight));

        private static Pen s_inner_border = 
            new System.Drawing.Pen(
                System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.ControlLightLight));

        private static Pen s_border =
            new System.Drawing.Pen(
                System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Control));

        #endregion // Member Variables
    }
}
