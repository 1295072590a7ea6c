/*
 * Lets the user edit a semicolon-separated list of folder paths in an editable ListView. The Paths
 * string is split into rows when the control is created, and it is joined back only when OK is
 * clicked. The list keeps one blank row at the end, which EnsureBlankSpaceAvailable restores on
 * nearly every query; that row is the slot for new entries, is skipped on save and cannot be
 * moved. A 5 ms timer, plus focus, size and selection events, keeps calling
 * list_SelectedValueChanged, which resets the button states and moves a lazily built "..." browse
 * button onto the selected row. Button images and the window icon are loaded once into static
 * fields shared by all instances.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Utilities;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
   internal class EditPathsDlg : Form
   {
      public EditPathsDlg()
      {
         Size = new Size(466, 240);
         FormBorderStyle = FormBorderStyle.Sizable;
         MinimumSize = new Size(350, 120);
         Text = Api.Application.Resources. GetStringSafe("RoamerGUI_MultiFolderTitle");

         ShowInTaskbar = false;
         MinimizeBox = false;
         MaximizeBox = false;

         Controls.Add(m_list);
         m_list.Location = new Point(10, 10);
         m_list.Size = new Size(440, 170);

         m_list.View = View.Details;
         m_list.MultiSelect = false;
         m_list.FullRowSelect = true;
         m_list.LabelEdit = true;
         m_list.HideSelection = false;
         m_list.HeaderStyle = ColumnHeaderStyle.None;
         m_list.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

         m_list.SizeChanged += new EventHandler(m_list_SizeChanged);
         // Activating a row opens the folder browser for it, the same action as the ellipsis
         // button.
         m_list.ItemActivate += (e, _) => BrowseButton(this, new EventArgs());

         // Headers are hidden, so this caption is never shown; m_list_SizeChanged keeps the column
         // as wide as the list.
         m_list.Columns.Add("(paths)");
         m_list.Columns[0].Width = 430;
         m_list.SelectedIndexChanged += (e, _) => list_SelectedValueChanged();

         // Images are loaded once and shared by every dialog, with blue pixels made transparent.
         // The indices 0 to 4 used below follow the order of s_imagesfiles: check, add, remove,
         // up, down.
         if (s_images == null)
         {
            s_images = ImageUtils.LoadImages(s_imagesfiles);
            ImageUtils.MakeTransparent(ref s_images, Color.Blue);
         }

         // If the icon file is not found, s_icon stays null and the next dialog retries the
         // lookup.
         if (s_icon == null)
         {
            string imagedir = string.Empty;

            if (Api.Interop.LcUResource.FindDataFile(DisplaySettings.ImageSubDir, s_iconfile, out imagedir, 62u))
            {
               s_icon = new Icon(imagedir);
            }
         }

         Icon = s_icon;

         // Buttons sit in one row at y=185, and each call advances pos by the button's width. OK
         // is at x=18 and Cancel at 105; pos then jumps from 192 to 322, so the five image buttons
         // sit further right. Cancel has no click handler and is wired only as the form's
         // CancelButton.
         int pos = 18;
         AddTextButton(m_ok, ref pos, "GenericGUI_OK", OkButton);
         AddTextButton(m_cancel, ref pos, "GenericGUI_Cancel", null);
         pos += 130;
         AddImageButton(m_check, ref pos, s_images[0], CheckButton);
         AddImageButton(m_add, ref pos, s_images[1], AddButton);
         AddImageButton(m_remove, ref pos, s_images[2], RemoveButton);
         // -1 moves the selected path up and +1 moves it down; the bounds and blank-row checks are
         // in SwapElements(int, int).
         AddImageButton(m_swap_up, ref pos, s_images[3], (e, _) => SwapElements(-1));
         AddImageButton(m_swap_down, ref pos, s_images[4], (e, _) => SwapElements(+1));

         AcceptButton = m_ok;
         CancelButton = m_cancel;

         m_list.KeyDown += new KeyEventHandler(EditPathsDlg_KeyDown);
         m_list.BeforeLabelEdit += new LabelEditEventHandler(m_list_BeforeLabelEdit);
         m_list.AfterLabelEdit += new LabelEditEventHandler(m_list_AfterLabelEdit);
         m_list.GotFocus += (e, _) => list_SelectedValueChanged();
         m_list.LostFocus += new EventHandler(m_list_LostFocus);

         m_tip.SetToolTip(m_check, Api.Application.Resources. GetStringSafe("RoamerGUI_CheckFolders"));
         m_tip.SetToolTip(m_add, Api.Application.Resources. GetStringSafe("RoamerGUI_AddPath"));
         m_tip.SetToolTip(m_remove, Api.Application.Resources. GetStringSafe("RoamerGUI_RemoveSelection"));
         m_tip.SetToolTip(m_swap_up, Api.Application.Resources. GetStringSafe("RoamerGUI_MoveFolderUp"));
         m_tip.SetToolTip(m_swap_down, Api.Application.Resources. GetStringSafe("RoamerGUI_MoveFolderDown"));

         // Polling every 5 ms keeps the button states and the ellipsis position current even when
         // no list event fires. OnClosed disposes the timer.
         m_timer = new Timer();
         m_timer.Interval = 5;
         m_timer.Tick += (e, _) => list_SelectedValueChanged();
         m_timer.Start();
      }

      private ListView m_list = new ListView();
      private Button m_ok = new Button();
      private Button m_cancel = new Button();
      private Button m_check = new Button();
      private Button m_add = new Button();
      private Button m_remove = new Button();
      private Button m_swap_up = new Button();
      private Button m_swap_down = new Button();

      private ToolTip m_tip = new ToolTip();
      private Timer m_timer;
      private Button m_browse_elipsis;

      /// <summary>
      /// Must be assigned before the form's controls are created, because OnCreateControl splits
      /// it. After OK it holds the edited list, with no empty entries and no trailing semicolon.
      /// </summary>
      public string Paths
      {
         get
         {
            return m_paths;
         }
         set
         {
            m_paths = value;
         }
      }

      protected override void OnCreateControl()
      {
         base.OnCreateControl();

         // Empty segments are skipped, so "A;;B;" yields only the rows A and B.
         string[] paths = m_paths.Split(';');
         foreach (string str in paths)
         {
            if (!string.IsNullOrEmpty(str))
            {
               AddItem(str);
            }
         }
      }

      protected override void OnClosed(EventArgs e)
      {
         // Disposing the timer before the base close stops further ticks from touching the closing
         // form's controls.
         m_timer.Dispose();
         m_timer = null;
		 base.OnClosed(e);
      }

      /// <summary>
      /// Returns the first selected index, or -1 when nothing is selected. The blank row is added
      /// first, so the list is never empty when callers look at it.
      /// </summary>
      private int GetListSelection()
      {
         EnsureBlankSpaceAvailable();

         ListView.SelectedIndexCollection indices = m_list.SelectedIndices;
         if (indices != null && indices.Count > 0)
         {
            return indices[0];
         }
         return -1;
      }

      private void EditPathsDlg_KeyDown(object sender, KeyEventArgs e)
      {
         switch (e.KeyCode)
         {
            // Delete calls the remove handler directly, whatever the remove button's enabled
            // state.
            case Keys.Delete:
               RemoveButton(sender, e);
               break;
            case Keys.F2:
               BeginEdit(GetListSelection());
               break;
         }
      }

      /// <summary>
      /// Recomputes the enabled states and the ellipsis placement from the current selection.
      /// </summary>
      private void list_SelectedValueChanged()
      {
         EnsureBlankSpaceAvailable();

         ListView.ListViewItemCollection items = m_list.Items;

         Button elipsis_button = ElipsisButton;

         m_list.SendToBack();

         int selected = GetListSelection();
         bool items_selected = (selected != -1);
         // The blank row counts as selected, so the ellipsis appears on it for browsing a new
         // path. It does not count as valid, so it cannot be removed or moved.
         bool selection_valid = items_selected && (items[selected].Text != "");

         m_remove.Enabled = selection_valid;

         if (items_selected)
         {
            int adjust = 0;
            // When the rows are taller in total than the list, the button is moved 16 px left. For
            // example, 11 rows of 17 px need 187 px, which is more than a height of 170.
            if (m_list.Height < items[0].Bounds.Height * items.Count)
               adjust = -16;
            int y = m_list.SelectedItems[0].Position.Y;
            elipsis_button.Location = new Point(m_list.Width - elipsis_button.Width - 5 + adjust, y);
         }

         elipsis_button.Visible = items_selected;

         // Swap buttons
         int count = items.Count;
         // count includes the blank row, so reordering needs at least two real paths (count > 2).
         // With A, B and the blank row (count 3), A can only move down (0 < 1) and B can only move
         // up.
         bool activate_swap = (selection_valid && count > 2);
         m_swap_up.Enabled = (activate_swap && selected != 0);
         m_swap_down.Enabled = (activate_swap && selected < count - 2);

         // Check button
         m_check.Enabled = (items.Count > 1);
      }

      private void m_list_LostFocus(object sender, EventArgs e)
      {
         if (m_browse_elipsis != null)
            m_browse_elipsis.Visible = false;
      }

      private void m_list_SizeChanged(object sender, EventArgs e)
      {
         // After the column follows the new width, the ellipsis is repositioned against the new
         // right edge.
         m_list.Columns[0].Width = m_list.Width;
         list_SelectedValueChanged();
      }
      
      /// <summary>
      /// Joins the non-empty rows with ';' and drops the final separator: A, B and the blank row
      /// give "A;B;", then "A;B". A list of only blank rows gives "". Setting DialogResult ends the
      /// dialog.
      /// </summary>
      private void OkButton(object sender, EventArgs args)
      {
         m_paths = "";
         foreach (ListViewItem item in m_list.Items)
         {
            string str = item.Text;
            if (0 != str.Length)
                m_paths += str + ";";
         }

         int length = m_paths.Length;
         if (0 != length && ';' == m_paths[length - 1])
         {
            m_paths = m_paths.Substring(0, (length - 1));
         }

         DialogResult = DialogResult.OK;
      }
      
      /// <summary>
      /// After RemoveAt, the same index holds the following row, which is selected unless it is now
      /// the last row; otherwise the previous row is selected. For example, removing B from A, B
      /// and the blank row leaves count 2; 1 &lt; 1 fails, so A is selected.
      /// </summary>
      private void RemoveButton(object sender, EventArgs args)
      {
         int selected = GetListSelection();
         if (selected != -1)
         {
            ListView.ListViewItemCollection items = m_list.Items;
            items.RemoveAt(selected);

            int count = items.Count;
            if (selected < (count - 1))
            {
               items[selected].Selected = true;
            }
            else if (count != 0 && selected > 0)
            {
               items[selected - 1].Selected = true;
            }
         }
      }

      /// <summary>
      /// Reuses the first blank row, normally the trailing one, and appends a new row only if none
      /// exists. It then starts in-place label editing on that row.
      /// </summary>
      private void AddButton(object sender, EventArgs args)
      {
         int insert_index = -1;
         for (int i = 0; i != m_list.Items.Count; ++i)
         {
            if (m_list.Items[i].Text == "")
            {
               insert_index = i;
               break;
            }
         }
         if (insert_index == -1)
            insert_index = AddItem("").Index;

         m_list.Items[insert_index].Selected = true;
         m_list.Focus();
         BeginEdit(insert_index);
      }

      /// <summary>
      /// The index advances only when a row is kept, because RemoveAt shifts later rows down. Blank
      /// rows are removed silently and leave all_ok unchanged. For each missing folder the user
      /// picks All to remove it or None to keep it; Cancel stops at once and skips both the success
      /// message and the blank-row restore.
      /// </summary>
      private void CheckButton(object sender, EventArgs args)
      {
         int i = 0;
         ListView.ListViewItemCollection items = m_list.Items;
         bool all_ok = true;
         while (i != items.Count)
         {
            bool remove = false;
            string path = items[i].Text;
            if (string.IsNullOrEmpty(path))
            {
               remove = true;
            }
            else if (!System.IO.Directory.Exists(path))
            {
               switch (NWMessageBox.Show(
                  String.Format(Api.Application.Resources. GetStringSafe("RoamerGUI_RemoveInvalidPath{0}"), path),
                  Api.Application.Resources. GetStringSafe("RoamerGUI_MultiFolderTitle"),
                  DialogButtons.AllNone))
               {
                  case NWDialogResult.All:
                     remove = true;
                     break;
                  case NWDialogResult.None:
                     remove = false;
                     break;
                  case NWDialogResult.Cancel:
                     return;
               }

               all_ok = false;
            }

            if (remove)
               items.RemoveAt(i);
            else
               ++i;
         }

         if (all_ok)
         {
            NWMessageBox.Show(Api.Application.Resources. GetStringSafe("RoamerGUI_AllFoldersOk"));
         }

         // Re-adds the trailing blank row, which the loop removed along with any other blank rows.
         EnsureBlankSpaceAvailable();
      }

      private void SwapElements(int delta)
      {
         int selected = GetListSelection();
         SwapElements(selected, selected + delta);
      }

      /// <summary>
      /// Swaps the texts rather than the items and moves the selection to ind2, so repeated clicks
      /// keep moving the same path. An out-of-range index or a blank text on either side makes the
      /// call do nothing, which keeps the blank row last.
      /// </summary>
      private void SwapElements(int ind1, int ind2)
      {
         int count = m_list.Items.Count;
         if (ind1 < 0 || ind2 < 0 || ind1 >= count || ind2 >= count)
            return;

         ListViewItem t1 = m_list.Items[ind1];
         ListViewItem t2 = m_list.Items[ind2];

         string s2 = t2.Text;
         string s1 = t1.Text;

         if (string.IsNullOrEmpty(s2) || string.IsNullOrEmpty(s1))
            return;

         t2.Text = s1;
         t1.Text = s2;
         t1.Selected = false;
         t2.Selected = true;
      }

      private void BeginEdit(int index)
      {
         if (index >= 0 && index < m_list.Items.Count)
         {
            m_list.Items[index].BeginEdit();
         }
      }
      
	  /// <summary>
	  /// Opens the folder browser starting from the row's current text. A null or empty result
	  /// leaves the row unchanged; otherwise the text goes into the row selected at that moment.
	  /// </summary>
	  private void BrowseButton(Object sender, EventArgs args)
      {
         int index = GetListSelection();
         if (index == -1)
            return;

         string path = FolderControl.FolderBrowse(m_list.Items[index].Text);
         if (!String.IsNullOrEmpty(path))
         {
            m_list.Items[GetListSelection()].Text = path;
         }
      }

      /// <summary>
      /// Text buttons advance pos by 87 px and are anchored bottom-left, so they stay put when the
      /// form widens.
      /// </summary>
      private Button AddTextButton(Button button, ref int pos, String str, EventHandler click)
      {
         AddButton(button, ref pos, 87, click);
         button.Text = Api.Application.Resources. GetStringSafe(str);
         button.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
         return button;
      }

      /// <summary>
      /// Image buttons are square: the button's current height is used for both the width and the
      /// step in pos. They are anchored bottom-right, so they follow the right edge on resize.
      /// </summary>
      private Button AddImageButton(Button button, ref int pos, Image image, EventHandler click)
      {
         int xSize = button.Height;
         AddButton(button, ref pos, xSize, click);
         button.Width = (xSize);
         button.Image = image;
         button.ImageAlign = ContentAlignment.MiddleCenter;
         button.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
         return button;
      }

      private Button AddButton(Button button, ref int pos, int xSize, EventHandler click)
      {
         button.Location = new Point(pos, 185);
         Controls.Add(button);
         pos += xSize;
         if (click != null)
         {
            button.Click += click;
         }
         return button;
      }

      private ListViewItem AddItem(string str)
      {
         ListViewItem item = new ListViewItem(str);
         item.Text = str;
         m_list.Items.Add(item);
         return item;
      }

      private void m_list_BeforeLabelEdit(object sender, LabelEditEventArgs e)
      {
      }

      private void m_list_AfterLabelEdit(object sender, LabelEditEventArgs e)
      {
      }

      /// <summary>
      /// Created on first use as a 30 px wide child of the list, as tall as the first row. Callers
      /// reach it after EnsureBlankSpaceAvailable, so that row exists. list_SelectedValueChanged
      /// replaces the location set here. The button responds to MouseDown rather than Click.
      /// </summary>
      private Button ElipsisButton
      {
         get
         {
            if (m_browse_elipsis == null)
            {
               int height = m_list.Items[0].Bounds.Height;

               m_browse_elipsis = new Button();

               Rectangle list_size = m_list.Bounds;

               m_browse_elipsis.Parent = m_list;
               int right_inset = list_size.Right - ELIPSIS_BUTTON_WIDTH;
               m_browse_elipsis.Location = new Point(list_size.Top, right_inset);
               m_browse_elipsis.Size = new Size(ELIPSIS_BUTTON_WIDTH, height);
               m_browse_elipsis.Text = "...";
               m_browse_elipsis.BackColor = Color.FromKnownColor(KnownColor.Control);
               m_browse_elipsis.Enabled = true;
               m_browse_elipsis.Paint += new PaintEventHandler(m_browse_elipsis_Paint);
               m_tip.SetToolTip(m_browse_elipsis, Api.Application.Resources. GetStringSafe("RoamerGUI_BrowseForFolder"));
               m_browse_elipsis.CreateControl();

               m_browse_elipsis.MouseDown += new MouseEventHandler(m_browse_elipsis_MouseClick);

               m_list.SendToBack();
            }
            return m_browse_elipsis;
         }
      }

      /// <summary>
      /// Draws "..." on top of the button's own rendering, centred horizontally and 1 px above the
      /// bottom edge.
      /// </summary>
      private void m_browse_elipsis_Paint(object sender, PaintEventArgs e)
      {
         Font font = Font;
         Size text_size = TextRenderer.MeasureText("...", font);

         int xpos = (ELIPSIS_BUTTON_WIDTH / 2) - (text_size.Width / 2);
         int ypos = m_browse_elipsis.Height - text_size.Height - 1;
         Brush brush = new SolidBrush(Color.FromKnownColor(KnownColor.ControlText));
         e.Graphics.DrawString("...", font, brush, xpos, ypos);
      }

      private void m_browse_elipsis_MouseClick(object sender, MouseEventArgs e)
      {
         BrowseButton(sender, e);
      }

      /// <summary>
      /// Appends a row when the list is empty or its last row holds text, so after this call the
      /// last row is blank.
      /// </summary>
      private void EnsureBlankSpaceAvailable()
      {
         ListView.ListViewItemCollection items = m_list.Items;
         if (items.Count == 0 || items[items.Count - 1].Text != "")
            AddItem("");
      }

      private string m_paths;

      private const string s_iconfile = "FoldersIcon.ico";

      private static string[] s_imagesfiles = new string[] { "ListCheck.png", "ListAdd.png", "ListRemove.png", "ListUp.png", "ListDown.png" };
      private static Image[] s_images = null;
      private static Icon s_icon = null;
      private const int ELIPSIS_BUTTON_WIDTH = 30;
   }
}
