/*
 * Draws a small floating toolbar of image buttons next to a click point in a view and hit-tests
 * window points against it. Render stores the button list, its count and the click point, and
 * every layout helper derives positions from those fields, so GetActiveButtonByPoint matches the
 * last rendered bar. The bar is made of a left margin, a strip of equal-width buttons and a right
 * margin. It is placed at the first of four spots around the click point that fits inside the
 * view. Each image file is loaded and registered once, in a static cache shared by all instances.
 */
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Utilities;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
    using View = Autodesk.Pelvotor.Api.View;
    /// <summary>
    /// One toolbar entry: IsEnabled picks between the two image names and the background, and
    /// decides whether a hit counts in GetActiveButtonByPoint.
    /// </summary>
    public class CanvasButton
    {
        public string ButtonImage { get; set; }
        public string ButtonDisableImage { get; set; }
        public bool IsEnabled { get; set; }
    }

    public class TakeoffFloatBarRender
    {
        /// <summary>
        /// Registered texture index plus the bitmap's size, as cached by GetImageHeader.
        /// </summary>
        public class ImageHeader
        {
            public int ImageIndex { get; set; }
            public int Width { get; set; }
            public int Height { get; set; }
        }

        /// <summary>
        /// Window-space rectangle given by its lower-left corner and size.
        /// </summary>
        public class ButtonRect
        {
            public Point2D LowerLeft { get; set; }
            public double Width { get; set; }
            public double Height { get; set; }
        }

        Point2D m_window_space_click_point;
        int m_bar_x_offset;
        int m_bar_y_offset;
        /// <summary>
        /// Fixed bar geometry: a 38-high bar of 32-wide buttons between two 3-wide margins.
        /// </summary>
        int m_bar_height = 38;
        int m_bar_button_width = 32;
        int m_bar_margin_width = 3;
        List<CanvasButton> m_buttons;
        /// <summary>
        /// Copy of m_buttons.Count taken in Render; layout reads this value, so it keeps the old
        /// count until the next Render.
        /// </summary>
        int m_button_num;

        /// <summary>
        /// Offsets are the gap between the click point and the nearest bar corner, applied on
        /// whichever side of the point the bar ends up.
        /// </summary>
        public TakeoffFloatBarRender(int bar_x_offset, int bar_y_offset)
        {
            m_bar_x_offset = bar_x_offset;
            m_bar_y_offset = bar_y_offset;
        }

        /// <summary>
        /// Rectangles are recomputed from the last Render's state. X is half-open, so a point on a
        /// shared edge belongs to the right-hand button, while Y includes both edges. A disabled
        /// button still sets the index but returns false; with no rendered click point the list is
        /// empty and -1 remains.
        /// </summary>
        public bool GetActiveButtonByPoint(View view, Point2D window_point, out int active_button_index)
        {
            active_button_index = -1;
            List<ButtonRect> rects = GetButtonRects(view);

            for (int i = 0; i < rects.Count; ++i)
            {
                ButtonRect rect = rects[i];
                if (window_point.X >= rect.LowerLeft.X && window_point.X < rect.LowerLeft.X + rect.Width &&
                    window_point.Y >= rect.LowerLeft.Y && window_point.Y <= rect.LowerLeft.Y + rect.Height)
                {
                    active_button_index = i;
                    return m_buttons[active_button_index].IsEnabled;
                }
            }

            return false;
        }

        public void Render(ITakeoffGraphics graphics, List<CanvasButton> buttons,
                                                      int active_button_index,
                                                      Point2D window_space_click_point)
        {
            // Every layout helper reads these fields, so they must be set before any rectangle is
            // computed.
            m_buttons = buttons;
            m_button_num = m_buttons.Count;
            m_window_space_click_point = window_space_click_point;

            graphics.BeginWindowContext();
            ButtonRect left_margin = GetLeftMarginRect(graphics.View);
            ButtonRect right_margin = GetRightMarginRect(graphics.View);
            ButtonRect buttons_rect = GetButtonsRect(graphics.View);

            // The margins and center strip form the bar body; the per-button images come after so
            // they draw on top.
            RenderRectWithTexture("quickpickbar_left.png", graphics, left_margin, 1);
            RenderRectWithTexture("quickpickbar_right.png", graphics, right_margin, 1);
            RenderRectWithTexture("quickpickbar_center.png", graphics, buttons_rect, 1);

            List<ButtonRect> buttons_rects = GetButtonRects(graphics.View);

            for (int i = 0; i < m_button_num; ++i)
            {
                CanvasButton cur_button = m_buttons[i];
                ButtonRect cur_rect = buttons_rects[i];

                string ButtonImage = cur_button.IsEnabled ? cur_button.ButtonImage : cur_button.ButtonDisableImage;

                // Disabled takes priority over hover, so a disabled button under the cursor still
                // gets the disabled background.
                string bk_image = "quickpickbar_normal.png";
                if (cur_button.IsEnabled == false)
                {
                    bk_image = "quickpickbar_disabled.png";
                }
                else if(i == active_button_index)
                {
                    bk_image = "quickpickbar_hover.png";
                }

                // Background first, then the icon over it in the same rectangle.
                RenderRectWithTexture(bk_image, graphics, cur_rect, 1);
                RenderRectWithTexture(ButtonImage, graphics, cur_rect, 1);
            }

            graphics.EndWindowContext();
        }

        /// <summary>
        /// On a cache miss, the file is found, loaded and registered. A negative index from
        /// RegisterBitmap returns null without caching, so a later call tries again.
        /// </summary>
        public static ImageHeader GetImageHeader(string imageFileName)
        {
            ImageHeader header;
            if (!m_image_file_map.TryGetValue(imageFileName, out header))
            {
                string path;
                ImageUtils.FindImage(imageFileName, out path);

                System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(path);

                int image_index = Application.RegisterBitmap(bitmap);

                if (image_index < 0)
                {
                    return null;
                }

                header = new ImageHeader();
                header.ImageIndex = image_index;
                header.Width = bitmap.Width;
                header.Height = bitmap.Height;
                m_image_file_map.Add(imageFileName, header);
            }
            return header;
        }

        /// <summary>
        /// Draws the whole image stretched over the rectangle as one textured quad at the given
        /// alpha; returns false without drawing if the image could not be registered.
        /// </summary>
        public static bool RenderRectWithTexture(string imageFileName, ITakeoffGraphics graphics, ButtonRect rect, double alpha)
        {
            ImageHeader imgHeader = TakeoffFloatBarRender.GetImageHeader(imageFileName);
            if (imgHeader == null)
            {
                return false;
            }

            Point2D lower_left = rect.LowerLeft;
            double width = rect.Width;
            double height = rect.Height;

            graphics.Color(Autodesk.Pelvotor.Api.Color.White, alpha);
            double z = 0;
            graphics.SetTexture(imgHeader.ImageIndex);
            graphics.BeginPolygon(VertexProperties.TextureCoordU);
            // Texture corners (0,0), (1,0), (1,1), (0,1) pair with the lower-left, lower-right,
            // upper-right and upper-left vertices, in that order.
            graphics.TextureCoord(new Point2D(0.0, 0.0));
            graphics.Vertex(new Point3D(lower_left.X, lower_left.Y, z));
            graphics.TextureCoord(new Point2D(1.0, 0.0));
            graphics.Vertex(new Point3D(lower_left.X + width, lower_left.Y, z));
            graphics.TextureCoord(new Point2D(1.0, 1.0));
            graphics.Vertex(new Point3D(lower_left.X + width, lower_left.Y + height, z));
            graphics.TextureCoord(new Point2D(0.0, 1.0));
            graphics.Vertex(new Point3D(lower_left.X, lower_left.Y + height, z));
            graphics.EndPolygon();
            graphics.SetTexture(-1);
            return true;
        }

        /// <summary>
        /// Edges lying exactly on 0 or on the view size still count as inside.
        /// </summary>
        private bool IsBarTotallyInView(View view, Point2D lower_left)
        {
            Point2D upper_right = new Point2D(lower_left.X + this.GetBarWidth(), lower_left.Y + m_bar_height);

            if (upper_right.X > view.Width || upper_right.Y > view.Height || lower_left.X < 0 || lower_left.Y < 0)
            {
                return false;
            }
            else
            {
                return true;
            }

        }

        /// <summary>
        /// Example with 3 buttons (bar 102 by 38), offsets (10,10) and a click at (700,500) in an
        /// 800 by 600 view: (710,510) and (710,452) both reach x=812, past 800, so the third
        /// candidate (588,510) is used. If no candidate fits, the first is returned even though it
        /// overflows.
        /// </summary>
        private Point2D GetLowerLeftOfBar(View view)
        {
            double bar_width = GetBarWidth();


            //从右到左，从下往上依次偏移位置，知道找到一个可以显示bar的位置
            Point2D pos = m_window_space_click_point;
            Point2D test_lower_left = new Point2D(pos.X + m_bar_x_offset, pos.Y + m_bar_y_offset);
            if (IsBarTotallyInView(view, test_lower_left))
            {
                return test_lower_left;
            }

            test_lower_left = new Point2D(pos.X + m_bar_x_offset, pos.Y - m_bar_y_offset - m_bar_height);
            if (IsBarTotallyInView(view, test_lower_left))
            {
                return test_lower_left;
            }

            test_lower_left = new Point2D(pos.X - m_bar_x_offset - bar_width, pos.Y + m_bar_y_offset);
            if (IsBarTotallyInView(view, test_lower_left))
            {
                return test_lower_left;
            }

            test_lower_left = new Point2D(pos.X - m_bar_x_offset - bar_width, pos.Y - m_bar_y_offset - m_bar_height);
            if (IsBarTotallyInView(view, test_lower_left))
            {
                return test_lower_left;
            }

            return new Point2D(pos.X + m_bar_x_offset, pos.Y + m_bar_y_offset);
        }


        /// <summary>
        /// Two margins plus one width per button; for 3 buttons that is 6 + 96 = 102.
        /// </summary>
        private double GetBarWidth()
        {
            return m_bar_margin_width * 2 + m_bar_button_width * m_button_num;
        }

        /// <summary>
        /// Each helper recomputes the bar position, which stays the same while the render state is
        /// unchanged.
        /// </summary>
        private Point2D GetLowerLeftOfFirstButton(View view)
        {
            Point2D lower_left = this.GetLowerLeftOfBar(view);
            return new Point2D(lower_left.X + m_bar_margin_width, lower_left.Y);
        }

        private Point2D GetLowerLeftOfRightMargin(View view)
        {
            Point2D lower_left = this.GetLowerLeftOfBar(view);
            // The right margin starts after the left margin and all buttons, e.g. 3 + 96 = 99 past
            // the bar's left edge for 3 buttons.
            return new Point2D(lower_left.X + m_bar_margin_width + m_bar_button_width * m_button_num, lower_left.Y);
        }

        private ButtonRect GetLeftMarginRect(View view)
        {
            ButtonRect left_margin_rect = new ButtonRect();
            left_margin_rect.LowerLeft = this.GetLowerLeftOfBar(view);
            left_margin_rect.Width = m_bar_margin_width;
            left_margin_rect.Height = m_bar_height;
            return left_margin_rect;
        }

        private ButtonRect GetRightMarginRect(View view)
        {
            ButtonRect right_margin_rect = new ButtonRect();
            right_margin_rect.LowerLeft = this.GetLowerLeftOfRightMargin(view);
            right_margin_rect.Width = m_bar_margin_width;
            right_margin_rect.Height = m_bar_height;
            return right_margin_rect;
        }

        private ButtonRect GetButtonsRect(View view)
        {
            ButtonRect buttons_rect = new ButtonRect();
            buttons_rect.LowerLeft = this.GetLowerLeftOfFirstButton(view);
            buttons_rect.Width = m_bar_button_width * m_button_num;
            buttons_rect.Height = m_bar_height;
            return buttons_rect;
        }

        /// <summary>
        /// Returns no rectangles until Render has supplied a click point; otherwise the buttons are
        /// laid left to right without gaps, starting just after the left margin.
        /// </summary>
        public List<ButtonRect> GetButtonRects(View view)
        {
            List<ButtonRect> rects = new List<ButtonRect>();

            if (m_window_space_click_point == null)
            {
                return rects;
            }

            Point2D first_button_lower_left = GetLowerLeftOfFirstButton(view);
            double offset = 0;
            for (int i = 0; i < m_button_num; ++i)
            {
                Point2D lower_left = new Point2D(first_button_lower_left.X + offset, first_button_lower_left.Y);
                ButtonRect rect = new ButtonRect();
                rect.LowerLeft = lower_left;
                rect.Width = m_bar_button_width;
                rect.Height = m_bar_height;
                rects.Add(rect);
                offset += rect.Width;
            }

            return rects;
        }


        /// <summary>
        /// Static, so a registered image is shared by every bar instance and is never removed here.
        /// </summary>
        static Dictionary<string, ImageHeader> m_image_file_map = new Dictionary<string, ImageHeader>();

    }//end class TakeoffFloatBarRender


}
