namespace Autodesk.Pelvotor.Clash
{
    using Autodesk.Pelvotor.Api.Clash;
    using Autodesk.Pelvotor.Gui.ToolkitWrappers;
    using Syncfusion.UI.Xaml.Grid;
    using Syncfusion.Windows.Controls.Cells;
    using Syncfusion.Windows.Controls.Grid;
    using Syncfusion.Windows.Controls.Scroll;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// The custom column style information has to be the same for each
    /// NWGridTreeControl, so a static utility class containing helper methods
    /// is used to apply the static style information to the GridTreeControl.
    /// </summary>
    internal static class ClashGridTreeStyler
    {
        #region Custom UI Element properties

        /// <summary>
        /// Background and text colour for result rows that sit inside a group.
        /// </summary>
        private static readonly SolidColorBrush GROUPED_BG_COLOR =
            new SolidColorBrush(Color.FromArgb(255, 245, 245, 245));

        private static readonly SolidColorBrush GROUPED_FG_COLOR =
            new SolidColorBrush(Color.FromArgb(255, 51, 51, 51));

        private static readonly SolidColorBrush GLYPH_FILL_DEFAULT_CLOSED =
            new SolidColorBrush(Colors.White);

        private static readonly SolidColorBrush GLYPH_FILL_DEFAULT_OPENED =
            new SolidColorBrush(Color.FromArgb(255, 102, 102, 102));
            
        private static readonly SolidColorBrush GLYPH_FILL_HOVER =
            new SolidColorBrush(Color.FromArgb(255, 94, 156, 217));

        private static readonly SolidColorBrush GLYPH_STROKE_DEFAULT =
            new SolidColorBrush(Colors.Black);            

        private static readonly SolidColorBrush GLYPH_STROKE_HOVER =
            new SolidColorBrush(Color.FromArgb(255, 1, 40, 80));

        /// <summary>
        /// The glyph is 14 units tall; the triangle is 8 tall and 4 wide and is centred vertically,
        /// starting 14/2 - 8/2 = 3 units below the glyph's start point.
        /// </summary>
        private const int GLYPH_HEIGHT = 14;
        private const int TRIANGLE_HEIGHT = 8;
        private const int TRIANGLE_WIDTH = 4;

        #endregion
        #region Static style helpers

        /// <summary>
        /// Col headers seem to have some margin issues. When view activated,
        /// header text goes to top of cell. We need to just set margins and alignment
        /// </summary>
        /// <param name="DataGrid_Results"></param>
        public static void FixColumnHeaderTextLayout(this GridTreeControl DataGrid_Results)
        {
            DataGrid_Results.ColumnHeaderStyle.TextMargins.Left = 5;
            DataGrid_Results.ColumnHeaderStyle.VerticalAlignment = System.Windows.VerticalAlignment.Center;
        }

        /// <summary>
        /// Ensures that when a node is expanded and its child nodes will not be visible,
        /// the view is scrolled so that the children can be seen.
        /// </summary>
        /// <param name="tree">The NWGridTreeControl to work with.</param>
        public static void ExpandShouldShowItems(this GridTreeControl tree)
        {
            tree.ExpandStateChanged += tree_ExpandStateChanged;
        }
       
        private static void tree_ExpandStateChanged(object sender, GridTreeNodeEventArgs e)
        {
            GridTreeControl tree = (GridTreeControl)sender;
            if (e.Action == GridTreeNodeActions.Expand)
            {
                int parent_index = GetVisibleRowIndexOf(tree, e.Node);
                // Scrolls to at most 3 children, so expanding a large group does not push its
                // parent row off the top.
                int number_of_children_to_scroll_to = Math.Min(3, e.Node.ChildNodes.Count);

                // Scrolls only when fewer than that many rows are visible below the parent. A
                // parent that is not on screen gives -1, which always passes this check.
                if ((tree.InternalGrid.ScrollRows.LastBodyVisibleLineIndex - number_of_children_to_scroll_to) <= parent_index)
                {
                    tree.InternalGrid.ScrollInView(new RowColumnIndex(parent_index + number_of_children_to_scroll_to, 0));
                }
            }
        }

        private static int GetVisibleRowIndexOf(GridTreeControl tree, GridTreeNode node)
        {
            for (int i = tree.InternalGrid.TopRowIndex; i <= tree.InternalGrid.ScrollRows.LastBodyVisibleLineIndex; ++i)
            {
                // Visible row i is read from Nodes[i - 1]; the count check skips rows that have no
                // node.
                if (tree.InternalGrid.Nodes.Count > i - 1 && tree.InternalGrid.Nodes[i - 1] == node) { return i; }
            }
            return -1;
        }

        /// <summary>
        /// Sets up all the custom styles and cell renderers.
        /// </summary>
        /// <param name="dataGridResults">The GridTreeControl to work with.</param>
        public static void CreateCustomColumnRenderers(this GridTreeControl dataGridResults)
        {
            dataGridResults.SupportNodeImages = true;
            // The custom glyph type lets renderer_GlyphDrawing draw the expand arrows.
            dataGridResults.InternalGrid.ExpandGlyphType = GridTreeExpandGlyph.Custom;
            dataGridResults.InternalGrid.NodeColumnWidth = 10;

            // Map the images based on item type
            dataGridResults.RequestNodeImage += DataGrid_Results_RequestNodeImage;

            // Draw the arrows in a fixed way
            GridTreeExpandCellRenderer renderer = dataGridResults.InternalGrid.CellRenderers["ExpanderCell"] as GridTreeExpandCellRenderer;
            if (renderer != null)
            {
                renderer.GlyphDrawing += renderer_GlyphDrawing;
            }
                               
            // Style the grid headers
            dataGridResults.InternalGrid.Model.CellModels.Remove("SortHeader");
            dataGridResults.InternalGrid.Model.CellModels.Add(
                "SortHeader",
                new GridCellModel<ColumnHeaderGridCellRenderer>());

            // Display the viewpoint images for viewpoint cells
            dataGridResults.InternalGrid.Model.CellModels.Remove("Viewpoint");
            dataGridResults.InternalGrid.Model.CellModels.Add(
                "Viewpoint",
                new GridCellModel<GridCellViewpointImageRenderer>());
        }

        /// <summary>
        /// Draws the arrows as per the clash UI design.
        /// </summary>
        static void renderer_GlyphDrawing(
            object sender,
            GridTreeGlyphDrawingEventArgs args)
        {
            // Calculate the left edge of the top point of the triangle.
            Point pt = new Point(args.StartPoint.X, args.StartPoint.Y + GLYPH_HEIGHT / 2 - TRIANGLE_HEIGHT / 2);

            // Draw the arrow as a triangle.
            PathGeometry geom = new PathGeometry();
            PathFigure fig = new PathFigure()
            {
                // Top corner of triangle.
                StartPoint = pt,
                IsClosed = true,
                IsFilled = true
            };

            PolyLineSegment seg = new PolyLineSegment(
                new Point[]
                {
                    // Bottom corner of triangle.
                    new Point(pt.X, pt.Y + TRIANGLE_HEIGHT),

                    // Right corner of triangle.
                    new Point(pt.X + TRIANGLE_WIDTH, pt.Y + TRIANGLE_HEIGHT/2)
                },
                true);

            fig.Segments.Add(seg);
            geom.Figures.Add(fig);

            // Draw using the appropriate brush.
            SolidColorBrush fillBrush = args.IsHot ? GLYPH_FILL_HOVER : GLYPH_FILL_DEFAULT_CLOSED;
            SolidColorBrush strokeBrush = args.IsHot ? GLYPH_STROKE_HOVER : GLYPH_STROKE_DEFAULT;

            // if the node is expanded rotate.
            if (args.Opened)
            {
                fillBrush = args.IsHot ? GLYPH_FILL_HOVER : GLYPH_FILL_DEFAULT_OPENED;

                // Rotating the right-pointing triangle 45 degrees about its vertical centre gives
                // the expanded look.
                geom.Transform = new RotateTransform(45, args.StartPoint.X, args.StartPoint.Y + GLYPH_HEIGHT / 2);
            }
            args.DC.DrawGeometry(fillBrush, new Pen(strokeBrush, 0.5), geom);
        }
        /// <summary>
        /// Maps images to nodes based on whether they are results groups or not.
        /// </summary>
        static void DataGrid_Results_RequestNodeImage(
            object sender,
            GridTreeRequestNodeImageEventArgs args)
        {
            ClashIssueVM item = args.Item as ClashIssueVM;

            Uri image_source = null;
            if (item != null)
            {
                string image_type = "Result";
                if (item.IsGroup)
                {
                    image_type = "Group";
                }
                else
                    if (item.ParentGroup != null)
                    {
                        image_type = "Result_Grouped";
                    }

                // The image name is built from the row kind and the status enum name, e.g.
                // Clash_Result_Grouped_<status>.png; a matching image must exist for every kind
                // and status.
                image_source = new Uri(IMAGE_BASE_URI + image_type + "_" + Enum.GetName(typeof(ClashResultStatus), item.Status.Value) + ".png");
            }

            // Non-issue items get no image. Freezing makes the image read-only and
            // shareable.
            if (image_source == null)
            {
                return;
            }
            BitmapImage source = new BitmapImage();
            source.BeginInit();
            source.UriSource = image_source;
            source.EndInit();
            source.Freeze();

            args.NodeImage = source;
        }

        private const string IMAGE_BASE_URI = @"pack://application:,,,/Pelvotor.Clash.Plugin;component/Resources/Images/Clash_";

        /// <summary>
        /// Sets up the font colours etc if the model renders a result in a group.
        /// </summary>
        public static void StyleCellText(this GridTreeControl dataGridResults)
        {
            // Give the child nodes different backgrounds and fonts
            (dataGridResults.Model as GridTreeModel).QueryCellInfo += Model_QueryCellInfo;
        }

        static void Model_QueryCellInfo(
            object sender,
            GridQueryCellInfoEventArgs e)
        {
            // The model may have several views; styling uses only the first GridTreeControlImpl
            // view.
            var grid =
                (from x in (sender as GridTreeModel).Views
                 where x is GridTreeControlImpl
                 select x).FirstOrDefault() as GridTreeControlImpl;

            if (grid == null)
            {
                return;
            }

            var node = grid.GetNodeAtRowIndex(e.Cell.RowIndex);

            if (node == null)
            {
                return;
            }

            var item = node.Item as ClashIssueVM;

            // Column 1 holds the node text; the columns after it get a pointer to the issue in
            // their tag.
            if (e.Cell.ColumnIndex > 1)
            {
                e.Style.Tag = new ClashIssueVMPointer(item);
            }

            // Set viewport cell to align center
            e.Style.VerticalAlignment = VerticalAlignment.Center;
            // Grid columns are 1-based here, so the list index from FindIndex is offset by one.
            if (e.Cell.ColumnIndex == grid.Columns.ToList().FindIndex(x => x.MappingName == "CommentCount") + 1)
            {
                e.Style.HorizontalAlignment = HorizontalAlignment.Center;
            }

            // Rows are assumed to hold a ClassIssue VM at this point; item is used without a null
            // check.
            if (item.IsGroup)
            {
                if (e.Cell.ColumnIndex == 1)
                {
                    e.Style.Font.FontWeight = FontWeights.Bold;
                }
            }
            else
            {
                // Result children don't have child nodes.
                node.HasChildNodes = false;

                if (item.ParentGroup != null)
                {
                    // This result row is managed by a group.
                    if (e.Cell.ColumnIndex == 1)
                    {
                        e.Style.Font.FontStyle = FontStyles.Italic;
                    }

                    e.Style.Background = GROUPED_BG_COLOR;
                    e.Style.Foreground = GROUPED_FG_COLOR;
                }
            }
            // Hide the border.
            e.Style.Borders[CellBorderSide.Bottom] = new Pen(
                Brushes.Transparent,
                0);

            e.Style.Borders[CellBorderSide.Right] = new Pen(
                Brushes.Transparent,
                0);
        }

        /// <summary>
        /// Sets up the GridTreeControl to allow the user to select an item with the keyboard as soon as it is loaded.
        /// </summary>
        /// <param name="dataGridResults">The GridTreeControl to work with.</param>
        public static void KeyboardFocusOnLoad(this GridTreeControl dataGridResults)
        {
            // Use the keyboard to *fire an event that allows* the user
            // to select an item as soon as the tab is loaded.
            dataGridResults.Loaded += ResultsTab_Loaded;
        }

        static void ResultsTab_Loaded(object sender, RoutedEventArgs e)
        {
            GridTreeControl grid = (GridTreeControl)sender;
            if (grid.InternalGrid != null)
            {
                System.Windows.Input.Keyboard.Focus(grid.InternalGrid);
            }
        }
        #endregion
    }
}
