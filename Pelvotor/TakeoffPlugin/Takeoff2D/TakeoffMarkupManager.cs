/*
 * Keeps the 2D takeoff markups of the active sheet in memory, tracks which of them are selected,
 * draws and hit-tests them, and copies and pastes them. Load fills the collection from the takeoff
 * database for the active sheet. OnDatabaseChanged keeps it in step as markup and item rows
 * change, and Clear empties it when the sheet or document goes away. Points read from the database
 * pass through the sheet transform held in SheetInfo; Copy applies the inverse before caching, so
 * Paste can apply the target sheet's transform. Selection changes are batched through a counter,
 * so each batch raises at most one selection-changed event.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Controls;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.TakeoffPlugin.VM;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
    using LcUOption = Autodesk.Pelvotor.Api.Interop.LcUOption;
    using TakeoffPlugin = Autodesk.Pelvotor.TakeoffPlugin;
    /// <summary>
    /// Collection order doubles as stacking order. Drawing walks it in reverse, hit testing walks
    /// it forward, and MoveToFront puts a markup first, so that markup is hit first and drawn last.
    /// </summary>
    public class TakeoffMarkupManager
    {
        public TakeoffMarkupManager()
        {
            m_markup_collection = new TakeoffMarkupCollection();
            m_selected_markup = new HashSet<Int64>();
            this.SheetInfo = null;
            m_copy_markup_cache = new Dictionary<long, List<Takeoff2DMarkup>>();
            // -1 means nothing has been copied yet; Paste compares this value with the active
            // sheet's row id.
            m_copy_markup_sheet_id = -1;
            m_copy_markup_sheet_info = null;
        }
        public IEnumerable<Takeoff2DMarkup> MarkupCollection
        {
            get
            {
                return m_markup_collection;
            }
        }
        /// <summary>
        /// A backout is stored in the collection before its polygon is looked up. The backout is
        /// attached to the first polygon with the same ObjectId, and that polygon moves to the
        /// front. Returns false only when the backout has no such polygon, and then the backout is
        /// taken out of the collection again.
        /// </summary>
        public bool AddMarkup( Takeoff2DMarkup markup )
        {
            m_markup_collection.Add(markup);
            markup.Manager = this;

            if( markup.Type == MarkupType.PolygonBackout )// if it is backout markup, add backout to the polygon
            {
                TakeoffPolygonBackoutMarkup backout_markup = markup as TakeoffPolygonBackoutMarkup;
                Int64 object_id = backout_markup.ObjectId;
                // By now the backout itself is in the collection, but the Polygon type test skips
                // it. The method returns right after MoveToFront, so the collection is not
                // enumerated any further once it has been reordered.
                foreach( Takeoff2DMarkup tmp in MarkupCollection)
                {
                    if( tmp.ObjectId == object_id && tmp.Type == MarkupType.Polygon)
                    {
                        TakeoffPolygonMarkup polygon_markup = tmp as TakeoffPolygonMarkup;
                        polygon_markup.AddBackout(backout_markup);
                        m_markup_collection.MoveToFront(polygon_markup.Id);//bring to the front to make the re-draw easier

                        return true;
                    }
                }

                m_markup_collection.Remove(markup.Id);
                return false;//couldn't find the corresponding polygon markup
            }
            
            return true;
        }
        /// <summary>
        /// Returns null when the id is not in the collection.
        /// </summary>
        public Takeoff2DMarkup GetMarkup( Int64 id )
        {
            if( m_markup_collection.Contains(id) )
                return m_markup_collection[id];
            return null;
        }
        public bool ContainsMarkup( Int64 id )
        {
            return m_markup_collection.Contains(id);
        }
        /// <summary>
        /// Only takes the markup out of the collection. The selection set and any polygon-backout
        /// link stay as they are; HandleDeleteMarkup takes care of those for deletions that come
        /// from the database.
        /// </summary>
        public bool RemoveMarkup( Int64 id )
        {
            if( m_markup_collection.Contains(id) )
            {
                m_markup_collection.Remove(id);
                return true;
            }
            return false;
        }
        public int MarkupCount
        {
            get
            {
                return m_markup_collection.Count;
            }
        }
        public IEnumerable<Int64> SelectedMarkupCollection
        {
            get
            {
                return m_selected_markup;
            }
        }
        /// <summary>
        /// Backouts are skipped because their selection is answered through their polygon (see
        /// IsMarkupSelected). The loop runs inside one edit batch, so clearing many markups ends in
        /// at most one selection-changed event, raised when the outermost batch closes.
        /// </summary>
        public void ClearSelection()
        {
            using( EditSelection() )
            {
                foreach( Takeoff2DMarkup tmp in m_markup_collection )
                {
                    if( tmp.Type != MarkupType.PolygonBackout )
                        tmp.Selected = false;
                }
            }
        }
        /// <summary>
        /// Only maintains the id set. The batch around it raises the selection event at once,
        /// unless a larger batch is already open.
        /// </summary>
        internal void AddSelectedMarkup( Takeoff2DMarkup markup )
        {
            using( EditSelection() )
            {
                m_selected_markup.Add( markup.Id );
            }
        }
        internal void RemoveSelectedMarkup( Takeoff2DMarkup markup )
        {
            using( EditSelection() )
            {
                m_selected_markup.Remove( markup.Id );
            }
        }
        /// <summary>
        /// A backout is answered through its owning polygon when it has one. The id must be both in
        /// the collection and in the selection set, so the selected id of a markup no longer in the
        /// collection reads as not selected.
        /// </summary>
        public bool IsMarkupSelected( Takeoff2DMarkup markup )
        {
            Takeoff2DMarkup target = markup;
            if( markup.Type == MarkupType.PolygonBackout )
            {
                TakeoffPolygonBackoutMarkup backout = markup as TakeoffPolygonBackoutMarkup;
                TakeoffPolygonMarkup polygon = backout.Markup;
                if( polygon != null ) target = polygon;
            }

            if( m_markup_collection.Contains(target.Id) && m_selected_markup.Contains(target.Id)) return true;

            return false;
        }
        public int SelectedMarkupCount
        {
            get
            {
                return m_selected_markup.Count;
            }
        }
        /// <summary>
        /// Batches nest here. This method opens one batch and ClearSelection opens another, so the
        /// counter goes 1, 2, back to 1 and finally 0, and only the last EndEditSelection raises
        /// the event. Backouts in marks are ignored.
        /// </summary>
        public void SetMarkupSelectedExclusive( IEnumerable<Takeoff2DMarkup> marks )
        {
            using( EditSelection() )
            {
                ClearSelection();
                foreach( Takeoff2DMarkup markup in marks )
                {
                    if (markup.Type != MarkupType.PolygonBackout)
                        markup.Selected = true;
                }
            }
        }
        /// <summary>
        /// Picks at most one markup per object id: the first match in collection order, which is
        /// the front-most one. Example: ids {7, 9} and front-to-back markups A(7), B(7), C(9)
        /// select A and C; B is skipped because 7 was removed from the set after A matched. The
        /// loop stops early once every id has a match. The result replaces the selection even when
        /// it is empty.
        /// </summary>
        public void SelectedObjectsCorrespondingMarkups( IReadOnlyList<Int64> ObjectId, bool focus = true , bool forcerefresh = true)
        {
            HashSet<Int64> local_object_id = new HashSet<Int64>(ObjectId);

            List<Takeoff2DMarkup> local_selected_markups = new List<Takeoff2DMarkup>();
            foreach (Takeoff2DMarkup markup in m_markup_collection)
            {
                if (local_object_id.Count == 0) break;

                if (markup.Type != MarkupType.PolygonBackout)
                {
                    if (local_object_id.Contains(markup.ObjectId))
                    {
                        local_selected_markups.Add(markup);
                        local_object_id.Remove(markup.ObjectId);
                    }
                }
            }

            SetMarkupSelectedExclusive(local_selected_markups);
            if (focus) Takeoff2DMarkup.ZoomInOnMarkup(Application.MainDocument.ActiveView, local_selected_markups, 1.0);
            if (forcerefresh) TryRedrawOverlay();
        }
        /// <summary>
        /// Must be paired with EndEditSelection. EditSelection does the pairing through a using
        /// block, so the count is restored even if the body throws.
        /// </summary>
        public void BeginEditSelection()
        {
            m_edit_selection_count ++;
        }
        
        /// <summary>
        /// Always tries to raise the event, so a batch that changed nothing still raises one when
        /// the count returns to zero.
        /// </summary>
        public void EndEditSelection()
        {
            m_edit_selection_count --;
            RaiseSelectedMarkupChanged();
        }
        
        /// <summary>
        /// to batch set markup seleciton 
        /// </summary>
        /// <returns></returns>
        public IDisposable EditSelection()
        {
            return new EditSelectionIDisposable(this);
        }

        /// <summary>
        /// Holds the batch open from construction to Dispose. The manager reference is cleared
        /// after EndEditSelection so that one instance does not decrement the counter a second
        /// time.
        /// </summary>
        private class EditSelectionIDisposable : IDisposable
        {
            private TakeoffMarkupManager m_manager;
            public EditSelectionIDisposable( TakeoffMarkupManager manager )
            {
                m_manager = manager;
                m_manager.BeginEditSelection();
            }
            public void Dispose()
            {
                m_manager.EndEditSelection();
                m_manager = null;
            }
        }

        /// <summary>
        /// Suppressed while any batch is open. When raised, the event carries this manager as
        /// sender.
        /// </summary>
        private void RaiseSelectedMarkupChanged()
        {
            if( m_edit_selection_count == 0 )
                TakeoffEvents.Instance.RaiseTakeoff2DSelectedMarkupChangedEvent(this, EventArgs.Empty);
        }
        /// <summary>
        /// Markups are matched by Id, and ids that are not in the collection are never matched.
        /// Backouts are left alone because they are drawn with their polygon. All flags are set in
        /// one batch, and a single overlay redraw is requested at the end.
        /// </summary>
        public void SetMarkupVisibilityExclusive( IEnumerable<Takeoff2DMarkup> markups )
        {
            HashSet<Int64> display_id = new HashSet<Int64>();
            foreach( Takeoff2DMarkup tmp in markups )
                display_id.Add(tmp.Id);

            List<Takeoff2DMarkup> visibles = new List<Takeoff2DMarkup>();
            List<Takeoff2DMarkup> hides = new List<Takeoff2DMarkup>();
            
            foreach(Takeoff2DMarkup tmp in m_markup_collection )
            {
                if( tmp.Type != MarkupType.PolygonBackout )
                {
                    if ( display_id.Contains( tmp.Id ) ) visibles.Add( tmp );
                    else hides.Add( tmp );
                }
            }

            using( EditSelection() )
            {
                foreach (Takeoff2DMarkup tmp in visibles)
                    tmp.Visible = true;
                foreach(Takeoff2DMarkup tmp in hides)
                    tmp.Visible = false;
            }

            TryRedrawOverlay();
        }
        /// <summary>
        /// Unlike SetMarkupVisibilityExclusive, this method and HideAll also set the flag on
        /// backouts.
        /// </summary>
        public void ShowAll()
        {
            using( EditSelection() )
            {
                foreach( Takeoff2DMarkup tmp in m_markup_collection )
                    tmp.Visible = true;
            }

            TryRedrawOverlay();
        }
        public void HideAll()
        {
            using( EditSelection() )
            {
                foreach( Takeoff2DMarkup tmp in m_markup_collection )
                    tmp.Visible = false;
            }

            TryRedrawOverlay();
        }
        
        /// <summary>
        /// Boxes that only touch still count as overlapping, because every test is strict. Example:
        /// box1 X from 0 to 2 and box2 X from 3 to 5 gives 2 &lt; 3, so box1 is outside. If box2
        /// started at 2, box1 would not be outside.
        /// </summary>
        private static bool Box1OutsideOfBox2( BoundingBox2D box1 , BoundingBox2D box2 )
        {
            if(box1.MaxPoint.X < box2.MinPoint.X ||
               box1.MinPoint.X > box2.MaxPoint.X ||
               box1.MaxPoint.Y < box2.MinPoint.Y ||
               box1.MinPoint.Y > box2.MaxPoint.Y )
                return true;

            return false;
        }
        /// <summary>
        /// Walks back to front so that markups drawn later appear on top. A null containerBox turns
        /// culling off; otherwise markups whose box lies wholly outside it are skipped. Selected
        /// markups are left to DrawSelected, which paints them over these.
        /// </summary>
        public void DrawNonSelected(ITakeoffGraphics g, BoundingBox2D containerBox)
        {
            //draw back to front
            IEnumerator<Takeoff2DMarkup> enumerator = m_markup_collection.GetReverseEnumerator();
            while(enumerator.MoveNext() )
            {
                Takeoff2DMarkup markup = enumerator.Current;

                if( ! markup.Selected && markup.Type != MarkupType.PolygonBackout )//non-selected markups first, backout is drawn in its polygon
                {
                    BoundingBox2D markupBoundingBox = markup.GetBoundingBox();

                    if (containerBox == null || !Box1OutsideOfBox2(markupBoundingBox, containerBox))
                    {
                        markup.Draw(g, false, false);   
                    }
                }
            }
        }
        /// <summary>
        /// Lazily filters the collection for DrawSelected. Each MoveNext advances the reverse
        /// enumerator until it finds a selected, non-backout markup whose box meets the container
        /// box; the box is first grown by a margin unless the markup is a vertex.
        /// </summary>
        private class SelectedMarkupDrawingEnumeration : IEnumerable<Takeoff2DMarkup>
        {
            private class SelectedMarkupDrawingEnumerator : IEnumerator<Takeoff2DMarkup>
            {
                private IEnumerator<Takeoff2DMarkup> m_markups;
                private BoundingBox2D m_container_box;
                public SelectedMarkupDrawingEnumerator(SelectedMarkupDrawingEnumeration enumeration)
                {
                    m_markups = enumeration.m_markup_collection.GetReverseEnumerator();
                    m_container_box = enumeration.m_container_box;
                }
                public Takeoff2DMarkup Current
                {
                    get { return m_markups.Current; }
                }

                public void Dispose()
                {
                }

                object IEnumerator.Current
                {
                    get { return Current; }
                }

                public bool MoveNext()
                {
                    while(m_markups.MoveNext())
                    {
                        Takeoff2DMarkup markup = m_markups.Current;

                        if (markup.Selected && markup.Type != MarkupType.PolygonBackout)
                        {
                            BoundingBox2D markupBoundingBox = markup.GetBoundingBox();

                            // The margin is the vertex size plus the line width, so handles and
                            // thick lines at a markup's edge still count as visible when the bare
                            // geometry lies just outside the container. Example: a vertex size of
                            // 6 and a line width of 2 grow the box by 8 on every side.
                            if (markup.Type != MarkupType.Vertex)
                            {
                                double margin = Takeoff2DDrawOptions.instance.VertexPixelSize + Takeoff2DDrawOptions.instance.LinePixelWidth;
                                
                                markupBoundingBox = new BoundingBox2D(
                                    markupBoundingBox.MinPoint.Subtract(margin),
                                    markupBoundingBox.MaxPoint.Add(margin)
                                    );
                            }

                            // A null container box keeps every selected markup.
                            if (m_container_box == null || !Box1OutsideOfBox2(markupBoundingBox, m_container_box))
                            {
                                return true;
                            }
                        }
                    }
                    return false;
                }

                public void Reset()
                {
                    m_markups.Reset();
                }
            }

            private TakeoffMarkupCollection m_markup_collection;
            private BoundingBox2D m_container_box;

            public SelectedMarkupDrawingEnumeration(TakeoffMarkupCollection markupCollection ,BoundingBox2D containerBox)
            {
                m_markup_collection = markupCollection;
                m_container_box = containerBox;
            }

            public IEnumerator<Takeoff2DMarkup> GetEnumerator()
            {
                return new SelectedMarkupDrawingEnumerator( this );
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }

        /// <summary>
        /// draw selected markups from back to front
        /// </summary>
        /// <param name="g"></param>
        /// <param name="containerBox"></param>
        public void DrawSelected(ITakeoffGraphics g, BoundingBox2D containerBox)
        {
            // The whole list is built before drawing, so the static Draw receives all selected
            // markups at once, in back-to-front order.
            var drawingList = new SelectedMarkupDrawingEnumeration( m_markup_collection , containerBox ).ToList();
            Takeoff2DMarkup.Draw(g,drawingList, false);
        }
        
        /// <summary>
        /// draw all the markups, bt m_markup_collection has all markups
        /// </summary>
        /// <param name="g"></param>
        public void Draw( ITakeoffGraphics g)
        {
            // draw non-selected markups from back to front
            IEnumerator<Takeoff2DMarkup> enumerator = m_markup_collection.GetReverseEnumerator();
            while (enumerator.MoveNext())
            {
                Takeoff2DMarkup markup = enumerator.Current;

                if (!markup.Selected && markup.Type != MarkupType.PolygonBackout)
                    markup.Draw(g, false, false);
            }

            // Same two passes as DrawNonSelected and DrawSelected, but with no culling and with
            // each selected markup drawn on its own. Reset rewinds the reverse enumerator so the
            // second pass starts again from the back, which puts selected markups over unselected
            // ones.
            enumerator.Reset();
            // draw selected markups from back to front
            while (enumerator.MoveNext())
            {
                Takeoff2DMarkup markup = enumerator.Current;

                if (markup.Type != MarkupType.PolygonBackout && markup.Selected)
                    markup.Draw(g, false, false);
            }
        }

        /// <summary>
        /// Draws vertex backgrounds for selected markups from back to front. Culling with the grown
        /// box happens only when containerBox is given and the markup is not a vertex; vertex
        /// markups, and every selected markup when no container is given, are always drawn.
        /// </summary>
        public void DrawVerticesBackground(ITakeoffGraphics g , BoundingBox2D containerBox)
        {
            var enumerator = m_markup_collection.GetReverseEnumerator();
            enumerator.Reset();
            while(enumerator.MoveNext())
            {
                Takeoff2DMarkup markup = enumerator.Current;
                if( markup.Selected )
                {
                    if(markup.Type != MarkupType.Vertex && containerBox != null )
                    {
                        BoundingBox2D markupBoudningBox = markup.GetBoundingBox();
                        double margin = Takeoff2DDrawOptions.instance.VertexPixelSize + Takeoff2DDrawOptions.instance.LinePixelWidth;
                        markupBoudningBox = new BoundingBox2D(markupBoudningBox.MinPoint.Subtract(margin) , markupBoudningBox.MaxPoint.Add(margin));

                        if(Box1OutsideOfBox2(markupBoudningBox , containerBox)) 
                            continue;// this selected markup is not going to draw 
                    }
                    if( markup.Selected ) markup.DrawVerticesBackground(g,false);
                }
            }
        }
        /// <summary>
        /// Load registers this handler and Clear removes it, so the handler is attached only while
        /// markups are loaded for a sheet.
        /// </summary>
        public void RegisterHandleOnRequestCurrentSheetInfoEvent()
        {
            TakeoffEvents.Instance.RequestCurrentSheetInfoEvent += this.OnRequestCurrentSheetInfoEvent;
        }

        public void UnRegisterHandleOnRequestCurrentSheetInfoEvent()
        {
            TakeoffEvents.Instance.RequestCurrentSheetInfoEvent -= this.OnRequestCurrentSheetInfoEvent;
        }

        /// <summary>
        /// Fills the request only if no earlier handler has answered it. It leaves the request null
        /// while SheetInfo is null.
        /// </summary>
        private void OnRequestCurrentSheetInfoEvent(object sender, RequestCurrentSheetInfoEventArgs e)
        {
            if (e.SheetInfo == null)
                e.SheetInfo = this.SheetInfo;
        }

        /// <summary>
        /// Returns the ids of markup rows whose object has the given item as its parent. It does
        /// this by joining the markup, item and object tables on the item id and the object's
        /// parent column; the item id is formatted straight into the SQL text.
        /// </summary>
        private List<long> FindAllMarkupsInItem(Int64 item_id)
        {
            DocumentTakeoff takeoff = Application.MainDocument.GetTakeoff();
            List<Int64> items = new List<long>();

            string query = string.Format(@"SELECT {0}.{1} FROM {0},{2},{3} WHERE {2}.{1} = {4} AND {0}.{5} = {3}.{1} AND {3}.{6} = {2}.{1}",
                LcTkUtility.GetDatabaseTableName(LcTkUtility.MarkupTableName),
                LcTkUtility.ConfigTableIDColumnName,
                takeoff.Items.DbTableName,
                takeoff.Objects.DbTableName,
                item_id,
                LcTkUtility.MarkupTableObjectIdColumnName,
                LcTkUtility.ObjectTableParentColumnName
                );

            var results = TakeoffPlugin.Utils.DataReaderHelper.Select(takeoff.Database.Value, query);

            foreach(var row in results)
            {
                items.Add((long)row[LcTkUtility.ConfigTableIDColumnName]);
            }

            return items;
        }
        /// <summary>
        /// Markup-table rows are added or removed one by one. An updated item row re-reads every
        /// markup under that item, because item columns such as line thickness are joined into each
        /// markup. A non-default ActionType makes inserts check the active sheet, and the recreated
        /// or updated markups are collected for the undo/redo event. A redraw is requested once if
        /// any markup or item row changed, and the receive event is raised on every call, carrying
        /// whether a redraw was requested.
        /// </summary>
        public void OnDatabaseChanged(DatabaseChangedEventList list)
        {
            bool redraw = false;
            List<Takeoff2DMarkup> valid_recreated_markups = new List<Takeoff2DMarkup>();

            foreach ( TakeoffDatabaseChange change in list.Changes )
            {
                if( change.TableType == LcTkTableEnum.Markup )
                {
                    redraw = true;
                    switch ( change.ChangedType )
                    {
                        case DatabaseChangeTypes.InsertedRow:
                            {
                                // The uint cast compares ActionType with zero, the same test as
                                // comparing it with its default value two lines below.
                                Takeoff2DMarkup new_markup = this.HandleNewMarkup(change.RowId, ((uint)list.ActionType) != 0);
                                if (new_markup != null)
                                {
                                    if(list.ActionType != default(DatabaseActionType))
                                        valid_recreated_markups.Add(new_markup);
                                }
                                break;
                            }
                        case DatabaseChangeTypes.DeletedRow:
                            HandleDeleteMarkup(change.RowId);
                            break;
                        default:
                            break;
                    }
                }
                if(change.TableType == LcTkTableEnum.eITEMS)
                {
                    redraw = true;
                    switch(change.ChangedType)
                    {
                        case DatabaseChangeTypes.UpdatedRow:
                        {
                        // Every markup whose object belongs to the changed item is refreshed in
                        // place, not only markups that are selected or visible.
                        List<long> markup_id = FindAllMarkupsInItem(change.RowId);
                        foreach(long tmp_id in markup_id)
                        {
                            Takeoff2DMarkup tmp = this.HandleUpdateMarkup(tmp_id);
                            if (tmp != null && list.ActionType != default(DatabaseActionType) )
                            {
                                valid_recreated_markups.Add(tmp);
                            }
                        }

                        break;
                        }
                    }
                }
            }

            // Raised only for actions with a non-default ActionType, since markups are collected
            // only in that case.
            if(valid_recreated_markups.Count > 0)
                TakeoffEvents.Instance.RaiseTakeoff2DMarkupCreatedOrUpdatedByUndoRedoEvent(this, new Takeoff2DMarkupCreatedOrUpdatedByUndoRedoEventArgs(valid_recreated_markups));

            if( redraw ) TryRedrawOverlay();

            TakeoffEvents.Instance.RaiseTakeoff2DMarkupRecieveDatabaseChangeEvent(null,new Takeoff2DMarkupRecieveDatabaseChangeEventArgs( list.ActionType, redraw ));
        }
        /// <summary>
        /// Reads the row, then, when checkSameSheet is set, drops the markup unless a 2D sheet is
        /// active and the markup's object lies on that sheet; the check compares sheet row ids. A
        /// markup that AddMarkup rejects, such as a backout without its polygon, also gives null.
        /// </summary>
        private Takeoff2DMarkup HandleNewMarkup(Int64 rowId, bool checkSameSheet = false)
        {
            Takeoff2DMarkup markup = this.GetDatabaseMarkup(rowId);
            if( markup == null) return null;

            //check markup is in current sheet
            if (checkSameSheet)
            {
                if (Application.MainDocument != null && Application.MainDocument.ActiveSheet != null && Application.MainDocument.ActiveSheetType == SheetType.D2Ddwf)
                {
                    Guid currentSheetGuid = Application.MainDocument.ActiveSheet.Guid;
                    Int64 currentSheetId = LcTkConfigManager.Instance.GetSheetId().GetRowId(currentSheetGuid);
                    // The object's sheet id is read as a string from the objects table and parsed,
                    // so the object row must exist and hold a numeric sheet id.
                    Int64 markup_sheet_id = Int64.Parse(DatabaseUtilities.SelectEntity(LcTkTableEnum.eOBJECTS, markup.ObjectId, Application.MainDocument.GetTakeoff().Objects.SheetId.Name));
                    if (currentSheetId != markup_sheet_id)
                        return null;

                }
                else
                    return null;
            }
            if( this.AddMarkup(markup) ) return markup;
            else return null;
        }
        /// <summary>
        /// Copies the fresh database values into the existing instance instead of replacing it, so
        /// objects that already hold this markup see the change. Only ids already in the collection
        /// are updated. The updated markup, or for a backout its polygon, is moved to the front and
        /// returned; that is what the undo/redo event then reports.
        /// </summary>
        private Takeoff2DMarkup HandleUpdateMarkup(Int64 rowId)
        {
            if (m_markup_collection.Contains(rowId))
            {
                Takeoff2DMarkup markup = this.GetDatabaseMarkup(rowId);
                if (markup != null)
                {
                    Takeoff2DMarkup old_markup = m_markup_collection[rowId];
                    old_markup.SetType(markup.Type);
                    old_markup.ObjectId = markup.ObjectId;
                    old_markup.ReplacePoints(markup.PointList);
                    old_markup.Color = markup.Color;
                    old_markup.Transparency = markup.Transparency;
                    old_markup.LineThickness = markup.LineThickness;

                    TakeoffPolygonBackoutMarkup m_tmppgon = old_markup as TakeoffPolygonBackoutMarkup;
                    if(m_tmppgon != null)
                    {
                        m_markup_collection.MoveToFront(m_tmppgon.Markup.Id);
                        return m_tmppgon.Markup;
                    }
                    else
                    {
                        m_markup_collection.MoveToFront(old_markup.Id);
                        return old_markup;
                    }

                }
            }

            return null;
        }
        /// <summary>
        /// Order matters: the backout is unlinked from its polygon and the id leaves the selection
        /// set before the markup leaves the collection. RemoveSelectedMarkup raises the selection
        /// event unless a batch is open.
        /// </summary>
        private void HandleDeleteMarkup(Int64 rowId)
        {
            if (m_markup_collection.Contains(rowId))
            {
                Takeoff2DMarkup markup = m_markup_collection[rowId];
                if(markup.Type == MarkupType.PolygonBackout)
                {
                    TakeoffPolygonBackoutMarkup backout = markup as TakeoffPolygonBackoutMarkup;
                    TakeoffPolygonMarkup polygon_markup = backout.Markup;
                    polygon_markup.RemoveBackout(backout);
                }
                this.RemoveSelectedMarkup(m_markup_collection[rowId]);
                m_markup_collection.Remove(rowId);
            }
        }
        /// <summary>
        /// Unlike a sheet change, unloading also forgets the copy cache. Copied markups therefore
        /// survive a switch of sheet, which allows a cross-sheet paste, but not the unloading of
        /// the takeoff.
        /// </summary>
        public void OnDocumentTakeoffUnloading(object sender, EventArgs e)
        {
            this.Clear();

            m_copy_markup_cache.Clear();
            m_copy_markup_sheet_id = -1;
            m_copy_markup_sheet_info = null;
        }
        public void OnDocumentSheetChanging(object sender, EventArgs e)
        {
            this.Clear();
        }
        /// <summary>
        /// Paired with OnDocumentSheetChanging: Clear resets m_loaded, so this Load reads the new
        /// sheet.
        /// </summary>
        public void OnDocumentSheetChanged(object sender, EventArgs e)
        {
            this.Load(); 
        }
        /// <summary>
        /// Only SheetInfo is swapped here. Loaded markup points keep the transform they were read
        /// with, whereas OnFragTransformChanged also reloads them.
        /// </summary>
        public void OnUnitsChanged(object sender, EventArgs e)
        {
            // Update sheet information based on the new units.
            var model = Takeoff2DSheetInfo.GetModel();
            if (model != null)
            {
                var sheet_info = new Takeoff2DSheetInfo(model);
                // Equals decides whether the rebuilt info differs, and SetViewports runs only for
                // an info that is kept.
                if (!sheet_info.Equals(this.SheetInfo))
                {
                    sheet_info.SetViewports(model);
                    this.SheetInfo = sheet_info;
                }
            }
        }
        public void OnFragTransformChanged(object sender, EventArgs e)
        {
            var model = Takeoff2DSheetInfo.GetModel();
            if (model != null)
            {
                var sheet_info = new Takeoff2DSheetInfo(model);
                if (!sheet_info.Equals(this.SheetInfo))
                {
                    sheet_info.SetViewports(model);
                    this.SheetInfo = sheet_info;
                }

                // Runs even when SheetInfo did not change. ReLoad itself does nothing unless
                // markups are loaded.
                ReLoad();
            }
        }
        /// <summary>
        /// Resets m_loaded so that the next Load reads the database again. Selection is cleared
        /// while the markups are still in the collection, because ClearSelection walks the
        /// collection.
        /// </summary>
        public void Clear()
        {
            m_loaded = false;
            this.UnRegisterHandleOnRequestCurrentSheetInfoEvent();
            this.ClearSelection();
            m_markup_collection.Clear();
            this.SheetInfo = null;
        }
        /// <summary>
        /// Reads once per sheet, and only for an active 2D sheet whose takeoff is set up and that
        /// has a sheet row id (-1 means none). Rows are joined with the object table to keep those
        /// on this sheet, and with the item table for each markup's line thickness. Points are
        /// deserialized and mapped through the sheet transform, and markups with no points are not
        /// added.
        /// </summary>
        public void Load()
        {
            if ( m_loaded ) return ;
            if (Application.MainDocument != null && Application.MainDocument.ActiveSheet != null && Application.MainDocument.ActiveSheetType == SheetType.D2Ddwf)
            {
                DocumentTakeoff takeoff = Application.MainDocument.GetTakeoff();
                if( takeoff.GetHasSetUp() )
                {
                    m_loaded = true;
                    this.RegisterHandleOnRequestCurrentSheetInfoEvent();

                    // SheetInfo
                    var model = Takeoff2DSheetInfo.GetModel();
                    if( model != null )
                    {
                        this.SheetInfo = new Takeoff2DSheetInfo(model);
                        this.SheetInfo.SetViewports(model);
                    }
                    
                    Guid sheetInstanceGuid = Application.MainDocument.ActiveSheet.Guid;
                    Int64 sheet_id = LcTkConfigManager.Instance.GetSheetId().GetRowId(sheetInstanceGuid);
                    if (sheet_id != -1)
                    {
                        string query = null;
                        {
                            query = string.Format(@"SELECT {0}.*, {6}.{7} FROM {0},{1},{6} WHERE {0}.{2} = {1}.{3} AND {1}.{4} = {5} AND {1}.{8} = {6}.{9}",
                                LcTkUtility.GetDatabaseTableName(LcTkUtility.MarkupTableName),
                                takeoff.Objects.DbTableName,
                                LcTkUtility.MarkupTableObjectIdColumnName,
                                takeoff.Objects.RowId.Name,
                                takeoff.Objects.SheetId.Name,
                                sheet_id,
                                takeoff.Items.DbTableName,
                                LcTkUtility.ItemTableLineThicknessColumnName,
                                LcTkUtility.ObjectTableParentColumnName,
                                LcTkUtility.ItemTableIDColumnName
                                );
                        }

                        IEnumerable<DataReaderRef> rows = TakeoffPlugin.Utils.DataReaderHelper.Select(takeoff.Database.Value, query);
                        
                        Matrix3 trans = null;
                        if(this.SheetInfo != null )
                        {
                            trans = Takeoff2DMarkupUtility.GetMatrix(SheetInfo.Transform);
                        }

                        foreach ( DataReaderRef row in rows )
                        {
                            // The type is stored as an integer and cast straight to MarkupType.
                            // The casts to TakeoffPolygonMarkup further down depend on
                            // CreateMarkup returning that class for Polygon rows.
                            MarkupType type = (MarkupType)(Int64)row[LcTkUtility.MarkupTableTypeColumnColumnName];
                            Int64 id = (Int64)row[LcTkUtility.ConfigTableIDColumnName];
                            Takeoff2DMarkup markup = Takeoff2DMarkup.CreateMarkup(id,type);

                            markup.Color = (Int32)(Int64)row[LcTkUtility.MarkupTableColorColumnColumnName];
                            markup.Transparency = (double)row[LcTkUtility.MarkupTableTransparencyColumnColumnName];
                            markup.LineThickness = (double)row[LcTkUtility.ItemTableLineThicknessColumnName];
                            markup.ObjectId = (Int64)row[LcTkUtility.MarkupTableObjectIdColumnName];

                            byte[] bytes = row[LcTkUtility.MarkupTablePointsColumnColumnName] as byte[];
                            if ( bytes != null )
                            {
                                List<Point2D> points = new List<Point2D>();
                                Takeoff2DMarkupUtility.DeSerializePoints(bytes , points);

                                // Multiply hands back the same list when the matrix is the
                                // identity, so an untransformed sheet costs no extra copying.
                                if(trans != null)//multiply scale
                                {
                                    points = Multiply(points, trans);
                                }
                                
                                markup.ReplacePoints(points);
                            }

                            if(markup.PointListSize > 0)
                            {
                                // Markups are added in row order, which becomes their initial
                                // stacking order.
                                m_markup_collection.Add(markup);
                                markup.Manager = this;
                            }
                        }

                        // 
                        // assoicate backout with polygon
                        //

                        Dictionary<Int64 , TakeoffPolygonMarkup> polygonMarkups = new Dictionary<long, TakeoffPolygonMarkup>();
                        List<TakeoffPolygonBackoutMarkup> backoutMarkups = new List<TakeoffPolygonBackoutMarkup>();

                        // Backouts are linked only after all rows are read, so a backout row that
                        // comes before its polygon row still finds it. Polygons are keyed by
                        // ObjectId, one polygon per object.
                        foreach(Takeoff2DMarkup markup in this.MarkupCollection)
                        {
                            if( markup.Type == MarkupType.Polygon )
                            {
                                polygonMarkups.Add( markup.ObjectId , (TakeoffPolygonMarkup)markup );
                            }

                            if (markup.Type == MarkupType.PolygonBackout)
                            {
                                backoutMarkups.Add((TakeoffPolygonBackoutMarkup)markup);
                            }
                        }

                        foreach( TakeoffPolygonBackoutMarkup backout in backoutMarkups )
                        {
                            Int64 objectId = backout.ObjectId;
                            TakeoffPolygonMarkup polygon = polygonMarkups[objectId];
                            polygon.AddBackout(backout);
                        }
                    }
                }
            }           
        }
        /// <summary>
        /// Rereads the same rows as Load and updates the existing markups by id, in place, so
        /// selection and held references stay valid. It creates no markups and links no backouts.
        /// Each row with points is expected to have its id already in the collection, as Load left
        /// it.
        /// </summary>
        public void ReLoad()
        {
            if (m_loaded && Application.MainDocument != null && Application.MainDocument.ActiveSheet != null && Application.MainDocument.ActiveSheetType == SheetType.D2Ddwf)
            {
                DocumentTakeoff takeoff = Application.MainDocument.GetTakeoff();
                if (takeoff.GetHasSetUp())
                {
                    Guid sheetInstanceGuid = Application.MainDocument.ActiveSheet.Guid;
                    Int64 sheet_id = LcTkConfigManager.Instance.GetSheetId().GetRowId(sheetInstanceGuid);
                    if (sheet_id != -1)
                    {
                        string query = null;
                        {
                            query = string.Format(@"SELECT {0}.*, {6}.{7} FROM {0},{1},{6} WHERE {0}.{2} = {1}.{3} AND {1}.{4} = {5} AND {1}.{8} = {6}.{9}",
                                LcTkUtility.GetDatabaseTableName(LcTkUtility.MarkupTableName),
                                takeoff.Objects.DbTableName,
                                LcTkUtility.MarkupTableObjectIdColumnName,
                                takeoff.Objects.RowId.Name,
                                takeoff.Objects.SheetId.Name,
                                sheet_id,
                                takeoff.Items.DbTableName,
                                LcTkUtility.ItemTableLineThicknessColumnName,
                                LcTkUtility.ObjectTableParentColumnName,
                                LcTkUtility.ItemTableIDColumnName
                                );
                        }

                        IEnumerable<DataReaderRef> rows = TakeoffPlugin.Utils.DataReaderHelper.Select(takeoff.Database.Value, query);

                        Matrix3 trans = null;
                        if (this.SheetInfo != null)
                        {
                            trans = Takeoff2DMarkupUtility.GetMatrix(SheetInfo.Transform);
                        }

                        foreach (DataReaderRef row in rows)
                        {
                            MarkupType type = (MarkupType)(Int64)row[LcTkUtility.MarkupTableTypeColumnColumnName];
                            Int64 id = (Int64)row[LcTkUtility.ConfigTableIDColumnName];
                            Takeoff2DMarkup markup = Takeoff2DMarkup.CreateMarkup(id, type);

                            markup.Color = (Int32)(Int64)row[LcTkUtility.MarkupTableColorColumnColumnName];
                            markup.Transparency = (double)row[LcTkUtility.MarkupTableTransparencyColumnColumnName];
                            markup.LineThickness = (double)row[LcTkUtility.ItemTableLineThicknessColumnName];
                            markup.ObjectId = (Int64)row[LcTkUtility.MarkupTableObjectIdColumnName];

                            byte[] bytes = row[LcTkUtility.MarkupTablePointsColumnColumnName] as byte[];
                            if (bytes != null)
                            {
                                List<Point2D> points = new List<Point2D>();
                                Takeoff2DMarkupUtility.DeSerializePoints(bytes, points);

                                if (trans != null)//multiply scale
                                {
                                    points = Multiply(points, trans);
                                }

                                markup.ReplacePoints(points);
                            }

                            if (markup.PointListSize > 0)
                            {
                                Takeoff2DMarkup old_markup = this.m_markup_collection[id];
                                old_markup.SetType(markup.Type);
                                old_markup.ObjectId = markup.ObjectId;
                                old_markup.ReplacePoints(markup.PointList);
                                old_markup.Color = markup.Color;
                                old_markup.Transparency = markup.Transparency;
                                old_markup.LineThickness = markup.LineThickness;
                            }
                        }

                        
                    }

                    TryRedrawOverlay();
                }
            }
        }

        /// <summary>
        /// Builds a single markup from the row with the given id, joined through its object to the
        /// item for line thickness. The first row wins, and null means there was no row. Points go
        /// through MultiplyPointWithCurrentSheetScaleTransform, matching what Load does with the
        /// sheet transform.
        /// </summary>
        private Takeoff2DMarkup GetDatabaseMarkup(Int64 id )
        {
            DocumentTakeoff takeoff = Application.MainDocument.GetTakeoff();
            string query = string.Format("Select {0}.*, {3}.{4} from {0},{3},{7} where {0}.{1} = {2} AND {0}.{6} = {7}.{1}  AND {7}.{8} = {3}.{5}",
                LcTkUtility.GetDatabaseTableName(LcTkUtility.MarkupTableName),
                LcTkUtility.ConfigTableIDColumnName,
                id,
                takeoff.Items.DbTableName,
                LcTkUtility.ItemTableLineThicknessColumnName,
                LcTkUtility.ItemTableIDColumnName,
                LcTkUtility.MarkupTableObjectIdColumnName,
                takeoff.Objects.DbTableName,
                LcTkUtility.ObjectTableParentColumnName
                );

            IEnumerable<DataReaderRef> rows = TakeoffPlugin.Utils.DataReaderHelper.Select(takeoff.Database.Value, query );

            foreach( DataReaderRef row in rows )
            {
                MarkupType type = (MarkupType)(Int64)row[LcTkUtility.MarkupTableTypeColumnColumnName];
                Int64 info_id = (Int64)row[LcTkUtility.ConfigTableIDColumnName];
                Takeoff2DMarkup markup = Takeoff2DMarkup.CreateMarkup(info_id , type);

                markup.Color = (Int32)(Int64)row[LcTkUtility.MarkupTableColorColumnColumnName];
                markup.Transparency = (double)row[LcTkUtility.ItemTableTransparencyColumnName];
                markup.LineThickness = (double)row[LcTkUtility.ItemTableLineThicknessColumnName];
                markup.ObjectId = (Int64)row[LcTkUtility.MarkupTableObjectIdColumnName];
                
                // A conversion will be done because database (points  -> world , other viewshow local 2d points)
                byte[] bytes = row[LcTkUtility.MarkupTablePointsColumnColumnName] as byte[];
                if (bytes != null)
                {
                    List<Point2D> points = new List<Point2D>();
                    Takeoff2DMarkupUtility.DeSerializePoints(bytes, points);
                    points = this.MultiplyPointWithCurrentSheetScaleTransform(points);
                    markup.ReplacePoints(points);
                }

                return markup;
            }

            return null;
        }

        /// <summary>
        /// Points are mapped back through the inverse sheet transform in place on the given
        /// markups, and the backouts of polygons with them, so the cache holds points in database
        /// space. The lists are stored as given, not cloned, so the caller's markups are the ones
        /// changed. When pasteToCorrespondingItem is set, the key is later used as the item to
        /// paste into.
        /// </summary>
        public void Copy(Dictionary<long, List<Takeoff2DMarkup>> markups , Int64 sheetId )
        {
            // copy the current active markups in to the cache

            m_copy_markup_cache.Clear();

            Matrix3 scale = null;
            if( this.SheetInfo != null)
            {
                scale = Takeoff2DMarkupUtility.GetMatrix(SheetInfo.Transform.Inverse());
            }

            foreach (KeyValuePair<long, List<Takeoff2DMarkup>> entry in markups)
            {
                foreach (var tmp in entry.Value)
                {
                    // An identity inverse leaves points untouched, so sheets without scaling skip
                    // this work.
                    if (scale != null && !scale.IsIdentity())
                    {
                        List<Autodesk.Pelvotor.Api.Point2D> points = new List<Point2D>();
                        points.AddRange(tmp.PointList);
                        tmp.ReplacePoints(Multiply(points, scale));

                        if (tmp.Type == MarkupType.Polygon)
                        {
                            TakeoffPolygonMarkup polygon = tmp as TakeoffPolygonMarkup;
                            foreach (TakeoffPolygonBackoutMarkup backout in polygon.Backouts)
                            {
                                points = new List<Point2D>();
                                points.AddRange(backout.PointList);
                                backout.ReplacePoints(Multiply(points, scale));
                            }
                        }
                    }
                }
                m_copy_markup_cache.Add(entry.Key, entry.Value);
            }

            m_copy_markup_sheet_id = sheetId;
            m_copy_markup_sheet_info = this.SheetInfo;
        }

        #region fixed copy and paste among sheets
        /// <summary>
        /// Pastes every cached entry inside one document transaction and one database execution.
        /// The cross-sheet question is asked only when the sheets differ and their units or
        /// transform differ too; answering Yes turns the question off for later pastes. Each
        /// entry's markups are cloned, mapped through the current sheet transform and saved.
        /// Cancelling rolls back and drops the saved ids. After a commit the new markups are
        /// selected, and on a different sheet the view zooms to them.
        /// </summary>
        public void Paste( bool pasteToCorrespondingItem = false )
        {
            // Nothing to paste when Copy has not run or was given no entries.
            if (m_copy_markup_cache == null || m_copy_markup_cache.Count == 0) return;

            Guid sheetInstanceGuid = Application.MainDocument.ActiveSheet.Guid;
            Int64 sheet_id = LcTkConfigManager.Instance.GetSheetId().GetRowId(sheetInstanceGuid);

            //scale
            if(m_copy_markup_sheet_id != sheet_id && !m_copy_markup_sheet_info.UnitsAndTransfromEquals(this.SheetInfo))// negleet the float-point error 
            {
                if(!Takeoff2DDrawOptions.instance.IgnoreCrossSheetMessage)
                {
                    string cross_sheet = Application.Resources.TryGetString("TakeoffPlugin_2DTakeoff_Cross_Sheet_Warning");
                    var result = NWMessageBox.Show(cross_sheet,DialogButtons.YesNo );
                    Takeoff2DMarkupUtility.SetFocusOnViewerWindow();
                    if( result == NWDialogResult.No )
                    {
                        return;
                    }
                    else
                    {
                        Takeoff2DDrawOptions.instance.IgnoreCrossSheetMessage = true;
                    }
                }
            }
            
            TakeoffPlugin.Utils.DatabaseExecuteResult result1 = null;

            List<Int64> markupIds = new List<Int64>();

            bool unsucceed_paste = false;
            {
                List<Takeoff2DMarkup> newAdedMarkups = new List<Takeoff2DMarkup>();

                result1 = null;

                TakeoffEvents.Instance.RaiseTakeoff2DBeginMarkupCreationEvent(null, EventArgs.Empty);
                using (var transaction = Application.MainDocument.BeginTransaction(Application.Resources.TryGetString("TakeoffPlugin_Markup_Paste")))
                {
                    string progressMessage = Application.Resources.TryGetString("TakeoffPlugin_Markup_Paste");
                    using (TakeoffPlugin.Utils.ProgressHelper.BeginProgress(progressMessage, progressMessage))
                    {
                        bool cancel = false;
                        result1 = TakeoffPlugin.Utils.DatabaseUtilities.DBExecute((connection) =>
                        {
                            using (var d0 = TakeoffPlugin.Utils.ProgressHelper.BeginProgress(progressMessage, progressMessage))
                            {
                                // Without pasteToCorrespondingItem, all entries go into the
                                // current item, or into a new item created in the current group
                                // when no item is current.
                                Int64? currentId = -1;
                                if (!pasteToCorrespondingItem)
                                {
                                    currentId = Takeoff2DMarkup.GetCurrentItem();
                                    if (!currentId.HasValue)
                                    {
                                        currentId = TakeoffUtilities.CreateTakeoffItem(connection, string.Empty, string.Empty, Takeoff2DMarkup.GetCurrentGroup());
                                    }
                                }

                                double total = m_copy_markup_cache.Count;
                                int progressed_item = 0;

                                foreach (var entry in m_copy_markup_cache)
                                {
                                    // With three entries and progressed_item at 0, progressRatio
                                    // is 1/3; the zero test guards the division.
                                    int last_items = m_copy_markup_cache.Count - progressed_item;
                                    double progressRatio = 1.0;
                                    if (last_items != 0) progressRatio = 1.0 / last_items;
                                    using (var d1 = TakeoffPlugin.Utils.ProgressHelper.BeginSubProgress(d0.Progress, progressRatio))
                                    {
                                        List<Takeoff2DMarkup> markups = new List<Takeoff2DMarkup>();
                                        foreach (var markup in entry.Value)
                                        {
                                            Takeoff2DMarkup clone_markup = markup.Clone();
                                            markups.Add(clone_markup);
                                            // Backout clones are attached to the cloned polygon
                                            // and also added to the list, so they are transformed
                                            // and saved together with it.
                                            if(markup.Type == MarkupType.Polygon)
                                            {
                                                TakeoffPolygonMarkup polygon = markup as TakeoffPolygonMarkup;
                                                TakeoffPolygonMarkup cloned_polygon = clone_markup as TakeoffPolygonMarkup;

                                                foreach(var backout in polygon.Backouts)
                                                {
                                                    TakeoffPolygonBackoutMarkup clone_backout = backout.Clone() as TakeoffPolygonBackoutMarkup;
                                                    cloned_polygon.AddBackout(clone_backout);
                                                    markups.Add(clone_backout);
                                                }
                                            }
                                        }
                                        /// zoom
                                        Matrix3 scale = null;
                                        if (this.SheetInfo != null )
                                        {
                                            scale = Takeoff2DMarkupUtility.GetMatrix(SheetInfo.Transform);
                                        }
                                        if (scale != null)
                                        {
                                            foreach (var markup in markups)
                                            {
                                                List<Autodesk.Pelvotor.Api.Point2D> points = new List<Point2D>();
                                                points.AddRange(markup.PointList);
                                                markup.ReplacePoints(Multiply(points, scale));
                                            }

                                            // Pasting onto the sheet that was copied from would
                                            // place the clones exactly over the originals. When
                                            // the paste-with-offset option is on, they are shifted
                                            // by twelve times the view's pixel size. Example: a
                                            // pixel size of 0.5 gives a draft of 6, so (10, 10)
                                            // becomes (16, 4). This step runs only when SheetInfo
                                            // is set.
                                            if ( m_copy_markup_sheet_id == sheet_id )
                                            {
                                                Matrix3 oldScale = Takeoff2DMarkupUtility.GetMatrix(SheetInfo.Transform.Inverse());
                                                if (oldScale != null)
                                                {
                                                    double draft = 0.0;
                                                    if(Application.MainDocument.ActiveView!=null)
                                                    draft = 12.0 * TakeoffGraphics.GetPixelSize(Application.MainDocument.ActiveView);

                                                    Point2D draftSize;
                                                    if ( LcUOption.GetBoolean("tools.quantification.paste_markup_with_offset_option") )
                                                    {
                                                        draftSize = new Point2D(draft, draft);
                                                    }
                                                    else
                                                    {
                                                        draftSize = new Point2D(0.0, 0.0);
                                                    }

                                                    foreach (var markup in markups)
                                                    {
                                                        List<Autodesk.Pelvotor.Api.Point2D> points = DraftPoints(markup.PointList, draftSize);
                                                        markup.ReplacePoints(points);
                                                        markup.ObjectId = -1;//not related to any object
                                                    }
                                                }
                                            }
                                        }

                                        d1.SubProgress.Update(0.2);
                                        // Markups are saved to the entry's own item when
                                        // pasteToCorrespondingItem is set, and otherwise to
                                        // currentId. Save's progress covers the range from 0.2 to
                                        // 0.7. An empty id list marks the paste as partly missing
                                        // but does not stop the remaining entries.
                                        var ids = Takeoff2DMarkup.Save(markups, pasteToCorrespondingItem?entry.Key:(long)currentId, new TakeoffPlugin.Utils.ProgressVelocity(d1.SubProgress, 0.2, 0.7));
                                        if (ids.Count == 0) unsucceed_paste = true;
                                        markupIds.AddRange(ids);
                                        d1.SubProgress.Update(1.0);
                                        if (d1.SubProgress.IsCanceled)
                                        {
                                            cancel = true;
                                            break;
                                        }
                                    }
                                }
                                // A cancel discards every saved id, so nothing is selected or
                                // announced afterwards.
                                if (cancel)
                                {
                                    markupIds.Clear();
                                    return TakeoffPlugin.Utils.EndTransactionType.Rollback;
                                }
                                else
                                {
                                    return TakeoffPlugin.Utils.EndTransactionType.Commit;
                                }
                            }
                        }, progressMessage, DatabaseChangedAction.None);
                    }
                
                    // Focus is handed back to the viewer through a DelayAction with a delay
                    // argument of 1, whether or not the paste committed.
                    m_delay_window_focus_action = new DelayAction( () =>
                    {
                        Takeoff2DMarkupUtility.SetFocusOnViewerWindow();
                    } , 1);
                    
                    // The document transaction is committed only when the database step both
                    // committed and succeeded.
                    if ((result1.Type == TakeoffPlugin.Utils.EndTransactionType.Commit) && result1.Succeed)
                    {
                        foreach( var id in markupIds)
                        {
                            // The saved ids are looked up in this manager's collection to get the
                            // markup objects that are selected and announced below.
                            newAdedMarkups.Add(GetMarkup(id));
                        }
                        // select new created markups
                        this.SetMarkupSelectedExclusive(newAdedMarkups);
                        if ( m_copy_markup_sheet_id != sheet_id )
                        {
                            // zoom in on the added markups
                            if(Application.MainDocument.ActiveView != null)
                                Takeoff2DMarkup.ZoomInOnMarkup(Application.MainDocument.ActiveView, newAdedMarkups, 1);
                        }
                        transaction.Commit();
                    }
                }
                
                {
                    // Runs after the transaction scope has closed, so listeners of the created
                    // event see the committed state.
                    if ((result1.Type == TakeoffPlugin.Utils.EndTransactionType.Commit) && result1.Succeed)
                    {
                        Takeoff2DMarkupCreatedEventArgs args = new Takeoff2DMarkupCreatedEventArgs();
                        foreach (var tmp in newAdedMarkups) args.AddMarkup(tmp);

                        TakeoffEvents.Instance.RaiseTake2DMarkupCreatedEvent(null, args);

                        if (unsucceed_paste)
                        {
                            TakeoffEvents.Instance.RaiseTakeoff2DMarkupPasteMissingEvent(null, new Takeoff2DMarkupPasteMissingEventArgs());
                        }
                    }
                    else
                    {
                        // Any other outcome, including a cancelled paste, rolls the document back.
                        TakeoffImpl.RollbackDocument(Application.MainDocument);
                    }
                }
           }// transaction >>
        }

        /// <summary>
        /// offset points by the draft size
        /// </summary>
        /// <param name="points"></param>
        /// <param name="draftSize"></param>
        /// <returns></returns>
        private List<Point2D> DraftPoints( IReadOnlyList<Point2D> points , Point2D draftSize )
        {
            // X grows and Y shrinks by the draft, so with a draft of (6, 6) the point (10, 10)
            // becomes (16, 4).
            List<Point2D> list = new List<Point2D>(points.Count);
            foreach ( Point2D tmp in points )
            {
                var item = new Point2D( tmp.X + draftSize.X, tmp.Y - draftSize.Y );
                list.Add( item );
            }
            return list;
        }

        public bool IsPasteAvailable
        {
            get
            {
                if (m_copy_markup_cache == null) return false;
                return m_copy_markup_cache.Count != 0;
            }
        }

#endregion
        /// <summary>
        /// Selected markups are tested first, so under the same point they win over unselected
        /// ones.
        /// </summary>
        public HitTestResult HitTest( Point2D pt , HitType type = HitType.None)
        {
            HitTestResult result = this.HitTestSelected(pt,type);
            if(result == null)
            {
                result = this.HitTestNonSelected(pt,type);
            }
            return result;
        }
        /// <summary>
        /// With HitType.None it recurses once per type, in the order Vertex, Segment, Face, and
        /// stops at the first hit, so a vertex under the point beats any segment or face. Markups
        /// are tried front to back, the reverse of drawing, so the top-most drawn one is found
        /// first. Selection is read from the id set, not from the Selected flag.
        /// </summary>
        private HitTestResult HitTestNonSelected(Point2D pt , HitType type = HitType.None)
        {
            HitTestResult result = null;
            if(type == HitType.None)
            {
                foreach( HitType tmp in new HitType[]{HitType.Vertex,HitType.Segment,HitType.Face} )
                {
                    result = HitTestNonSelected(pt,tmp);
                    if(result != null) break;
                }
            }
            else
            {
                foreach (Takeoff2DMarkup markup in m_markup_collection)
                {
                    if(!m_selected_markup.Contains(markup.Id))
                    {
                        result = markup.HitTest(pt,type);
                        if(result != null) break;
                    }
                }
            }
            
            return result;
        }
        /// <summary>
        /// Same type order and front-to-back walk as HitTestNonSelected, restricted to ids in the
        /// selection set; an empty set skips the walk and gives null.
        /// </summary>
        public HitTestResult HitTestSelected( Point2D pt , HitType type = HitType.None )
        {
            HitTestResult result = null;
            if( type == HitType.None)
            {
                foreach( HitType tmp in new HitType[]{HitType.Vertex,HitType.Segment,HitType.Face} )
                {
                    result = HitTestSelected(pt,tmp);
                    if(result != null) break;
                }
            }
            else if( m_selected_markup.Count != 0 )
            {
                foreach( Takeoff2DMarkup markup in m_markup_collection )
                {
                    if( m_selected_markup.Contains(markup.Id) )
                    {
                        result = markup.HitTest(pt , type);
                        if(result != null)
                            break;
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// Refreshes from the database only markups owned by this manager; others are ignored.
        /// </summary>
        public void Reload(Takeoff2DMarkup markup)
        {
            if( object.ReferenceEquals(markup.Manager,this) )
                this.HandleUpdateMarkup(markup.Id);
        }
        /// <summary>
        /// Returns the only selected markup, or null when zero or several are selected. The loop
        /// just takes the single element of the set.
        /// </summary>
        public Takeoff2DMarkup SelectedMarkup
        {
            get
            {
                if( this.SelectedMarkupCount == 1 )
                {
                    foreach( Int64 tmp in this.SelectedMarkupCollection )
                    {
                        return m_markup_collection[tmp];
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// Returns a polygon only when exactly one selected markup is a polygon, whatever else is
        /// selected. Example: a selected polygon and line give the polygon, while two polygons give
        /// null. The first loop stops counting at two.
        /// </summary>
        public TakeoffPolygonMarkup SelectedPolygonMarkup
        {
            get
            {
                int count = 0;
                foreach ( Int64 tmp in this.SelectedMarkupCollection )
                {
                    if( m_markup_collection[tmp].Type == MarkupType.Polygon )
                        count ++;

                    if( count > 1 ) break;
                }

                if (count != 1) return null;

                foreach (Int64 tmp in this.SelectedMarkupCollection)
                {
                    Takeoff2DMarkup markup = m_markup_collection[tmp];
                    if (markup.Type == MarkupType.Polygon)
                        return markup as TakeoffPolygonMarkup;
                }

                return null;
            }
        }

        /// <summary>
        /// Set by Load and by the units and transform handlers, and cleared by Clear. While it is
        /// null, points are used untransformed.
        /// </summary>
        public Takeoff2DSheetInfo SheetInfo
        {
            get;
            private set;
        }
        /// <summary>
        /// Maps points through the inverse of the sheet transform, the reverse of
        /// MultiplyPointWithCurrentSheetScaleTransform. Without SheetInfo, or with an identity
        /// matrix, the caller gets the same list instance back.
        /// </summary>
        public List<Point2D> DividePointByCurrentSheetScaleTransform( List<Point2D> pts )
        {
            if (this.SheetInfo != null)
            {
                Transform3D transform = this.SheetInfo.Transform;
                transform = transform.Inverse();
                Matrix3 matrix = Takeoff2DMarkupUtility.GetMatrix(transform);
                return Multiply(pts, matrix);
            }

            return pts;
        }
        public List<Point2D> MultiplyPointWithCurrentSheetScaleTransform( List<Point2D> pts )
        {
            if (this.SheetInfo != null)
            {
                Transform3D transform = this.SheetInfo.Transform;
                Matrix3 matrix = Takeoff2DMarkupUtility.GetMatrix(transform);
                return Multiply(pts, matrix);
            }

            return pts;
        }
        /// <summary>
        /// Returns the input list itself for an identity matrix and a new list otherwise, so
        /// callers must not rely on getting a copy.
        /// </summary>
        private List<Point2D> Multiply(List<Point2D> pts, Matrix3 transform)
        {
            if (!transform.IsIdentity())
            {
                List<Point2D> ret = new List<Point2D>();
                foreach( Point2D tmp in pts )
                {
                    Point2D item = Multiply(tmp, transform);
                    ret.Add(item);
                }
                return ret;
            }
            return pts;
        }
        /// <summary>
        /// Treats the point as the row vector (x, y, 1) times the matrix, then divides by the third
        /// component. Example: with 2 at (0,0) and (1,1), 1 at (2,2) and 5 at (2,0), the point (3,
        /// 4) gives x = 6 + 5 = 11, y = 8 and s = 1, so it maps to (11, 8).
        /// </summary>
        private Point2D Multiply( Point2D world_space_pt , Matrix3 transform )
        {
            Point2D res = world_space_pt;
            if (!transform.IsIdentity())
            {
                double tmp_x = world_space_pt[0] * transform.Get(0, 0) + world_space_pt[1] * transform.Get(1, 0) + transform.Get(2, 0);
                double tmp_y = world_space_pt[0] * transform.Get(0, 1) + world_space_pt[1] * transform.Get(1, 1) + transform.Get(2, 1);
                double tmp_s = world_space_pt[0] * transform.Get(0, 2) + world_space_pt[1] * transform.Get(1, 2) + transform.Get(2, 2);
                // A zero third component leaves x and y undivided instead of dividing by zero.
                if (tmp_s != 0)
                {
                    double t = 1.0 / tmp_s;
                    tmp_x *= t;
                    tmp_y *= t;
                }
                res = new Point2D(tmp_x, tmp_y);
            }
            return res;
        }
    
        /// <summary>
        /// Only queues a delayed redraw of the overlay layer; with no active view nothing happens.
        /// </summary>
        public static void TryRedrawOverlay()
        {
            var activeView = Application.MainDocument.ActiveView;
            if (activeView != null)
                activeView.RequestDelayedRedraw(ViewRedrawRequests.Overlay);
        }
    
        #region COPY_PASTE
        /// <summary>
        /// for copy and paste
        /// </summary>
        private const int COPYDRAFT = 12;
        #endregion

        #region EDIT_SELECTION
        //for fewer updates when edit selected mraup collections
        private int m_edit_selection_count;
        #endregion

    
        #region SELECTION

        /// <summary>
        /// selected markup id
        /// </summary>
        private HashSet<Int64> m_selected_markup;
        /// <summary>
        /// Ordered by stacking, front first. Selection, drawing, hit testing and paste lookups all
        /// resolve ids through this collection.
        /// </summary>
        private TakeoffMarkupCollection m_markup_collection;
        #endregion

        #region implements
        /// <summary>
        /// Set by Load once the sheet's markups are read, and reset by Clear. It keeps Load from
        /// reading twice and keeps ReLoad from running before Load.
        /// </summary>
        private bool m_loaded;
        /// <summary>
        /// Keyed by item id, holding markups with database-space points as Copy left them.
        /// </summary>
        Dictionary< long , List<Takeoff2DMarkup> > m_copy_markup_cache;
        /// <summary>
        /// The sheet row id and SheetInfo at the time of Copy. Paste compares them with the active
        /// sheet to decide on the cross-sheet question, the offset and the zoom.
        /// </summary>
        private long m_copy_markup_sheet_id; Takeoff2DSheetInfo m_copy_markup_sheet_info;
        private DelayAction m_delay_window_focus_action;
        #endregion
    }
}
