/*
 * Paints a saved item as a tree row in a DataGridView. It draws dotted connector lines for each
 * depth level, a plus/minus box for expandable entries, the item icon and the item text. Renaming
 * uses one static TextBox shared by every cell. BeginEdit places that box, losing focus commits
 * the text through EndEdit, and Escape clears the box's Tag so the commit does nothing. SetUpStyle
 * must run before painting or editing, because the font, brushes and pens are static and start out
 * null.
 */
using System;
using System.Drawing;
using Graphics = System.Drawing.Graphics;
using Color = System.Drawing.Color;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Gui.Common.SavedItemsGrid
{
	public class SavedItemsGridTreeCell : DataGridViewCell
	{
		/// <summary>
		/// Each depth level is 12 px wide. The connector line sits 6 px left of a level's start,
		/// and the expand box is 8 px square with a 4 px cross.
		/// </summary>
		public const int TreeColumnWidth = 12;

		public const int LinePos = 6;

		public const int BoxWidth = 8;

		public const int BoxWidthHalf = 4;

		public const int CrossWidth = 4;

		public const int CrossWidthHalf = 2;

		private const DataGridViewPaintParts s_background_bits = DataGridViewPaintParts.Background | DataGridViewPaintParts.ContentBackground | DataGridViewPaintParts.ContentForeground;

		private static Brush s_font_brush;

		private static Brush s_font_selected_brush;

		private static Font s_font;

		private static Pen s_tree_lines;

		private static Pen s_solid_lines;

		private static Pen s_solid_highlight_lines;

		private IGridBase m_grid;

		private bool m_click_focus;

		private bool m_editing;

		/// <summary>
		/// Created lazily by BeginEdit. Because all cells share it, only one rename can be open at
		/// a time.
		/// </summary>
		private static TextBox s_editbox;

		public IGridBase Grid
		{
			set
			{
				m_grid = value;
			}
		}

		/// <summary>
		/// Returning null means the grid hosts no editing control for this cell; renaming goes
		/// through s_editbox instead.
		/// </summary>
		public override Type EditType => null;

		public SavedItemsGridTreeCell()
		{
			ValueType = typeof(string);
		}

		public override object Clone()
		{
			// The grid reference is copied by hand, so cells cloned from a column's template still
			// know their grid.
			SavedItemsGridTreeCell savedItemsGridTreeCell = (SavedItemsGridTreeCell)base.Clone();
			savedItemsGridTreeCell.m_grid = m_grid;
			return savedItemsGridTreeCell;
		}

		public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
		{
			base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
			Entry entry = MyEntry();
		}

		public static void SetUpStyle(Font font, Color fontColor, Color fontSelectedColor)
		{
			// Each call creates new brushes and pens and replaces the static ones.
			s_font = font;
			s_font_brush = new SolidBrush(fontColor);
			s_font_selected_brush = new SolidBrush(fontSelectedColor);
			s_tree_lines = new Pen(new HatchBrush(HatchStyle.Percent50, Color.FromKnownColor(KnownColor.ControlText), Color.FromKnownColor(KnownColor.Window)));
			s_solid_lines = new Pen(Color.FromKnownColor(KnownColor.ControlText));
			s_solid_highlight_lines = new Pen(Color.FromKnownColor(KnownColor.HighlightText));
		}

		public static void BeginEdit(Control parent, Entry item, Point pos)
		{
			if (s_editbox == null)
			{
				s_editbox = new TextBox();
				s_editbox.Font = s_font;
				s_editbox.BorderStyle = BorderStyle.FixedSingle;
				// The handlers are attached only when the box is created, so repeated BeginEdit
				// calls do not stack them.
				s_editbox.LostFocus += delegate
				{
					TextBoxLeave(s_editbox);
				};
				s_editbox.KeyUp += delegate (object o, KeyEventArgs e)
				{
					TextBoxKeyUp(s_editbox, e.KeyCode);
				};
			}
			s_editbox.Text = item.ToString();
			// The Tag records which entry EndEdit will rename. DiscardEdit clears it to cancel the
			// rename.
			s_editbox.Tag = item;
			s_editbox.Parent = parent;
			Icon icon = item.Icon;
			int iconWidth = 0;
			if (icon != null)
			{
				iconWidth = icon.Width;
			}
			// The box starts past the tree area and the icon. Example: depth 2 with a 16 px icon
			// gives pos.X + 3*12 + 16 = pos.X + 52.
			s_editbox.Location = new Point(pos.X + ((item.Depth + 1) * TreeColumnWidth + iconWidth), pos.Y);
			s_editbox.Show();
			s_editbox.Focus();
			s_editbox.BringToFront();
		}

		public static void EndEdit()
		{
			// The box is hidden first, so IsEditing reports false from here on.
			s_editbox.Hide();
			string text = s_editbox.Text;
			Entry entry = (Entry)s_editbox.Tag;
			if (entry != null)
			{
				// The entry's item is copied, renamed and passed to Replace, rather than edited in
				// place. A null copy leaves the entry unchanged.
				SavedItem savedItem = entry.CopyI();
				if (savedItem != (NativeHandle)null)
				{
					savedItem.DisplayName = text;
					entry.Replace(savedItem);
				}
			}
		}

		public static bool IsEditing()
		{
			if (s_editbox != null)
			{
				return s_editbox.Visible;
			}
			return false;
		}

		public static void DiscardEdit()
		{
			if (s_editbox != null)
			{
				s_editbox.Tag = null;
			}
		}

		/// <summary>
		/// Returns, through rightCentre, the point where text should start: after the tree lines
		/// and the icon, at the row's vertical middle. Example: depth 2 gives levelX 24 and lineX
		/// 18, a stub from 18 to 24, text at 36 and the box centred at 30.
		/// </summary>
		public static void DrawTreeElements(Graphics graphics, Rectangle cellBounds, Entry entry, bool selected, bool focus, out Point rightCentre)
		{
			Rectangle rect = new Rectangle(cellBounds.X, cellBounds.Y, cellBounds.Width - 1, cellBounds.Height - 1);
			Borders.DrawBackground(graphics, cellBounds, selected, focus);
			SavedItem item = entry.Item;
			int depth = entry.Depth;
			Point location = cellBounds.Location;
			int levelX = depth * TreeColumnWidth;
			int lineX = levelX - LinePos;
			int top = rect.Top;
			int bottom = rect.Bottom;
			int middleY = (top + bottom) / 2;
			graphics.DrawLine(s_tree_lines, new Point(lineX, middleY), new Point(lineX + LinePos, middleY));
			// A last child's vertical line stops at the middle, which forms an L. Other children
			// run to the bottom so the line continues to the next sibling.
			graphics.DrawLine(s_tree_lines, new Point(lineX, top), new Point(lineX, entry.IsLast ? middleY : bottom));
			int textX = levelX + TreeColumnWidth;
			// An expandable entry that has an item is cast to GroupItem, and an empty group gets
			// no box. An entry with no item always gets a box.
			if (entry.IsExpandable && (item == (NativeHandle)null || ((GroupItem)(object)item).Children.Count != 0))
			{
				Pen pen = ((selected && focus) ? s_solid_highlight_lines : s_solid_lines);
				int boxCentreX = textX - LinePos;
				Rectangle boxRect = new Rectangle(boxCentreX - BoxWidthHalf, middleY - BoxWidthHalf, BoxWidth, BoxWidth);
				graphics.DrawRectangle(pen, boxRect);
				// This horizontal stroke alone forms a minus sign. The collapsed branch adds a
				// vertical stroke to make it a plus.
				graphics.DrawLine(pen, boxCentreX - CrossWidthHalf, middleY, boxCentreX + CrossWidthHalf, middleY);
				if (entry.IsExpanded)
				{
					// An expanded node draws a dotted line from just below its box to the bottom,
					// which connects it to its children.
					graphics.DrawLine(s_tree_lines, boxCentreX, middleY + BoxWidthHalf + 2, boxCentreX, bottom);
				}
				else
				{
					graphics.DrawLine(pen, boxCentreX, middleY - CrossWidthHalf, boxCentreX, middleY + CrossWidthHalf);
				}
			}
			else if (entry.Parent != null)
			{
				graphics.DrawLine(s_tree_lines, levelX, middleY, textX, middleY);
			}
			Entry parent = entry.Parent;
			int ancestorX = lineX;
			// Each ancestor level steps 12 px further left. A vertical pass-through line is drawn
			// only where that ancestor has later siblings. Example: with lineX 18, the parent's
			// column is at 6 and the grandparent's at -6.
			while (parent != null)
			{
				ancestorX -= TreeColumnWidth;
				if (!parent.IsLast)
				{
					graphics.DrawLine(s_tree_lines, ancestorX, top, ancestorX, bottom);
				}
				parent = parent.Parent;
			}
			if ((NativeHandle)item != (NativeHandle)null)
			{
				Icon icon = entry.Icon;
				if (icon != null)
				{
					Point point = new Point(textX, middleY - icon.Height / 2);
					graphics.DrawIcon(icon, point.X, point.Y);
					// Moving the text start past the icon keeps the label from overlapping it.
					textX += icon.Width;
				}
			}
			rightCentre = new Point(textX, middleY);
		}

		protected override void OnKeyUp(KeyEventArgs e, int rowIndex)
		{
			base.OnKeyUp(e, rowIndex);
			_ = e.KeyData;
		}

		protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
		{
			base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
			bool selected = Selected;
			// A cell that loses selection drops its editing flag, so the next paint draws plain
			// text instead of moving the edit box.
			if (!selected)
			{
				m_editing = false;
			}
			if (m_grid == null)
			{
				// Without a grid there is no entry to draw, so only the base painting appears.
				return;
			}
			if ((paintParts & (DataGridViewPaintParts.Background | DataGridViewPaintParts.ContentBackground | DataGridViewPaintParts.ContentForeground)) != 0)
			{
				bool focused = m_grid.Focused;
				Paint(graphics, cellBounds, MyEntry(), selected, focused, m_editing);
			}
			Borders.DrawBorder(graphics, cellBounds, selected);
		}

		/// <summary>
		/// Draws the background, the tree elements, then the text vertically centred at
		/// rightCentre. When editing, it moves and sizes the shared edit box into that spot
		/// instead, with the width filling the rest of the cell.
		/// </summary>
		public static void Paint(Graphics graphics, Rectangle cellBounds, Entry entry, bool selected, bool focus, bool editing)
		{
			Borders.DrawBackground(graphics, cellBounds, selected, focus);
			if (entry != null)
			{
				DrawTreeElements(graphics, cellBounds, entry, selected, focus, out var rightCentre);
				string text = entry.ToString();
				// The measured text height centres the label on the middle line, and the edit box
				// reuses it as its own height.
				int height = TextRenderer.MeasureText(text, s_font).Height;
				Point point = new Point(rightCentre.X, rightCentre.Y - height / 2);
				if (editing)
				{
					s_editbox.Location = point;
					s_editbox.Height = height;
					s_editbox.Width = cellBounds.Width - point.X;
					s_editbox.Invalidate();
				}
				else
				{
					Brush brush = ((selected && focus) ? s_font_selected_brush : s_font_brush);
					graphics.DrawString(text, s_font, brush, point);
				}
			}
			Borders.DrawBorder(graphics, cellBounds, selected);
		}

		protected override void OnMouseDown(DataGridViewCellMouseEventArgs e)
		{
			// The flag is set only when the mouse goes down on an already selected cell.
			if (Selected)
			{
				m_click_focus = true;
			}
			base.OnMouseDown(e);
		}

		protected override void OnClick(DataGridViewCellEventArgs e)
		{
			base.OnClick(e);
			Entry entry = MyEntry();
			if (entry != null)
			{
				// The tree area covers (depth + 1) * 12 px from the grid's left edge; for example,
				// 24 px at depth 1. It is converted to screen coordinates so it can be compared
				// with the cursor position.
				int treeWidth = TreeColumnWidth * (entry.Depth + 1);
				int x = DataGridView.PointToScreen(new Point(treeWidth, 0)).X;
				int cursorX = System.Windows.Forms.Cursor.Position.X;
				if (cursorX > x && m_click_focus)
				{
					m_click_focus = false;
				}
			}
		}

		protected override void OnLeave(int rowIndex, bool throughMouseClick)
		{
			m_click_focus = false;
			base.OnLeave(rowIndex, throughMouseClick);
		}

		private Entry MyEntry()
		{
			if (m_grid == null)
			{
				return null;
			}
			// The entry is looked up by the owning row's index, so it follows the grid's current
			// row order.
			return m_grid.EntryAt(base.OwningRow.Index);
		}

		private static void TextBoxLeave(TextBox textbox)
		{
			EndEdit();
		}

		private static void TextBoxKeyUp(TextBox textbox, Keys key)
		{
			switch (key)
			{
			// Return and F2 fall through to the focus change below. Moving focus fires LostFocus,
			// which runs EndEdit and commits the text.
			case Keys.Return:
			case Keys.F2:
				break;
			case Keys.Escape:
				// Clearing the Tag first means the EndEdit triggered by the focus change finds no
				// entry and changes nothing.
				DiscardEdit();
				break;
			default:
				return;
			}
			s_editbox.Parent.Focus();
		}
	}
}
