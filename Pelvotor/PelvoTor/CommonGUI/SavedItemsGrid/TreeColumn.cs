using System;
using System.Windows.Forms;
using System.Drawing;
using NWOpGui = PelvoTor.Gui;

namespace PelvoTor.CommonGUI.SavedItemsGrid
{
  /// <summary>
  /// This is a subclassed column made to ensure inheritance of various
  /// properties - so that, for example, the editor code will find this
  /// column to be a tree column and will provide an editor if requested
  /// </summary>
  public class TreeColumn : DataGridViewColumn
  {
    public TreeColumn(IGridBase grid)
    {
      m_grid = grid;

      // Each cell the grid creates is cloned from this template, so the grid set here is what
      // every new cell gets through Clone.
      SavedItemsGridTreeCell cell = new SavedItemsGridTreeCell();
      cell.Grid = grid;
      CellTemplate = cell;

      ValueType = typeof(System.String);
    }

    private IGridBase m_grid;
  }

  /// <summary>
  /// A subclassed <see cref="DataGridViewCell"/> that paints a tree
  /// control - this class is *not* generic as a DataGridView subclass can
  /// only take DataGridViewRow-derived classes as a row, and will check this
  /// at runtime with reflection!
  /// </summary>
  public class SavedItemsGridTreeCell : DataGridViewCell
  {
    public const int TreeColumnWidth = 12;

    public const int LinePos = 6;
    /// <summary>
    /// BoxWidth works out to 8 and BoxWidthHalf to 4 for a LinePos of 6; CrossWidth is 4 and
    /// CrossWidthHalf is 2, so the plus/minus sign sits 2 pixels inside each side of the box.
    /// </summary>
    public const int BoxWidth = LinePos * 4 / 3;
    public const int BoxWidthHalf = BoxWidth / 2;
    public const int CrossWidth = BoxWidth / 2;
    public const int CrossWidthHalf = CrossWidth / 2;

    //----------------------------------------------------------------------- Constructors - Clone

    public SavedItemsGridTreeCell()
    {
      ValueType = typeof(System.String);
    }

    //------------------------------------------------------------------------------------- Overrides

    public override object Clone()
    {
      // base.Clone does not know about m_grid, so it is copied across by hand; without it cloned
      // cells would have no grid and would skip painting.
      SavedItemsGridTreeCell clone = (SavedItemsGridTreeCell)base.Clone();
      clone.m_grid = m_grid;
      return clone;
    }

    // ------------------------------------------------------------------------------

    public IGridBase Grid
    {
      set { m_grid = value; }
    }

    //--------------------------------------------------------------------- EditType

    public override System.Type EditType
    {
      // Returning null means the grid never hosts its own editing control for this cell; renaming
      // goes through the shared static text box instead.
      get { return null; }
    }

    // ------------------ InitializeEditingControl

    public override void InitializeEditingControl(Int32 rowIndex,
                                                  Object initialFormattedValue,
                                                  DataGridViewCellStyle dataGridViewCellStyle)
    {
      base.InitializeEditingControl(rowIndex, initialFormattedValue,
                                    dataGridViewCellStyle);

      MyEntry();
    }

    //--------------------------------------------------------------------- Static method(s)

    /// <summary>
    /// Called from the grid code to setup the grid to use fonts and colours
    /// etc.
    /// </summary>
    public static void SetUpStyle(Font font, Color fontColor,
                                  Color fontSelectedColor)
    {
      s_font = font;
      s_font_brush = new SolidBrush(fontColor);
      s_font_selected_brush = new SolidBrush(fontSelectedColor);

      s_tree_lines = new Pen(new System.Drawing.Drawing2D.HatchBrush
        (System.Drawing.Drawing2D.HatchStyle.Percent50,
         Color.FromKnownColor(KnownColor.ControlText),
         Color.FromKnownColor(KnownColor.Window)));

      s_solid_lines = new Pen(Color.FromKnownColor(KnownColor.ControlText));
      s_solid_highlight_lines = new Pen(Color.FromKnownColor(KnownColor.HighlightText));
    }

    /// <summary>
    /// Start editing the node <paramref name="item"/> - again from an item in the
    /// grid
    /// </summary>
    public static void BeginEdit(Control parent, Entry item,
                                 Point pos)
    {
      // A single text box is created lazily and shared by every tree cell, so only one rename can
      // be in progress at a time.
      if(s_editbox == null)
      {
        s_editbox = new TextBox();
        s_editbox.Font = s_font;
        s_editbox.BorderStyle = BorderStyle.FixedSingle;

        // Losing focus commits the edit, which is why Return and F2 only need to move focus away.
        s_editbox.LostFocus += delegate(Object o, EventArgs e)
          {
            TextBoxLeave(s_editbox);
          };
        s_editbox.KeyUp += delegate(Object o, KeyEventArgs e)
          {
            TextBoxKeyUp(s_editbox, e.KeyCode);
          };
      }

      // The entry is kept in Tag so EndEdit knows what to rename; DiscardEdit clears it to cancel
      // the commit.
      s_editbox.Text = item.ToString();
      s_editbox.Tag = item;
      s_editbox.Parent = parent;

      Icon icon = item.Icon;
      int iconWidth = 0;
      if(icon != null)
        iconWidth = icon.Width;

      // The box starts right of the indent for this depth plus one column for the expander and the
      // icon, e.g. depth 2 with a 16 pixel icon puts it at pos.X + 36 + 16.
      s_editbox.Location 
        = new Point(pos.X + ((item.Depth + 1) * TreeColumnWidth) + iconWidth, pos.Y);
      s_editbox.Show();
      s_editbox.Focus();
      s_editbox.BringToFront();
    }

    /// <summary>
    /// End editing and apply the change, as long as the grid is not in the
    /// middle of rebuilding itself
    /// </summary>
    public static void EndEdit()
    {
      // The box is hidden before anything else, so IsEditing reports false even when the tag has
      // been discarded and nothing is applied.
      s_editbox.Hide();
      String newname = s_editbox.Text;
      Entry item = (Entry)s_editbox.Tag;

      if(item == null)
        return;

      // The name is set on a copy and then swapped in with Replace, so the entry's own item is not
      // changed directly; a null copy means nothing is renamed.
      PelvoTor.clr.LcOpSavedItem edited_item = item.CopyI();
      if(edited_item != null)
      {
        edited_item.SetName(newname);
        item.Replace(edited_item);
      }
    }

    public static bool IsEditing()
    {
      return (s_editbox != null) && s_editbox.Visible;
    }

    /// <summary>
    /// Discard the edit and clear the tag from the text box, used
    /// if the grid is updated while we're editing text (edits
    /// carried out by clicking elsewhere on screen are fine)
    /// </summary>
    public static void DiscardEdit()
    {
      if(s_editbox == null)
        return;

      s_editbox.Tag = null;
    }

    /// <summary>
    /// Draw the tree elements right of <paramref name="cellBounds"/> (the
    /// cell's allocated rectangle) using the given <paramref name="entry"/>,
    /// which is a node in the grid.
    /// </summary>
    public static void DrawTreeElements(Graphics graphics,
                                        Rectangle cellBounds, Entry entry,
                                        bool selected, bool focus,
                                        out Point rightCentre)
    {
      Rectangle wr = new Rectangle
        (cellBounds.X, cellBounds.Y, cellBounds.Width - 1, cellBounds.Height -1);

      Borders.DrawBackground(graphics, cellBounds, selected, focus);

      //Draw tree elements
      PelvoTor.clr.LcOpSavedItem savedItem = entry.Item;
      Int32 depth = entry.Depth;
      // Each depth level indents by TreeColumnWidth; at depth 0, lx is 0 and sx becomes -6, which
      // lies left of the cell.
      int lx = depth * TreeColumnWidth;

      int sx = lx - LinePos;
      int sy = wr.Top, ey = wr.Bottom;
      int my = (sy + ey) / 2;
      graphics.DrawLine(s_tree_lines, sx, my, sx + LinePos, my);
      // The last child's vertical line stops at the middle of the row to form an elbow; other rows
      // carry it on to the bottom.
      graphics.DrawLine(s_tree_lines, sx, sy, sx, (entry.IsLast ? my : ey));

      int tx = lx + TreeColumnWidth;

      // A null item with IsExpandable still gets a box; otherwise the item is cast to a group item
      // and only a group with children gets one, so an expandable entry must hold a group item.
      if(entry.IsExpandable && (savedItem == null || 
            ((PelvoTor.clr.LcOpGroupItem)savedItem).GetNumChildren() != 0))
      {
        Pen penToUse = selected && focus ? s_solid_highlight_lines
                                         : s_solid_lines;

        int tcx = tx - LinePos;
        Rectangle trect = new Rectangle
                                (tcx - BoxWidthHalf, my - BoxWidthHalf,
                                 BoxWidth, BoxWidth);
        graphics.DrawRectangle(penToUse, trect);
        graphics.DrawLine(penToUse, tcx - CrossWidthHalf, my,
                          tcx + CrossWidthHalf, my);
        if(entry.IsExpanded)
        {
          // When expanded, a dotted line runs down from just below the box toward the first child.
          graphics.DrawLine(s_tree_lines, tcx, my + BoxWidthHalf + 2, tcx, ey);
        }
        else
        {
          graphics.DrawLine(penToUse,
                            tcx, my - CrossWidthHalf, tcx, my + CrossWidthHalf);
        }
      }
      else if(entry.Parent != null)
      {
        graphics.DrawLine(s_tree_lines, lx, my, tx, my);
      }

      Entry p = entry.Parent;
      int px = sx;
      // Walks up the ancestors one column further left each step, drawing a continuation line only
      // for ancestors that still have later siblings.
      while(p != null)
      {
        px -= TreeColumnWidth;
        if(!p.IsLast)
        {
          graphics.DrawLine(s_tree_lines, px, sy, px, ey);
        }
        p = p.Parent;
      }

      if(savedItem != null)
      {
        Icon icon = entry.Icon;
        if(icon != null)
        {
          Point icp = new Point(tx, my - icon.Height / 2);
          graphics.DrawIcon(icon, icp.X, icp.Y);
          tx += icon.Width;
        }
      }

      // Returns the point just right of the icon, at mid-row, where the caller places the text or
      // the edit box.
      rightCentre = new Point(tx, my);
    }

    // ------------------------------------------------------------------------------

    protected override void OnKeyUp(KeyEventArgs e, Int32 rowIndex)
    {
      base.OnKeyUp(e, rowIndex);
    }

    protected override void Paint(Graphics graphics, Rectangle clipBounds,
                                 Rectangle cellBounds, Int32 rowIndex,
                                 DataGridViewElementStates cellState,
                                 Object value,
                                 Object formattedValue,
                                 System.String errorText,
                                 DataGridViewCellStyle cellStyle,
                                 DataGridViewAdvancedBorderStyle advancedBorderStyle,
                                 DataGridViewPaintParts paintParts)
    {
      base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState,
                 value, formattedValue, errorText, cellStyle,
                 advancedBorderStyle, paintParts);

      Boolean selected = Selected;
      // Once the cell loses selection, its editing flag is dropped so it paints text again.
      if(!selected)
        m_editing = false;

      // if it's not associated with a grid then it's in some sort of a sizing state -
      // not much point in drawing it
      if(m_grid == null)
        return;

      DataGridViewPaintParts needed_bits = DataGridViewPaintParts.Background |
                                           DataGridViewPaintParts.ContentBackground |
                                           DataGridViewPaintParts.ContentForeground;
      
      // The check in s_background_bits includes a check for the background, which
      // stops the grid redrawing the cells when the grid changes focus - hopefully
      // this won't break too much, but it certainly appears to work on the first
      // casual look at things.
      if((paintParts & needed_bits) != 0)
      {
        Boolean focus = m_grid.Focused;
        Paint(graphics, cellBounds, MyEntry(), selected, focus, m_editing);
      }
      Borders.DrawBorder(graphics, cellBounds, selected);
    }

    public static void Paint(Graphics graphics,
                                 Rectangle cellBounds, Entry entry,
                                 Boolean selected, Boolean focus,
                                 Boolean editing)
    {
      Borders.DrawBackground(graphics, cellBounds, selected, focus);
      if(entry != null)
      {
        Point rightCentre;

        DrawTreeElements(graphics, cellBounds, entry, selected, focus, out rightCentre);

        String name = entry.ToString();
        int textHeight = TextRenderer.MeasureText(name, s_font).Height;
        Point textPos = new Point(rightCentre.X, rightCentre.Y - textHeight / 2);

        if(editing)
        {
          // While editing, the shared box is moved over the text position instead of drawing the
          // text, so it follows scrolling and resizing.
          s_editbox.Location = textPos;
          s_editbox.Height = textHeight;
          s_editbox.Width = cellBounds.Width - textPos.X;
            
          s_editbox.Invalidate();
        }
        else
        {
          // DrawText doesn't show the row padding when clipping to the cell bounds,
          // hence the DrawString
          Brush brush = selected && focus ? s_font_selected_brush : s_font_brush;
          graphics.DrawString(name, s_font, brush, textPos);
        }
      }

      Borders.DrawBorder(graphics, cellBounds, selected);
    }

    protected override void OnMouseDown(DataGridViewCellMouseEventArgs e)
    {
      // Records that the mouse went down on a cell that was already selected; OnClick clears this
      // when the click lands right of the expander area.
      if(Selected)
        m_click_focus = true;

      base.OnMouseDown(e);
    }

    protected override void OnClick(DataGridViewCellEventArgs e)
    {
      base.OnClick(e);
      Entry item = MyEntry();
      if(item != null)
      {
        // Screen X of the end of the indent and expander column for this depth, e.g. depth 1 gives
        // 24 pixels from the grid's left edge.
        int clickpos = TreeColumnWidth * (item.Depth + 1);
        Point edgepos = DataGridView.PointToScreen(new Point(clickpos, 0));
        int edge = edgepos.X;

        int cursor = Cursor.Position.X;
        if(cursor > edge && m_click_focus)
          m_click_focus = false;
      }
    }

    protected override void OnLeave(Int32 rowIndex, Boolean throughMouseClick)
    {
      m_click_focus = false;
      base.OnLeave(rowIndex, throughMouseClick);
    }

    Entry MyEntry()
    {
      if(m_grid == null)
        return null;

      // Entries are looked up by row index each time, so the grid's entry list must stay in row
      // order.
      return m_grid.EntryAt(OwningRow.Index);
    }

    static void TextBoxLeave(TextBox textbox)
    {
      EndEdit();
    }

    static void TextBoxKeyUp(TextBox textbox, System.Windows.Forms.Keys key)
    {
      switch(key)
      {
        case System.Windows.Forms.Keys.Return:
        case System.Windows.Forms.Keys.F2:
          break;

        case System.Windows.Forms.Keys.Escape:
          // Escape clears the tag, then focus moves away as with Return, so the LostFocus commit
          // finds no item and does nothing.
          DiscardEdit();
          break;

        // Other keys leave focus alone so typing goes on.
        default:
          return;
      }

      // This moves the focus away from the textbox
      s_editbox.Parent.Focus();
    }

    private const DataGridViewPaintParts s_background_bits =
      DataGridViewPaintParts.Background | 
      DataGridViewPaintParts.ContentBackground |
      DataGridViewPaintParts.ContentForeground;

    private static Brush s_font_brush;
    private static Brush s_font_selected_brush;
    private static Font s_font;

    private static Pen s_tree_lines;
    private static Pen s_solid_lines;
    private static Pen s_solid_highlight_lines;

    private IGridBase m_grid;
    private Boolean m_click_focus = false;
    private Boolean m_editing = false;
    private static TextBox s_editbox;

  }
}
