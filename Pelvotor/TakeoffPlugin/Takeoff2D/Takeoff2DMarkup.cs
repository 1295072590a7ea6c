/*
 * Defines the abstract base for 2D takeoff markups on a sheet: it holds an editable point list,
 * display settings and selection state, plus the shared database, viewport and unit logic the
 * concrete markup kinds build on. Point edits run inside a counted edit scope, so nested changes
 * raise a single OnPointChanged, which by default invalidates the cached bounding box. The static
 * Save, Update, UpdateTakeoffValue and DeleteMarkup methods work inside
 * DatabaseUtilities.DBExecute transactions. They fill takeoff variables through the virtual
 * FillTakeoffVariableCollection and then write the markup row with its serialized points. The
 * viewport helpers map sheet points into model space, pick the innermost viewport that holds every
 * point, and warn when points straddle viewports.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Drawing;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Gui;

using Color = Autodesk.Pelvotor.Api.Color;
using TakeoffUtilities = Autodesk.Pelvotor.TakeoffPlugin.Utils.TakeoffUtilities;
using CommonUtilities = Autodesk.Pelvotor.TakeoffPlugin.Utils.CommonUtilities;
using DatabaseUtilities = Autodesk.Pelvotor.TakeoffPlugin.Utils.DatabaseUtilities;
using DataReaderHelper = Autodesk.Pelvotor.TakeoffPlugin.Utils.DataReaderHelper;
using EndTransactionType = Autodesk.Pelvotor.TakeoffPlugin.Utils.EndTransactionType;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
    using LcOaUnit = PelvoTor.clr.LcOaUnit;
    using View = Autodesk.Pelvotor.Api.View;
    /// <summary>
    /// Concrete markups come from CreateMarkup and override the virtual drawing, hit-test and
    /// variable-filling hooks; the base versions of those hooks draw nothing, report no hit and
    /// return false.
    /// </summary>
    public abstract class Takeoff2DMarkup
    {
        /// <summary>
        /// The constructor opens an edit scope by raising the owner's nesting counter, and Dispose
        /// closes it. Used in a using block, the scope is closed even when the edit throws, so the
        /// counter cannot stay raised.
        /// </summary>
        private class EditPointIDisposable : IDisposable
        {
            private Takeoff2DMarkup m_markup;
            public EditPointIDisposable(Takeoff2DMarkup markup)
            {
                m_markup = markup;
                m_markup.BeginEditPoint();
            }

            #region IDisposable 成员

            public void Dispose()
            {
                m_markup.EndEditPoint();
            }

            #endregion IDisposable 成员
        }

        /// <summary>
        /// Backing fields for Selected and Visible; the setters keep the rule that a hidden markup
        /// is never selected.
        /// </summary>
        protected bool m_selected;
        protected bool m_visible;

        /// <summary>
        /// This list is changed only through the point methods below, each of which opens an edit
        /// scope, so the cached bounding box is invalidated after every change.
        /// </summary>
        private List<Point2D> m_point_list;

        /// <summary>
        /// Cache filled lazily by GetBoundingBox; the flag is cleared by InvalidateBoundingBox
        /// whenever the outermost point edit ends.
        /// </summary>
        protected BoundingBox2D m_bounding_box;
        protected bool m_bounding_box_valid;

        /// <summary>
        /// Depth of open edit scopes. When an AddPoint runs inside an outer EditPoint, the count
        /// goes 1, 2, back to 1 (no callback), then 0 when the outer scope closes, which gives one
        /// OnPointChanged for the whole batch.
        /// </summary>
        private int m_edit_point_count;

        /// <summary>
        /// Seeds display settings from the workbook item that is currently selected, so the result
        /// of building a markup depends on the UI selection at that moment.
        /// </summary>
        public Takeoff2DMarkup(long id)
        {
            Id = id;
            Type = MarkupType.Unknown;

            // -1 means the markup is not yet linked to a takeoff object; DeleteMarkup skips
            // markups in that state, and Save assigns the real value.
            ObjectId = -1;
            Color = -1;
            Transparency = 0.0;
            m_point_list = new List<Point2D>();

            Visible = true;
            Selected = false;

            m_bounding_box_valid = false;

            // Asks the workbook view first and then the document selection; it is null unless
            // exactly one item, and no group, is selected.
            long? item_id = GetCurrentItem();
            LineThicknessScale = 1.0;
            // GetItemNameandColorAndTransparency returns null when no row matches the id, and
            // then the default color is used.
            NameAndColorAndTransparency item = item_id.HasValue ? GetItemNameandColorAndTransparency(item_id.Value) : null;
            if (null != item)
            {
                Color = item.m_color;
                this.Transparency = item.m_transparency;
                this.LineThickness = item.m_line_thickness;
            }
            else
            {
                // A color of 0 makes NWColor fall back to the highlight color, so unlinked markups
                // draw highlighted until a real color is set.
                Color = 0;
                Transparency = 0.3;
            }
        }

        #region ======数据======

        public long Id { get; protected set; }
        public MarkupType Type { get; protected set; }

        /// <summary>
        /// The base ignores the type; CreateMarkup calls this on polyline markups so that
        /// LinearDistance and PolyLine can share one class.
        /// </summary>
        public virtual void SetType(MarkupType type)
        {
        }

        /// <summary>
        /// Update and UpdateTakeoffValue use this id to read and write the takeoff input variables,
        /// so it must be set (by Save) before those are called.
        /// </summary>
        public long ObjectId { get; set; }

        /// <summary>
        /// Packed color integer as read from the item table; NWColor unpacks it with
        /// System.Drawing.Color.FromArgb.
        /// </summary>
        public int Color { get; set; }

        /// <summary>
        /// Selected markups and markups with color 0 both use the highlight color. In every other
        /// case the packed value is split into bytes: for example, 0x00FF8000 gives R 255, G 128, B
        /// 0.
        /// </summary>
        public Color NWColor
        {
            get
            {
                if (Color == 0 || Selected)
                {
                    return Takeoff2DDrawOptions.instance.HighlightColor;
                }

                // Only R, G and B are passed on, so the alpha byte of the stored integer has no
                // effect on the drawn color.
                System.Drawing.Color rgb = System.Drawing.Color.FromArgb(Color);
                return Autodesk.Pelvotor.Api.Color.FromByteRGB(rgb.R, rgb.G, rgb.B);
            }
        }

        protected Color EditingColor
        {
            get
            {
                return Takeoff2DDrawOptions.instance.HighlightColor;
            }
        }

        protected Color PreviewColor
        {
            get
            {
                return new Color(1, 0, 0);
            }
        }

        public double Transparency { get; set; }

        /// <summary>
        /// The two branches meet at the threshold: 0.707 × 0.5 ≈ 0.3535 and 0.707³ ≈ 0.3534, so the
        /// curve has no jump. Other values: 0.5 gives 0.25 and 0.8 gives 0.512.
        /// </summary>
        public static double MoreTransprent(double value)
        {
            //value越小， 越稀疏
            if (value < 0.707)
            {
                return value * 0.5; // 50% 的透明度低于0.707(根号2/2)
            }
            else
            {
                return System.Math.Pow(value, 3);
            }
        }

        public double LineThickness { get; set; }
        /// <summary>
        /// GetLineThickness recomputes this from the target viewport each time it runs; Clone
        /// copies the last value.
        /// </summary>
        public double LineThicknessScale { get; set; }

        public Point2D CursorPos { get; set; }

        /// <summary>
        /// Used by GetCurrent2DSheetInfo as a fallback when no Manager is set.
        /// </summary>
        public Takeoff2DSheetInfo SheetInfo { get; set; }

        #region point array

        /// <summary>
        /// Returns the live list behind a read-only interface, so callers see later edits through
        /// the same reference.
        /// </summary>
        public IReadOnlyList<Point2D> PointList
        {
            get
            {
                return m_point_list;
            }
        }

        public int PointListSize
        {
            get
            {
                return m_point_list.Count;
            }
        }

        public Point2D GetPoint(int index)
        {
            return m_point_list[index];
        }

        /// <summary>
        /// Like every mutator below, this opens an edit scope, so OnPointChanged runs once the
        /// change is made, unless an outer EditPoint scope is still open.
        /// </summary>
        public void AddPoint(Point2D pt)
        {
            using (EditPoint())
            {
                m_point_list.Add(pt);
            }
        }

        public void InsertPoint(int position, Point2D pt)
        {
            using (EditPoint())
            {
                m_point_list.Insert(position, pt);
            }
        }

        public void RemovePointAt(int position)
        {
            using (EditPoint())
            {
                m_point_list.RemoveAt(position);
            }
        }

        public void ClearPoints()
        {
            using (EditPoint())
            {
                m_point_list.Clear();
            }
        }

        public void ReplacePoint(int position, Point2D pt)
        {
            using (EditPoint())
            {
                m_point_list[position] = pt;
            }
        }

        /// <summary>
        /// The source is enumerated after Clear, so passing this markup's own PointList would leave
        /// it empty. Clear and AddRange share one scope and produce one change notification.
        /// </summary>
        public void ReplacePoints(IEnumerable<Point2D> pts)
        {
            using (EditPoint())
            {
                m_point_list.Clear();
                m_point_list.AddRange(pts);
            }
        }

        /// <summary>
        /// Starts a rectangle drag by reducing the list to the anchor corner that SetRectEndPoint
        /// reads back from index 0.
        /// </summary>
        public virtual void SetRectInitialPoint(Point2D point)
        {
            using (EditPoint())
            {
                m_point_list.Clear();
                m_point_list.Add(point);
            }
        }

        /// <summary>
        /// Needs at least one point, because index 0 is the anchor. The anchor is re-added first,
        /// so repeated calls during a drag keep it fixed. Example: anchor (0,0) and end (4,2) give
        /// (0,0), (0,2), (4,2), (4,0) in that winding order.
        /// </summary>
        public virtual void SetRectEndPoint(Point2D point)
        {
            using (EditPoint())
            {
                Point2D p1 = m_point_list[0];
                Point2D p3 = point;

                Point2D p2 = new Point2D(p1.X, p3.Y);
                Point2D p4 = new Point2D(p3.X, p1.Y);

                m_point_list.Clear();
                m_point_list.Add(p1);
                m_point_list.Add(p2);
                m_point_list.Add(p3);
                m_point_list.Add(p4);
            }
        }

        /// <summary>
        /// Called only by the EditPointIDisposable constructor; every call is paired with
        /// EndEditPoint through Dispose.
        /// </summary>
        private void BeginEditPoint()
        {
            m_edit_point_count++;
        }

        /// <summary>
        /// The callback fires only when the outermost scope closes, so nested edits are reported
        /// once.
        /// </summary>
        private void EndEditPoint()
        {
            m_edit_point_count--;
            if(0 == m_edit_point_count)
            {
                OnPointChanged();
            }
        }

        /// <summary>
        /// Callers can batch several point edits into one notification by doing them inside using
        /// (markup.EditPoint()).
        /// </summary>
        public IDisposable EditPoint()
        {
            return new EditPointIDisposable(this);
        }

        /// <summary>
        /// An override that does not call the base leaves the bounding box cache stale after point
        /// edits.
        /// </summary>
        protected virtual void OnPointChanged()
        {
            InvalidateBoundingBox();
        }

        #endregion point array

        /// <summary>
        /// Hiding also goes through the Selected setter, so a hidden markup is removed from the
        /// manager's selection as well.
        /// </summary>
        public virtual bool Visible
        {
            get
            {
                return m_visible;
            }
            set
            {
                m_visible = value;
                if (!m_visible)
                {
                    Selected = false;
                }
            }
        }

        public TakeoffMarkupStyle Style { get; set; }

        /// <summary>
        /// Every set informs the Manager (when there is one), even when the value has not changed.
        /// </summary>
        public virtual bool Selected
        {
            get
            {
                return m_selected;
            }
            set
            {
                // Selecting an invisible markup stores false, so it ends up removed from the
                // manager's selection instead of added.
                m_selected = value && m_visible;
                if (null != Manager)
                {
                    if (m_selected)
                    {
                        Manager.AddSelectedMarkup(this);
                    }
                    else
                    {
                        Manager.RemoveSelectedMarkup(this);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the box on first use after an invalidation and reuses it until the points change
        /// again. At least one point is required, because the seed is GetPoint(0).
        /// </summary>
        public virtual BoundingBox2D GetBoundingBox()
        {
            if (!m_bounding_box_valid)
            {
                // Point 0 seeds the box and is added again by the loop, which does not change the
                // extent.
                m_bounding_box = new BoundingBox2D(GetPoint(0));
                foreach (Point2D pt in PointList)
                {
                    m_bounding_box.Add(pt);
                }
                
                m_bounding_box_valid = true;
            }
            // Returns a new box built from the cache instead of the cached instance itself.
            return new BoundingBox2D(m_bounding_box);
        }

        protected virtual void InvalidateBoundingBox()
        {
            m_bounding_box_valid = false;
        }
        #endregion ======数据======

        #region ======绘制======

        /// <summary>
        /// The base draws nothing; subclasses take the editing and previewing flags to pick colors,
        /// as DrawVertices does.
        /// </summary>
        public virtual void Draw(ITakeoffGraphics graphics, bool editing = false, bool previewing = false)
        {
        }

        protected virtual void DrawPerimeter(ITakeoffGraphics graphics, bool editing, bool previewing)
        {
        }

        /// <summary>
        /// Vertices appear only while editing, selected or previewing. The color priority is
        /// preview, then editing, then NWColor, and NWColor itself turns to the highlight color for
        /// selected markups.
        /// </summary>
        protected void DrawVertices(ITakeoffGraphics graphics, bool editing, bool previewing = false)
        {

            if ((editing || Selected) || previewing)
            {
                if (PointListSize > 0)
                {
                    // Full opacity (1.0) keeps vertex marks solid whatever the markup's
                    // Transparency.
                    graphics.Color(previewing ? this.PreviewColor : editing ? this.EditingColor : this.NWColor, 1.0);
                    for (int i = 0; i < PointListSize; i++)
                    {
                        Point2D pt = GetPoint(i);
                        graphics.DrawVertex(pt, false);
                    }
                }
            }
        }

        /// <summary>
        /// Same visibility rule as DrawVertices, minus previewing, but in white and with true as
        /// the second DrawVertex argument where DrawVertices passes false.
        /// </summary>
        public virtual void DrawVerticesBackground(ITakeoffGraphics graphics, bool editing = false)
        {
            if (editing || Selected)
            {
                if (PointListSize > 0)
                {
                    graphics.Color(Autodesk.Pelvotor.Api.Color.White, 1.0);
                    for (int i = 0; i < PointListSize; i++)
                    {
                        Point2D pt = GetPoint(i);
                        graphics.DrawVertex(pt, true);
                    }
                }
            }
        }

        /// <summary>
        /// Three full passes draw every markup's lines, then every markup's areas, then every
        /// markup's vertices, so no markup's lines or areas are drawn after another markup's
        /// vertices. The sequence is enumerated three times, so a lazy query passed here runs three
        /// times.
        /// </summary>
        public static void Draw(ITakeoffGraphics graphic, IEnumerable<Takeoff2DMarkup> markups, bool previewing = false)
        {
            //此顺序不应改变
            foreach (Takeoff2DMarkup markup in markups)
            {
                markup.DrawLine(graphic, previewing);
            }
            foreach (Takeoff2DMarkup markup in markups)
            {
                markup.DrawArea(graphic, previewing);
            }
            foreach (Takeoff2DMarkup markup in markups)
            {
                markup.DrawVertex(graphic, previewing);
            }
        }

        /// <summary>
        /// The three pass hooks return bool, but the static Draw ignores the result.
        /// </summary>
        protected virtual bool DrawLine(ITakeoffGraphics graphics, bool previewing)
        {
            return false;
        }

        protected virtual bool DrawArea(ITakeoffGraphics graphics, bool previewing)
        {
            return false;
        }

        protected virtual bool DrawVertex(ITakeoffGraphics graphics, bool previewing)
        {
            return false;
        }

        #endregion ======绘制======

        /// <summary>
        /// When set, Selected reports to it and GetCurrent2DSheetInfo takes its SheetInfo before
        /// anything else.
        /// </summary>
        public TakeoffMarkupManager Manager { get; set; }

        /// <summary>
        /// Reads name, color, transparency and line thickness of one item row. The SQL text is
        /// built by formatting the table's column names and the numeric id, and only the first row
        /// returned is read.
        /// </summary>
        public static NameAndColorAndTransparency GetItemNameandColorAndTransparency(long itemId)
        {
            var item_table = DocumentExtensions.GetTakeoff(Application.MainDocument).Items;
            // Column order here fixes the reader indices 0 to 3 used below; changing one requires
            // changing the other.
            string szSQL = string.Format("SELECT {0},{1},{2},{3} FROM {4} WHERE {5} = {6}",
                item_table.Name.Name,
                item_table.Color.Name,
                item_table.Transparency.Name,
                item_table.LineThickness.Name,
                item_table.DbTableName,
                item_table.RowId.Name,
                itemId);
            NameAndColorAndTransparency result = null;
            using (var dbCommand = Application.MainDocument.Database.Value.CreateCommand())
            {
                dbCommand.CommandText = szSQL;
                using (var dataReader = dbCommand.ExecuteReader())
                {
                    if (dataReader.Read())
                    {
                        result = new NameAndColorAndTransparency();
                        result.m_name = (string)dataReader[0];
                        // Color is read as a 64-bit integer and narrowed with an unchecked cast,
                        // which keeps the low 32 bits as the packed color.
                        result.m_color = (int)((long)dataReader[1]);
                        result.m_transparency = (double)dataReader[2];
                        result.m_line_thickness = (double)dataReader[3];
                    }
                }
            }

            return result;
        }

        public class NameAndColorAndTransparency
        {
            public int m_color;
            public double m_transparency;
            public string m_name;
            public double m_line_thickness;
        }

        /// <summary>
        /// The workbook item view is asked first through an event, and its answer is used when it
        /// reports a single non-group selection. Otherwise the document selection counts only when
        /// it holds exactly one item and no groups, step resources or steps.
        /// </summary>
        public static long? GetCurrentItem()
        {
            var args = new SingleSelectedItemOrGroupInWorkbookItemViewEventArgs();
            TakeoffEvents.Instance.RaiseSingleSelectedItemOrGroupEvent(null, args);
            if (args.IsSingleSelected && !args.IsGroup)
            {
                return args.Id;
            }

            // Fallback when no handler reports a single item, or when the single selection is a
            // group.
            var selection = DocumentExtensions.GetTakeoff(Application.MainDocument).CurrentSelection;
            if (selection.ItemGroups.Count != 0 ||
                selection.Items.Count != 1 ||
                selection.StepResources.Count != 0 ||
                selection.Steps.Count != 0)
            {
                return null;
            }
            // The count check above guarantees exactly one element, so the loop returns it on its
            // first pass.
            foreach (var id in selection.Items)
            {
                return id;
            }

            return null;
        }

        /// <summary>
        /// Mirror of GetCurrentItem for groups: the same event is used, with IsGroup required to be
        /// true, and the fallback requires exactly one group and nothing else selected.
        /// </summary>
        public static long? GetCurrentGroup()
        {
            var args = new SingleSelectedItemOrGroupInWorkbookItemViewEventArgs();
            TakeoffEvents.Instance.RaiseSingleSelectedItemOrGroupEvent(null, args);
            if (args.IsSingleSelected && args.IsGroup)
            {
                return args.Id;
            }

            var selection = DocumentExtensions.GetTakeoff(Application.MainDocument).CurrentSelection;
            if (selection.ItemGroups.Count != 1 ||
                selection.Items.Count != 0 ||
                selection.StepResources.Count != 0 ||
                selection.Steps.Count != 0)
            {
                return null;
            }
            foreach (var id in selection.ItemGroups)
            {
                return id;
            }

            return null;
        }

        /// <summary>
        /// Copies the points and the display settings only. Id, ObjectId, selection, visibility,
        /// Style, Manager and SheetInfo are left at their defaults, so the copy is unsaved. Type
        /// must be one CreateMarkup handles, because any other type yields null here.
        /// </summary>
        public Takeoff2DMarkup Clone()
        {
            // The constructor inside CreateMarkup looks up the current item's settings, and the
            // assignments below then overwrite them with this markup's values.
            Takeoff2DMarkup new_markup = Takeoff2DMarkup.CreateMarkup(-1, Type);

            new_markup.m_point_list = new List<Point2D>();
            new_markup.ReplacePoints(m_point_list);

            new_markup.Color = Color;
            new_markup.Transparency = Transparency;
            new_markup.LineThickness = LineThickness;
            new_markup.LineThicknessScale = LineThicknessScale;

            return new_markup;
        }

        /// <summary>
        /// Returns null for an empty list. Otherwise an event handler may supply the points with
        /// the scale transform taken out, and when it sets Handled those points are serialized in
        /// place of the originals.
        /// </summary>
        public static byte[] SerializePoints(List<Point2D> points)
        {
            if (points.Count == 0)
            {
                return null;
            }

            // The event is raised with a null sender, so handlers cannot tell which markup is
            // being stored.
            RequestDividetScaleTransformEventArgs resq = new RequestDividetScaleTransformEventArgs(points);
            TakeoffEvents.Instance.RaiseRequestDividetScaleTransformEvent(null, resq);
            if (resq.Handled)
            {
                points = resq.PointsWithoutScaleTransform;
            }
            
            return Takeoff2DMarkupUtility.SerializePoints(points);
        }

        public static void DeserializePoints(byte[] data, List<Point2D> points)
        {
            Takeoff2DMarkupUtility.DeSerializePoints(data, points);
        }

        //For Hyperlink and Others
        public virtual bool FillTakeoffVariableCollection(TakeoffVariableCollection collection,
                                                            bool create = true)
        {
            return false;
        }

        /// <summary>
        /// Writes a batch of markups under one item and returns the new markup row ids. If a
        /// specific itemId is given but no such item exists, nothing is written and the list is
        /// empty. CountArea markups are stored as backouts of their owner polygon and add no id, so
        /// the result matches the input one-to-one only when there are no backouts.
        /// </summary>
        public static List<long> Save(IReadOnlyList<Takeoff2DMarkup> markups, long itemId = -1, Autodesk.Pelvotor.TakeoffPlugin.Utils.ProgressVelocity progressVelocity = null)
        {

            List<long> markupIds = new List<long>();
            // -1 skips the existence check and means "resolve the item inside the transaction".
            if (itemId != -1 && !ExistItem(itemId))
            {
                return markupIds;
            }
            DatabaseUtilities.DBExecute(connection =>
            {
                // With -1, the selected item is used; with no single selected item, a new unnamed
                // item is created under the selected group, or under no group when none is
                // selected.
                long? item_Id = itemId;
                if (item_Id.Value == -1)
                {
                    item_Id = GetCurrentItem();
                    if (!item_Id.HasValue)
                    {
                        item_Id = TakeoffUtilities.CreateTakeoffItem(connection, string.Empty, string.Empty, GetCurrentGroup());
                    }
                }

                // The values already taken under the item; each saved markup receives the next
                // free one, starting from 1.
                HashSet<long> WBSValueList = CommonUtilities.GetBSValueList(item_Id, LcTkTableEnum.eOBJECTS);
                long item_available_id = CommonUtilities.GetNextAvailableBSValue(WBSValueList, 1);
                NameAndColorAndTransparency item_info = GetItemNameandColorAndTransparency(item_Id.Value);

                int item_index = 0;
                double total_item_count = markups.Count;
                bool is_canceled = false;

                foreach (var markup in markups)
                {
                    // Backouts are saved with UpdateValue false, so the owner polygon's quantities
                    // are not recalculated during the batch.
                    if (markup.Type == MarkupType.CountArea)
                    {
                        TakeoffPolygonBackoutMarkup backout = markup as TakeoffPolygonBackoutMarkup;
                        Takeoff2DMarkup.Save(backout, backout.Markup, false);
                    }
                    else
                    {
                        // The precomputed item info and WBS value are passed on so the
                        // single-markup Save does not query them again for every markup.
                        long markupId = Takeoff2DMarkup.Save(markup, item_Id.Value, item_available_id, item_info);
                        markupIds.Add(markupId);
                        // The increment moves past the value just used before searching again, so
                        // two markups never receive the same value even when it is not yet
                        // recorded in WBSValueList.
                        item_available_id++;
                        item_available_id = CommonUtilities.GetNextAvailableBSValue(WBSValueList, item_available_id);
                    }

                    ++item_index;
                    if (null != progressVelocity)
                    {
                        // Progress is reported every 20 markups. With Start 0, Capacity 100 and 50
                        // markups, updates fall at 40 and 80; the 50th markup gives no update
                        // because 50 % 20 is not 0.
                        if (0 == item_index % 20)
                        {
                            // total_item_count is a double, so the fraction stays fractional; with
                            // integers, 20 / 50 would be 0.
                            progressVelocity.Progress.Update(progressVelocity.Start + progressVelocity.Capacity * item_index / total_item_count);
                            if (progressVelocity.Progress.IsCanceled)
                            {
                                is_canceled = true;
                                break;
                            }
                        }
                    }
                }

                // On cancel the ids are dropped and the whole transaction is rolled back, so a
                // cancelled batch leaves no markups behind.
                if (is_canceled)
                {
                    markupIds.Clear();
                    return EndTransactionType.Rollback;
                }

                return EndTransactionType.Commit;
            }, Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Markup_Create_Markup"), DatabaseChangedAction.Add);

            return markupIds;
        }

        /// <summary>
        /// Runs SELECT EXISTS, which returns a single 0 or 1; the item exists when that value is 1.
        /// </summary>
        public static bool ExistItem(long itemId)
        {
            var takeoff_documant = DocumentExtensions.GetTakeoff(Application.MainDocument);
            bool result = false;
            // The id is formatted straight into the SQL text; as a long it can only produce digits
            // and a sign.
            var ids = DataReaderHelper.Select<long>(takeoff_documant.Database.Value, string.Format("SELECT EXISTS(SELECT 1 FROM {0} WHERE {1} = {2})",
                takeoff_documant.Items.DbTableName, takeoff_documant.Items.RowId.Name, itemId));
            foreach (long id in ids)
            {
                result = (id == 1);
            }
            return result;
        }

        /// <summary>
        /// Creates a takeoff object for one markup, links it through markup.ObjectId, and inserts
        /// the markup row. It returns the new row id, or -1 when the transaction body did not reach
        /// the insert. The markup's own Id is not changed; callers use the return value.
        /// </summary>
        public static long Save(Takeoff2DMarkup markup, long itemId = -1, long proposed_wbs = -1, NameAndColorAndTransparency nameandColorAndTransparency = null)
        {
            long markupId = -1;
            DatabaseUtilities.DBExecute(connection =>
            {

                var takeoffDocument = DocumentExtensions.GetTakeoff(Application.MainDocument);
                var takeoffCollection = takeoffDocument.Objects.CreateDefaultInputVariables();
                // Subclasses put their measured quantities into the default input variables here,
                // before the object is created from them.
                markup.FillTakeoffVariableCollection(takeoffCollection);

                long? item_Id = itemId;
                if (item_Id.Value == -1)
                {
                    item_Id = GetCurrentItem();
                    if (!item_Id.HasValue)
                    {
                        item_Id = TakeoffUtilities.CreateTakeoffItem(connection, string.Empty, string.Empty, GetCurrentGroup());
                    }
                }

                // -1 asks for the first free WBS value, starting at 1. The batch Save passes its
                // own running value instead.
                long wbs = proposed_wbs;
                if (wbs == -1)
                {
                    var WBSValueList = CommonUtilities.GetBSValueList(item_Id, LcTkTableEnum.eOBJECTS);

                    long x = 1;
                    wbs = CommonUtilities.GetNextAvailableBSValue(WBSValueList, x);
                }
                NameAndColorAndTransparency item_info = nameandColorAndTransparency;
                if (item_info == null)
                {
                    item_info = GetItemNameandColorAndTransparency(item_Id.Value);
                }

                // The "Object" variable receives "<item name> <wbs>", for example "Walls 3".
                FillObjectName(takeoffCollection, item_info.m_name, wbs.ToString());

                // InsertVirtualTakeoff returns the new object id, which is stored on the markup
                // before the markup row refers to it.
                long objId = DocumentExtensions.GetTakeoff(Application.MainDocument).Objects.InsertVirtualTakeoff(item_Id.Value, takeoffCollection);
                markup.ObjectId = objId;

                DatabaseUtilities.UpdateEntity(takeoffDocument.Database.Value,
                    takeoffDocument.Objects.GetTableEnum(),
                    objId,
                    takeoffDocument.Objects.WBS.Name,
                    wbs.ToString());

                // Values are passed as parameters, while table and column names come from the
                // utility constants.
                var szSQL = string.Format("INSERT INTO {0}({1}, {2}, {3}, {4}, {5}, {6}) " +
                        " VALUES( @Type, @ObjectId, @Color, @Transparency, @Points,@Style)",
                        LcTkUtility.GetDatabaseTableName(LcTkUtility.MarkupTableName),
                        LcTkUtility.MarkupTableTypeColumnColumnName,
                        LcTkUtility.MarkupTableObjectIdColumnName,
                        LcTkUtility.MarkupTableColorColumnColumnName,
                        LcTkUtility.ItemTableTransparencyColumnName,
                        LcTkUtility.MarkupTablePointsColumnColumnName,
                        LcTkUtility.MarkupTableStyleColumnColumnName
                );
                var dbCommand = connection.CreateCommand();
                dbCommand.CommandText = szSQL;
                var param = dbCommand.CreateParameter();
                param.ParameterName = "@Type";
                param.Value = (int)markup.Type;
                dbCommand.Parameters.Add(param);
                param = dbCommand.CreateParameter();
                param.ParameterName = "@ObjectId";
                param.Value = objId;
                dbCommand.Parameters.Add(param);
                param = dbCommand.CreateParameter();
                param.ParameterName = "@Color";
                // Color and transparency come from the item, not from the markup's own Color and
                // Transparency properties.
                param.Value = item_info.m_color;
                dbCommand.Parameters.Add(param);
                param = dbCommand.CreateParameter();
                param.ParameterName = "@Transparency";
                param.Value = item_info.m_transparency;
                dbCommand.Parameters.Add(param);
                param = dbCommand.CreateParameter();
                param.ParameterName = "@Points";
                param.Value = SerializePoints(markup.m_point_list);
                dbCommand.Parameters.Add(param);
                param = dbCommand.CreateParameter();
                param.ParameterName = "@Style";

                // The Style property is not written; the column receives null.
                param.Value = null;
                dbCommand.Parameters.Add(param);
                // Execute the query.
                dbCommand.ExecuteNonQuery();

                // Read inside the same transaction, right after the insert, so it refers to the
                // markup row just added.
                markupId = CommonUtilities.GetLastInsertRowId();

                return EndTransactionType.Commit;
            }, Application.Resources.TryGetString("TakeoffPlugin_Markup_Create_Markup"), DatabaseChangedAction.Add);

            return markupId;
        }

        /// <summary>
        /// Stores a backout cut from an owner polygon. The backout shares the owner's takeoff
        /// object, and with UpdateValue set the owner's quantities are recomputed from the
        /// backout's points. A null owner writes nothing.
        /// </summary>
        public static void Save(TakeoffPolygonBackoutMarkup backout, TakeoffPolygonMarkup owner, bool UpdateValue = true)
        {
            TakeoffPolygonMarkup b_markup = owner;
            if (null == b_markup)
            {
                return;
            }

            DatabaseUtilities.DBExecute(connection =>
            {
                var takeoffDocument = DocumentExtensions.GetTakeoff(Application.MainDocument);
                // Sharing the owner's ObjectId is what later routes Update through the owner and
                // keeps DeleteMarkup from removing the owner's object.
                backout.ObjectId = b_markup.ObjectId;

                // The backout points are wrapped as a one-element list of point lists for the
                // owner's polygon-specific FillTakeoffVariableCollection overload.
                if (UpdateValue)
                {
                    TakeoffVariableCollection varCollection = takeoffDocument.Objects.SelectInputVariables(backout.ObjectId);
                    List<List<Point2D>> pts_array = new List<List<Point2D>>();
                    pts_array.Add(backout.m_point_list);
                    b_markup.FillTakeoffVariableCollection(varCollection, pts_array);
                    takeoffDocument.Objects.UpdateInputVariables(backout.ObjectId, varCollection);
                }
               

                var szSQL = string.Format("INSERT INTO {0}({1}, {2}, {3}, {4}, {5}, {6}) " +
                        " VALUES( @Type, @ObjectId, @Color, @Transparency, @Points,  @Style)",
                        LcTkUtility.GetDatabaseTableName(LcTkUtility.MarkupTableName),
                        LcTkUtility.MarkupTableTypeColumnColumnName,
                        LcTkUtility.MarkupTableObjectIdColumnName,
                        LcTkUtility.MarkupTableColorColumnColumnName,
                        LcTkUtility.ItemTableTransparencyColumnName,
                        LcTkUtility.MarkupTablePointsColumnColumnName,
                        LcTkUtility.MarkupTableStyleColumnColumnName
                );
                var dbCommand = connection.CreateCommand();
                dbCommand.CommandText = szSQL;
                var param = dbCommand.CreateParameter();
                param.ParameterName = "@Type";
                param.Value = (int)backout.Type;
                dbCommand.Parameters.Add(param);
                param = dbCommand.CreateParameter();
                param.ParameterName = "@ObjectId";
                param.Value = owner.ObjectId;
                dbCommand.Parameters.Add(param);
                param = dbCommand.CreateParameter();
                param.ParameterName = "@Color";
                // Backout rows get color 0 and transparency 0 in place of any item settings.
                param.Value = 0;
                dbCommand.Parameters.Add(param);
                param = dbCommand.CreateParameter();
                param.ParameterName = "@Transparency";
                param.Value = 0;
                dbCommand.Parameters.Add(param);
                param = dbCommand.CreateParameter();
                param.ParameterName = "@Points";
                param.Value = SerializePoints(backout.m_point_list);
                dbCommand.Parameters.Add(param);
                param = dbCommand.CreateParameter();
                param.ParameterName = "@Style";
                param.Value = null;
                dbCommand.Parameters.Add(param);
                // Execute the query.
                dbCommand.ExecuteNonQuery();

                return EndTransactionType.Commit;
            }, Application.Resources.TryGetString("TakeoffPlugin_Markup_Create_Backout"), DatabaseChangedAction.Add);
        }

        /// <summary>
        /// Refreshes the takeoff input variables and then overwrites the markup row identified by
        /// markup.Id. Variables are written back only when the fill call returns true; the base
        /// FillTakeoffVariableCollection returns false, so a markup without an override leaves them
        /// unchanged.
        /// </summary>
        public static void Update(Takeoff2DMarkup markup)
        {
            DatabaseUtilities.DBExecute(connection =>
            {
                var takeoffDocument = DocumentExtensions.GetTakeoff(Application.MainDocument);

                var takeoffCollection = takeoffDocument.Objects.SelectInputVariables(markup.ObjectId);

                // A backout's object belongs to its owner polygon, so the owner recomputes the
                // variables.
                if (markup.Type == MarkupType.CountArea)
                {
                    TakeoffPolygonBackoutMarkup backout = markup as TakeoffPolygonBackoutMarkup;
                    TakeoffPolygonMarkup poly = backout.Markup;
                    if (poly.FillTakeoffVariableCollection(takeoffCollection, false))
                    {
                        DocumentExtensions.GetTakeoff(Application.MainDocument).Objects.UpdateInputVariables(markup.ObjectId, takeoffCollection);
                    }
                }
                else
                {
                    // create is false so an override updates the existing variables, where Save
                    // passes true for a new object.
                    if (markup.FillTakeoffVariableCollection(takeoffCollection, false))
                    {
                        DocumentExtensions.GetTakeoff(Application.MainDocument).Objects.UpdateInputVariables(markup.ObjectId, takeoffCollection);
                    }
                }

                //根据折点更新Takeoff值

                var szSQL = string.Format("Update {0} " +
                         "Set {1} = @Type, {2} =  @objectId, {3} = @Color, {4} = @Transparency, {5} = @Points " +
                         "Where {6} = @Id",
                         LcTkUtility.GetDatabaseTableName(LcTkUtility.MarkupTableName),
                         LcTkUtility.MarkupTableTypeColumnColumnName,
                         LcTkUtility.MarkupTableObjectIdColumnName,
                         LcTkUtility.MarkupTableColorColumnColumnName,
                         LcTkUtility.ItemTableTransparencyColumnName,
                         LcTkUtility.MarkupTablePointsColumnColumnName,
                         LcTkUtility.ConfigTableIDColumnName
                );
                // Unlike Save, this writes the markup's own Color and Transparency; Style is not
                // touched.
                var dbCommand = connection.CreateCommand();
                dbCommand.CommandText = szSQL;
                var param = dbCommand.CreateParameter();
                param.ParameterName = "@Type";
                param.Value = (int)markup.Type;
                dbCommand.Parameters.Add(param);
                param = dbCommand.CreateParameter();
                param.ParameterName = "@objectId";
                param.Value = markup.ObjectId;
                dbCommand.Parameters.Add(param);
                param = dbCommand.CreateParameter();
                param.ParameterName = "@Color";
                param.Value = markup.Color;
                dbCommand.Parameters.Add(param);
                param = dbCommand.CreateParameter();
                param.ParameterName = "@Transparency";
                param.Value = markup.Transparency;
                dbCommand.Parameters.Add(param);
                param = dbCommand.CreateParameter();
                param.ParameterName = "@Points";
                param.Value = SerializePoints(markup.m_point_list);
                dbCommand.Parameters.Add(param);
                param = dbCommand.CreateParameter();
                param.ParameterName = "@Id";
                param.Value = markup.Id;
                dbCommand.Parameters.Add(param);
                // Execute the query.
                dbCommand.ExecuteNonQuery();

                return EndTransactionType.Commit;
            }, Application.Resources.TryGetString("TakeoffPlugin_Markup_Update_Markup"), DatabaseChangedAction.Add);
        }

        /// <summary>
        /// Recomputes only the takeoff input variables from the markup's points and leaves the
        /// markup row unchanged. Unlike Update, CountArea markups are not redirected to their owner
        /// here.
        /// </summary>
        public static void UpdateTakeoffValue(Takeoff2DMarkup markup)
        {
            DatabaseUtilities.DBExecute(connection =>
            {
                var takeoffDocument = DocumentExtensions.GetTakeoff(Application.MainDocument);

                var takeoffCollection = takeoffDocument.Objects.SelectInputVariables(markup.ObjectId);

                // A false return means nothing was filled, and the stored variables are left as
                // they were.
                if (markup.FillTakeoffVariableCollection(takeoffCollection, false))
                {
                    DocumentExtensions.GetTakeoff(Application.MainDocument).Objects.UpdateInputVariables(markup.ObjectId, takeoffCollection);
                }

                return EndTransactionType.Commit;
            }, Application.Resources.TryGetString("TakeoffPlugin_2DTakeoff_Update_Value_Of_Takeoff"), DatabaseChangedAction.Add);
        }

        /// <summary>
        /// Null markups, unsaved markups (Id -1) and unlinked markups (ObjectId -1) are ignored.
        /// </summary>
        public static void DeleteMarkup(Takeoff2DMarkup markup)
        {
            if (null == markup || markup.Id == -1 || markup.ObjectId == -1)
            {
                return;
            }

            DatabaseUtilities.DBExecute(connection =>
            {
                // For ordinary markups the whole takeoff object is deleted through DeleteEntity. A
                // backout deletes only its own markup row, because its ObjectId is the owner's and
                // deleting that object would remove the owner's takeoff.
                if (markup.Type != MarkupType.CountArea)
                {
                    DatabaseUtilities.DeleteEntity(LcTkTableEnum.eOBJECTS, markup.ObjectId);
                }
                else
                {
                    // markup.Id is a long, so formatting it into the SQL text yields only digits
                    // and a sign.
                    var szSQL = string.Format("Delete from {0} where {1} = {2}",
                            LcTkUtility.GetDatabaseTableName(LcTkUtility.MarkupTableName),
                            LcTkUtility.ConfigTableIDColumnName,
                            markup.Id
                            );
                    var dbCommand = connection.CreateCommand();
                    dbCommand.CommandText = szSQL;
                    // Execute the query.
                    dbCommand.ExecuteNonQuery();
                }

                return EndTransactionType.Commit;
            }, Application.Resources.TryGetString("TakeoffPlugin_Markup_Delete_Markup"), DatabaseChangedAction.Add);
        }

        /// <summary>
        /// A single static instance shared by every markup.
        /// </summary>
        public static Tessellation Tessellator = new Tessellation();

        /// <summary>
        /// Writes val, measured in the sheet's unit, into the variable's current value. Fixed-unit
        /// variables receive the value converted to their fixed unit; the others keep the raw value
        /// tagged with the sheet unit.
        /// </summary>
        protected void InitVariableValue(TakeoffVariable v, double val)
        {
            TakeoffVariableDefinition definition = v.Definition;

            TakeoffUnits sheetUnit = GetSheetUnit(definition.UnitsGroup);
            if (definition.HasFixedUnits)
            {
                // result_val starts as val, so if Convert leaves it untouched the unconverted
                // value is stored.
                double result_val = val;
                bool converted = LcTkUnit.Convert(val, sheetUnit, definition.FixedUnits, ref result_val);

                v.Value = VariantData.FromDouble(result_val);
            }
            else
            {
                v.Value = VariantData.FromDouble(val);
                v.Units = sheetUnit;
            }
        }

        /// <summary>
        /// Same conversion as InitVariableValue, but it writes the original value and original
        /// units (SetOriginalValue and OriginalUnits) in place of Value and Units.
        /// </summary>
        protected void UpdateVariableValue(TakeoffVariable v, double val)
        {
            TakeoffVariableDefinition definition = v.Definition;

            TakeoffUnits sheetUnit = GetSheetUnit(definition.UnitsGroup);
            if (definition.HasFixedUnits)
            {
                double result_val = val;
                bool converted = LcTkUnit.Convert(val, sheetUnit, definition.FixedUnits, ref result_val);

                v.SetOriginalValue(VariantData.FromDouble(result_val));
            }
            else
            {
                v.SetOriginalValue(VariantData.FromDouble(val));
                v.OriginalUnits = sheetUnit;
            }
        }

        /// <summary>
        /// Names the object after its item and WBS value. When the collection has no "Object"
        /// variable, Find returns -1 and nothing is written.
        /// </summary>
        private static void FillObjectName(TakeoffVariableCollection collection, string itemName, string bs)
        {
            //for hyperlink
            int index = collection.Find("Object");
            if (index != -1)
            {
                TakeoffVariable v = collection.GetItem(index);
                v.Value = VariantData.FromDisplayString(itemName + " " + bs);
            }
        }

        /// <summary>
        /// The converted points are discarded; the call matters for its side effect of showing the
        /// cross-viewport warning when the points straddle viewports.
        /// </summary>
        public void CheckViewports()
        {
            System.Collections.Generic.IReadOnlyList<Point2D> model_space_pts = null;
            ConvertPointsToModelSpace(PointList, out model_space_pts);
        }

        /// <summary>
        /// Order of precedence: the Manager's sheet info, then this markup's SheetInfo, then
        /// whatever a handler of the request event supplies. With a Manager present, its value is
        /// returned even when null, with no fallback.
        /// </summary>
        public Takeoff2DSheetInfo GetCurrent2DSheetInfo()
        {
            if (null != Manager)
            {
                return Manager.SheetInfo;
            }

            // Reached only without a Manager.
            if (null != SheetInfo )
            {
                return SheetInfo;
            }

            RequestCurrentSheetInfoEventArgs arg = new RequestCurrentSheetInfoEventArgs();
            TakeoffEvents.Instance.RaiseRequestCurrentSheetInfoEvent(this, arg);

            return arg.SheetInfo;
        }

        /// <summary>
        /// With no target viewport, the output is the input list itself. The result is then false
        /// only when the points cross viewports, and the warning is shown. With a target, every
        /// point is mapped through that viewport's transform into new lists. A null input gives an
        /// empty output and false.
        /// </summary>
        protected bool ConvertPointsToModelSpace(List<List<Point2D>> pts_array,
                                                out List<List<Point2D>> model_pts_array)
        {
            if (null == pts_array)
            {
                model_pts_array = new List<List<Point2D>>();
                return false;
            }

            // Requires a single viewport that holds every point of every list.
            Takeoff2DViewport target_viewport = GetTargetViewport(pts_array);

            if (null == target_viewport)
            {
                // Points that lie outside every viewport are kept in sheet space unchanged.
                model_pts_array = pts_array;

                if (IsCrossViewport(pts_array))
                {
                    CrossViewportMessage();
                    return false;
                }

                return true;
            }

            model_pts_array = new List<List<Point2D>>();

            // The viewport's own transform is applied here, not the sheet's inverse transform that
            // the containment tests use.
            foreach (var pts in pts_array)
            {
                var model_pts = new List<Point2D>();
                for (int i = 0; i < pts.Count; i++)
                {
                    Point2D model_pt = ConvertToModelSpace(pts[i], target_viewport.Transform);
                    model_pts.Add(model_pt);
                }
                model_pts_array.Add(model_pts);
            }

            return true;
        }

        /// <summary>
        /// Single-list form of the overload above, with the same results. There is no null check on
        /// pts here.
        /// </summary>
        protected bool ConvertPointsToModelSpace(IReadOnlyList<Point2D> pts, 
                                                 out IReadOnlyList<Point2D> model_pts)
        {
            Takeoff2DViewport target_viewport = GetTargetViewport(pts);

            if (null == target_viewport)
            {
                model_pts = pts;

                if (IsCrossViewport(pts))
                {
                    CrossViewportMessage();
                    return false;
                }

                return true;
            }
            List<Point2D> temp_pts = new List<Point2D>();

            for (int i = 0; i < pts.Count; i++)
            {
                Point2D model_pt = ConvertToModelSpace(pts[i], target_viewport.Transform);
                temp_pts.Add(model_pt);
            }

            model_pts = temp_pts;
            return true;
        }

        /// <summary>
        /// Also stores the scale it computes in LineThicknessScale. Example: if the unit conversion
        /// gives 10 and the viewport scale is 0.5, the drawn thickness is 20.
        /// </summary>
        protected double GetLineThickness(IReadOnlyList<Point2D> pts)
        {
            LineThicknessScale = GetLineThicknessScale(pts);
            double linethickness = GetLineThicknessWithUnits(LineThickness) / LineThicknessScale;

            return linethickness;
        }

        /// <summary>
        /// Line thickness is stored in meters and converted into the main document's units.
        /// </summary>
        protected double GetLineThicknessWithUnits(double lineThickness)
        {
            return LcOaUnit.Convert(lineThickness, Units.Meters, Application.MainDocument.Units);
        }

        /// <summary>
        /// Returns 1.0 when the points share no viewport; otherwise the smaller of the viewport's x
        /// and y scale factors.
        /// </summary>
        protected double GetLineThicknessScale(IReadOnlyList<Point2D> pts)
        {
            Takeoff2DViewport target_viewport = GetTargetViewport(pts);

            double linethicknessscale = 1.0;

            if (null != target_viewport)
            {
                //获取viewport 的scale
                Matrix3 viewport_transform = target_viewport.Transform;
                // Each axis scale is the length of a row of the 2×2 part divided by the
                // homogeneous term. Rows (2,0) and (0,3) with (2,2) = 1 give x 2 and y 3; a pure
                // rotation such as the row (0.6, 0.8) gives 1.
                double x_scale = Math.Sqrt(Math.Pow(viewport_transform.Get(0, 0), 2) + Math.Pow(viewport_transform.Get(0, 1), 2)) / viewport_transform.Get(2, 2);
                double y_scale = Math.Sqrt(Math.Pow(viewport_transform.Get(1, 0), 2) + Math.Pow(viewport_transform.Get(1, 1), 2)) / viewport_transform.Get(2, 2);

                // The smaller axis scale is used, so on a non-uniform viewport the line gets the
                // thicker of the two possible widths once divided.
                linethicknessscale = x_scale <= y_scale ? x_scale : y_scale;
            }

            return linethicknessscale;
        }

        /// <summary>
        /// The flag is set before the message box appears, so the warning shows at most once until
        /// the flag is reset; focus then returns to the viewer window.
        /// </summary>
        private void CrossViewportMessage()
        {
            if (!Takeoff2DDrawOptions.instance.IgnoreCrossViewportMessage)
            {
                // Set first, so a repeated call made while the box is open does not show a second
                // box.
                Takeoff2DDrawOptions.instance.IgnoreCrossViewportMessage = true;

                string msg = Application.Resources.TryGetString("TakeoffPlugin_2DTakeoff_Cross_Viewport_Warning");
                NWMessageBox.Show(msg, NWMessageBox.Icon.Information);

                Takeoff2DMarkupUtility.SetFocusOnViewerWindow();
            }
        }

        /// <summary>
        /// The first point of the first non-empty list is the reference; any point in any list
        /// whose set of containing viewports differs from the reference's set means a crossing. No
        /// sheet info or a null array means no crossing.
        /// </summary>
        public bool IsCrossViewport(List<List<Point2D>> pts_array)
        {
            Takeoff2DSheetInfo sheetinfo = GetCurrent2DSheetInfo();
            if (null == sheetinfo)
            {
                return false;
            }

            if (null == pts_array)
            {
                return false;
            }

            // The reference point is found across the lists, so leading empty lists are skipped.
            Point2D pt = null;
            foreach (var pts in pts_array)
            {
                if (pts.Count > 0)
                {
                    pt = pts[0];
                    break;
                }
            }
            

            // The sheet transform is inverted so that points can be tested against the viewport
            // boxes.
            Transform3D inverse_ref = sheetinfo.Transform.Inverse();
            Matrix3 transform = Takeoff2DMarkupUtility.GetMatrix(inverse_ref);
            Point2D model_pt = ConvertToModelSpace(pt, transform);
            var used_viewports = GetUsedViewports(model_pt, sheetinfo.Viewports);

            foreach (var pts in pts_array)
            {
                for (int i = 0; i < pts.Count; i++)
                {
                    model_pt = ConvertToModelSpace(pts[i], transform);

                    var used_viewports_2 = GetUsedViewports(model_pt, sheetinfo.Viewports);
                    // Sets are compared by size first and then by membership. Equal sizes with one
                    // viewport swapped still count as a crossing.
                    if (used_viewports.Count != used_viewports_2.Count)
                    {
                        return true;
                    }
                    else
                    {
                        foreach (var viewport in used_viewports)
                        {
                            if (!used_viewports_2.Contains(viewport))
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// A crossing is reported as soon as any point's set of containing viewports differs from
        /// the first point's set. An empty list is not reported as a crossing.
        /// </summary>
        public bool IsCrossViewport(IReadOnlyList<Point2D> pts)
        {
            Takeoff2DSheetInfo sheetinfo = GetCurrent2DSheetInfo();
            if (null == sheetinfo)
            {
                return false;
            }

            // The inverse sheet transform maps points into the space of the viewport boxes, the
            // same as in the other containment helpers.
            Transform3D inverse_ref = sheetinfo.Transform.Inverse();
            Matrix3 transform = Takeoff2DMarkupUtility.GetMatrix(inverse_ref);

            if (0 == pts.Count)
            {
                return false;
            }

            // The post-increment takes point 0 as the reference, so the loop compares from the
            // second point onward.
            int i = 0;
            Point2D model_pt = ConvertToModelSpace(pts[i++], transform);
            var used_viewports = GetUsedViewports(model_pt, sheetinfo.Viewports);

            for (; i < pts.Count; i++)
            {
                model_pt = ConvertToModelSpace(pts[i], transform);

                var used_viewports_2 = GetUsedViewports(model_pt, sheetinfo.Viewports);
                if (used_viewports.Count != used_viewports_2.Count)
                {
                    return true;
                }
                else
                {
                    foreach (var viewport in used_viewports)
                    {
                        if (!used_viewports_2.Contains(viewport))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Narrows the sheet's viewports list by list, keeping those that contain every point, and
        /// returns null as soon as none remain.
        /// </summary>
        protected Takeoff2DViewport GetTargetViewport(List<List<Point2D>> pts_array)
        {
            Takeoff2DSheetInfo sheetinfo = GetCurrent2DSheetInfo();
            if (null == sheetinfo)
            {
                return null;
            }

            var viewports = sheetinfo.Viewports;
            if (null == viewports || 0 == viewports.Count)
            {
                return null;
            }

            // The public GetUsedViewports performs the sheet-space conversion for each list.
            foreach (var pts in pts_array)
            {
                viewports = GetUsedViewports(pts, viewports);
                if (null == viewports || 0 == viewports.Count)
                {
                    return null;
                }
            }

            // Picks the innermost survivor: a later viewport replaces the current choice when its
            // box lies within the current one. With A containing B, B wins in either order. With
            // two overlapping viewports that are not nested, the first one stays.
            Takeoff2DViewport target_viewport = null;
            foreach (var viewport in viewports)
            {
                if (null == target_viewport)
                {
                    target_viewport = viewport;
                }
                else
                {
                    BoundingBox2D viewport_bounding = viewport.GetBox();
                    // Within tests the new candidate against the current choice, so only a box
                    // strictly inside the current choice can replace it.
                    if (viewport_bounding.Within(target_viewport.GetBox()))
                    {
                        target_viewport = viewport;
                    }
                }
            }

            return target_viewport;
        }

        /// <summary>
        /// Single-list form: each converted point narrows the candidates, and the innermost
        /// survivor is chosen as above. An empty point list leaves every viewport as a candidate.
        /// </summary>
        public Takeoff2DViewport GetTargetViewport(IReadOnlyList<Point2D> pts)
        {
            Takeoff2DSheetInfo sheetinfo = GetCurrent2DSheetInfo();
            if (null == sheetinfo)
            {
                return null;
            }

            var viewports = sheetinfo.Viewports;
            if (0 == viewports.Count)
            {
                return null;
            }

            // Points are converted here once per point, unlike the list-of-lists overload, which
            // delegates the conversion to GetUsedViewports.
            Transform3D inverse_ref = sheetinfo.Transform.Inverse();
            Matrix3 transform = Takeoff2DMarkupUtility.GetMatrix(inverse_ref);

            for (int i = 0; i < pts.Count; i++)
            {
                Point2D pt = ConvertToModelSpace(pts[i], transform);
                viewports = GetUsedViewports(pt, viewports);
                if (0 == viewports.Count)
                {
                    return null;
                }
            }

            Takeoff2DViewport target_viewport = null;
            foreach (var viewport in viewports)
            {
                if (null == target_viewport)
                {
                    target_viewport = viewport;
                }
                else
                {
                    BoundingBox2D viewport_bounding = viewport.GetBox();
                    if (viewport_bounding.Within(target_viewport.GetBox()))
                    {
                        target_viewport = viewport;
                    }
                }
            }

            return target_viewport;
        }

        /// <summary>
        /// Returns the subset of common_viewports that contains every point of pts, or a new empty
        /// list when none do. A null candidate set or missing sheet info also gives an empty list.
        /// An empty pts returns common_viewports itself.
        /// </summary>
        public ICollection<Takeoff2DViewport> GetUsedViewports(IReadOnlyList<Point2D> pts, ICollection<Takeoff2DViewport> common_viewports)
        {
            if (null == common_viewports)
            {
                return new List<Takeoff2DViewport>(1);
            }

            Takeoff2DSheetInfo sheetinfo = GetCurrent2DSheetInfo();
            if (null == sheetinfo)
            {
                return new List<Takeoff2DViewport>(1);
            }

            // Each pass filters the previous pass's survivors, so the result is the intersection
            // over all points.
            var viewports = common_viewports;

            Transform3D inverse_ref = sheetinfo.Transform.Inverse();
            Matrix3 transform = Takeoff2DMarkupUtility.GetMatrix(inverse_ref);

            // An early exit happens on the first point outside every remaining viewport.
            for(int i = 0; i < pts.Count; i++)
            {
                Point2D pt = ConvertToModelSpace(pts[i], transform);
                viewports = GetUsedViewports(pt, viewports);
                if (null == viewports || 0 == viewports.Count)
                {
                    return new List<Takeoff2DViewport>(1);
                }
            }

            // When at least one point was tested, this is a fresh list built by the private
            // overload, not the caller's collection.
            return viewports;
        }

        /// <summary>
        /// Keeps the candidates whose box contains pt, within 0.001. An empty input is returned as
        /// the same instance, with no new list.
        /// </summary>
        private ICollection<Takeoff2DViewport> GetUsedViewports(Point2D pt, ICollection<Takeoff2DViewport> common_viewports)
        {
            if (0 == common_viewports.Count)
            {
                return common_viewports;
            }

            List<Takeoff2DViewport> viewports = new List<Takeoff2DViewport>();
            foreach (Takeoff2DViewport viewport in common_viewports)
            {
                // Viewports with an identity transform are never counted as containing a point.
                if (!viewport.Transform.IsIdentity())
                {
                    BoundingBox2D viewport_bounding = viewport.GetBox();
                    // The 0.001 tolerance lets points lying on a viewport edge count as inside.
                    if (viewport_bounding.Contains(pt, 0.001))
                    {
                        viewports.Add(viewport);
                    }
                }
            }

            return viewports;
        }

        /// <summary>
        /// Treats the point as the row vector [x y 1] multiplied by the matrix, then divides by the
        /// homogeneous result when it is non-zero. Example: with an identity 2×2 part, row 2 of (5,
        /// -3, 1) maps (1,1) to (6,-2). An identity matrix returns the same point instance.
        /// </summary>
        private Point2D ConvertToModelSpace(Point2D world_space_pt, Matrix3 transform)
        {
            Point2D model_space_pt = world_space_pt;
            if (!transform.IsIdentity())
            {
                // Row 2 holds the translation, so the matrix is laid out in row-vector form, not
                // column-vector form.
                double model_x = (world_space_pt[0] * transform.Get(0, 0)) + (world_space_pt[1] * transform.Get(1, 0)) + transform.Get(2, 0);
                double model_y = (world_space_pt[0] * transform.Get(0, 1)) + (world_space_pt[1] * transform.Get(1, 1)) + transform.Get(2, 1);

                // With a w of 0 the division is skipped and the unscaled x and y are returned.
                double model_h = (world_space_pt[0] * transform.Get(0, 2)) + (world_space_pt[1] * transform.Get(1, 2)) + transform.Get(2, 2);
                if (0 != model_h)
                {
                    double inv = 1 / model_h;
                    model_x *= inv;
                    model_y *= inv;
                }

                model_space_pt = new Point2D(model_x, model_y);

            }
            return model_space_pt;
        }

        /// <summary>
        /// Default units are used when no sheet info is available. Otherwise the sheet units are
        /// mapped into the requested takeoff unit group.
        /// </summary>
        public TakeoffUnits GetSheetUnit(TakeoffUnitGroup group)
        {
            Takeoff2DSheetInfo sheetinfo = GetCurrent2DSheetInfo();
            if (null == sheetinfo)
            {
                return TakeoffUnits.Default;
            }

            return LcTkUnit.ConvertNWUnitsToTakeoffUnits(sheetinfo.SheetUnits, group);
        }

        /// <summary>
        /// Factory used by Clone and by any other caller that builds a markup from a stored type.
        /// Any type not listed here, Unknown included, yields null.
        /// </summary>
        public static Takeoff2DMarkup CreateMarkup(long id, MarkupType type)
        {
            switch (type)
            {
                case MarkupType.PolyArea:
                    return new TakeoffPolygonMarkup(id);
                // Both linear types share the polyline class, and SetType records which of the two
                // it is.
                case MarkupType.LinearDistance:
                case MarkupType.PolyLine:
                    {
                        TakeoffPolylineMarkup polyline = new TakeoffPolylineMarkup(id);
                        polyline.SetType(type);
                        return polyline;
                    }
                case MarkupType.CountArea:
                    return new TakeoffPolygonBackoutMarkup(id);
                case MarkupType.CountMarker:
                    return new TakeoffCountMarkup(id);
            }
            // Callers must handle null here, for example Clone on a markup of Unknown type.
            return null;
        }

        //对当前的点进行相交检测。如果击中相应的几何体， 返回值为HitTestResult类型实例。
        //否则为null
        public virtual HitTestResult HitTest(Point2D point, HitType type)
        {
            // The base markup reports no hit at any point.
            return null;
        }

        /// <summary>
        /// Zooms the given view to the combined extent of the markups. If any markup has no points,
        /// the method returns without zooming, and an empty sequence also leaves the view
        /// unchanged.
        /// </summary>
        public static void ZoomInOnMarkup(View viewer, IEnumerable<Takeoff2DMarkup> markups, double factor = 1.0)
        {
            BoundingBox2D box = null;

            double countmarkup_half_length = 1;

            bool is_valid = false;
            foreach (var markup in markups)
            {
                // The return leaves the whole method, so one empty markup cancels the zoom for all
                // of them.
                if (markup.PointListSize == 0)
                {
                    return;
                }

                is_valid = true;
                if (null == box)
                {
                    // The box is seeded from the first markup's first point and then grown by
                    // every later point.
                    box = new BoundingBox2D(markup.PointList[0]);
                }

                // A count marker is a single point, so a square of 1 unit on each side is added. A
                // marker at (10,5) adds (9,4) and (11,6), which gives the box a size even for a
                // lone marker.
                if (markup.Type == MarkupType.CountMarker)
                {
                    var pt = markup.PointList[0];

                    Point2D pt_left_bottom = new Point2D(pt.X - countmarkup_half_length, pt.Y - countmarkup_half_length);
                    Point2D pt_right_top = new Point2D(pt.X + countmarkup_half_length, pt.Y + countmarkup_half_length);

                    box.Add(pt_left_bottom);
                    box.Add(pt_right_top);
                }
                else
                {
                    foreach (var pt in markup.PointList)
                    {
                        box.Add(pt);
                    }

                    // A polygon's backout points are included, so the zoom covers its cut-outs as
                    // well.
                    if (markup.Type == MarkupType.PolyArea)
                    {
                        var poly_markup = markup as TakeoffPolygonMarkup;
                        foreach (var backout_markup in poly_markup.Backouts)
                        {
                            foreach (var pt in backout_markup.PointList)
                            {
                                box.Add(pt);
                            }
                        }
                    }
                }
            }

            // True only when at least one markup was visited, so box is never null here.
            if (is_valid)
            {
                Takeoff2DMarkupUtility.ZoomInCurViewOnBoundingBox((LcOaViewer)viewer.Viewer, box.MinPoint, box.MaxPoint, factor, false);
            }
        }
    }
}
