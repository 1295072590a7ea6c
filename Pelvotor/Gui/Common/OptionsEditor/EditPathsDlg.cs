/*
 * Provides a resizable dialog for editing a semicolon-separated list of folder paths, plus
 * lightweight handles that address entries in a hierarchical option tree. The dialog splits Paths
 * into list rows when its controls are created, keeps a blank row at the end as the place to add a
 * path, and writes the non-empty rows back into Paths only when OK is pressed. A short-interval
 * timer and several list events all call one routine that enables the buttons and places a browse
 * button over the selected row. An Option stores an owner path, an index and an optional parent
 * index, and resolves them against the set from an OptionRoot each time it is asked, under a
 * caller-supplied or locally created LcUOptionLock. OptionSetRoot stands for the root itself, with
 * no parent set and empty names.
 */
using System;
using System.Drawing;
using Color = System.Drawing.Color;
using System.IO;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Utilities;
using Application = Autodesk.Pelvotor.Api.Application;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    using PelvoTor.clr;
    internal class EditPathsDlg : Form
    {

        /// <summary>
        /// Width in pixels of the "..." browse button; its height follows the list's row height,
        /// and the paint handler centres the dots on this width.
        /// </summary>
        const int ELIPSIS_BUTTON_WIDTH = 30;

        public EditPathsDlg()
        {
            Size = new Size(466, 240);

            FormBorderStyle = FormBorderStyle.Sizable;
            MinimumSize = new Size(350, 120);

            Text = Application.Resources.GetStringSafe("RoamerGUI_MultiFolderTitle");
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;

            // The list view is added before the buttons; it is later sent to the back so the
            // browse button parented to it and the bottom buttons draw over it.
            Controls.Add(this.m_list);

            m_list.Location = new Point(10, 10);
            m_list.Size = new Size(440, 170);
            m_list.View = System.Windows.Forms.View.Details;
            m_list.MultiSelect = false;
            m_list.FullRowSelect = true;
            // In-place label editing is how paths are typed in; F2, the Add button and BeginEdit
            // all rely on it.
            m_list.LabelEdit = true;
            m_list.HideSelection = false;
            m_list.HeaderStyle = ColumnHeaderStyle.None;

            m_list.Anchor = AnchorStyles.Bottom | AnchorStyles.Top
                | AnchorStyles.Left | AnchorStyles.Right;
            // Resizing the list widens its single column and repositions the browse button through
            // list_SelectedValueChanged.
            m_list.SizeChanged += new System.EventHandler(this.m_list_SizeChanged);

            // Activating a row (for example by double-clicking it) opens the folder browser seeded
            // with that row's text.
            m_list.ItemActivate += (object a, EventArgs b) => {
                BrowseButton(this, new EventArgs());
            };

            m_list.Columns.Add("(paths)");
            m_list.Columns[0].Width = 430;

            m_list.SelectedIndexChanged += (object a, EventArgs b) => {
                list_SelectedValueChanged();
            };


            // Images and the icon are static, so they are loaded only by the first dialog created
            // and shared by later ones.
            if (s_images == null)
            {
                // Indices 0 to 4 follow the order of s_imagesfiles: check, add, remove, up, down;
                // the calls below depend on that order.
                s_images = ImageUtils.LoadImages(s_imagesfiles);
                ImageUtils.MakeTransparent(ref s_images, Color.Blue);
            }

            if (s_icon == null)
            {
                string path = string.Empty;
                // If the icon file is not found, s_icon stays null and the form keeps a null Icon;
                // the lookup is repeated by the next dialog.
                if (LcUResource.FindDataFile(DisplaySettings.ImageSubDir,
                        s_iconfile, out path, (uint)LcUResource.FindFlag.eFIND_ALL_INSTALLED))
                {
                    s_icon = new Icon(path);
                }
            }
            Icon = s_icon;

            // Buttons are placed left to right by advancing pos: OK at x 18, Cancel at 105 (each
            // text button is 87 wide), then pos jumps 130 to 322 where the square image buttons
            // begin.
            int pos = 18;
            AddTextButton(m_ok, ref pos, "GenericGUI_OK", OkButton);
            // Cancel gets no click handler; setting CancelButton below is what closes the form
            // with DialogResult.Cancel.
            AddTextButton(m_cancel, ref pos, "GenericGUI_Cancel", null);
            pos += 130;
            AddImageButton(m_check, ref pos, s_images[0], CheckButton);
            AddImageButton(m_add, ref pos, s_images[1], AddButton);
            AddImageButton(m_remove, ref pos, s_images[2], RemoveButton);
            // Move up and down swap the selected row with its neighbour by passing -1 or +1 as the
            // offset.
            AddImageButton(m_swap_up, ref pos, s_images[3],
                (object a, EventArgs b) =>
                {
                    SwapElements(-1);
                });
            AddImageButton(m_swap_down, ref pos, s_images[4],
                (object a, EventArgs b) =>
                {
                    SwapElements(1);
                });

            // Enter triggers OkButton, which sets DialogResult and so closes a modally shown form.
            AcceptButton = m_ok;
            CancelButton = m_cancel;

            m_list.KeyDown += new KeyEventHandler(EditPathsDlg_KeyDown);
            m_list.BeforeLabelEdit += new LabelEditEventHandler(this.m_list_BeforeLabelEdit);
            m_list.AfterLabelEdit += new LabelEditEventHandler(this.m_list_AfterLabelEdit);
            m_list.GotFocus += (object a, EventArgs b) =>
            {
                list_SelectedValueChanged();
            };
            m_list.LostFocus += new EventHandler(this.m_list_LostFocus);
            m_tip.SetToolTip(m_check, Application.Resources.GetStringSafe("RoamerGUI_CheckFolders"));
            m_tip.SetToolTip(m_add, Application.Resources.GetStringSafe("RoamerGUI_AddPath"));
            m_tip.SetToolTip(m_remove, Application.Resources.GetStringSafe("RoamerGUI_RemoveSelection"));
            m_tip.SetToolTip(m_swap_up, Application.Resources.GetStringSafe("RoamerGUI_MoveFolderUp"));
            m_tip.SetToolTip(m_swap_down, Application.Resources.GetStringSafe("RoamerGUI_MoveFolderDown"));
         
            // Every 5 ms tick re-runs list_SelectedValueChanged, so button states, the trailing
            // blank row and the browse button position stay current even after changes no event
            // reports, such as a finished label edit. The timer is disposed in OnClosed.
            m_timer = new System.Windows.Forms.Timer();
            m_timer.Interval = 5;
            m_timer.Tick += (object a, EventArgs b) =>
            {
                list_SelectedValueChanged();
            };
            m_timer.Start();
        }

        /// <summary>
        /// Semicolon-separated folder list; assign it before the form is shown, as OnCreateControl
        /// splits it, and read it after OK, which is the only place that rewrites it.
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

            // Empty segments are skipped, so "a;;b;" yields two rows, "a" and "b"; a null value
            // would make Split throw.
            string[] parts = m_paths.Split(new char[] { ';' });
            foreach (string s in parts)
            {
                if (!string.IsNullOrEmpty(s))
                {
                    AddItem(s);
                }
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            // Stopping the timer here keeps its tick from touching the list after the form has
            // closed.
            m_timer.Dispose();
            m_timer = null;
            base.OnClosed(e);
        }

        /// <summary>
        /// Returns the first selected index or -1; it first restores the trailing blank row, so
        /// callers can index the list even when it was emptied.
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
                case Keys.Delete:
                    // Delete removes the selected row, the same as the Remove button.
                    RemoveButton(sender, e);

                    break;

                case Keys.F2:
                    BeginEdit(GetListSelection());
                    break;
            }
        }

        /// <summary>
        /// Central refresh of the dialog's state, run on focus, selection, resize and every timer
        /// tick. Rows are checked for a blank trailing row first, and the browse button is fetched
        /// early so it exists before it is positioned.
        /// </summary>
        private void list_SelectedValueChanged()
        {
            EnsureBlankSpaceAvailable();
            ListView.ListViewItemCollection items = this.m_list.Items;
            var button = ElipsisButton;
            this.m_list.SendToBack();
            int selected = GetListSelection();
            bool hasSelection = selected != -1;
            // The trailing blank row counts as a selection for the browse button but not as a
            // path, so Remove stays disabled on it.
            bool isPath = hasSelection && items[selected].Text != "";
            this.m_remove.Enabled = isPath;
            if (hasSelection)
            {
                int scrollbarShift = 0;
                // When the rows are taller than the list, a vertical scrollbar is assumed and the
                // button moves 16 px left of it; for example 11 rows of 17 px need 187 px, more
                // than the 170 px list.
                if (this.m_list.Height < items[0].Bounds.Height * items.Count)
                {
                    scrollbarShift = -16;
                }
                int top = this.m_list.SelectedItems[0].Position.Y;
                button.Location = new Point(this.m_list.Width - button.Width - 5 + scrollbarShift, top);
            }
            button.Visible = hasSelection;
            int count = items.Count;
            // Reordering needs at least two paths plus the blank row, so count must exceed 2.
            bool canReorder = isPath && count > 2;
            this.m_swap_up.Enabled = (canReorder && selected != 0);
            // Down stays disabled when the next row is the trailing blank; with 3 paths and the
            // blank (count 4) it is enabled only for rows 0 and 1.
            this.m_swap_down.Enabled = (canReorder && selected < count - 2);
            // Check is enabled only when there is at least one row besides the blank one.
            this.m_check.Enabled = (items.Count > 1);
        }

        private void m_list_LostFocus(object sender, EventArgs e)
        {
            // The browse button is created lazily, so it may not exist yet when focus first leaves
            // the list.
            if (m_browse_elipsis != null)
                m_browse_elipsis.Visible = false;
        }

        private void m_list_SizeChanged(object sender, EventArgs e)
        {
            // The single headerless column always spans the list so the full row is clickable.
            this.m_list.Columns[0].Width = this.m_list.Width;
            list_SelectedValueChanged();
        }


        /// <summary>
        /// Joins non-empty rows with ';' and strips the trailing separator; rows "C:\a", "" and
        /// "D:\b" give "C:\a;D:\b", and no paths give an empty string.
        /// </summary>
        private void OkButton(object sender, EventArgs args)
        {
            m_paths = "";
            foreach (ListViewItem lvi in m_list.Items)
            {
                string s = lvi.Text;
                if (s.Length != 0)
                {
                    m_paths += s + ";";
                }
            }
            int len = m_paths.Length;
            if (len != 0 && m_paths[len - 1] == ';')
                m_paths = m_paths.Substring(0, len - 1);

            DialogResult = DialogResult.OK;
        }

        private void RemoveButton(object sender, EventArgs args)
        {
            int selectedIndex = GetListSelection();
            if (selectedIndex != -1)
            {
                ListView.ListViewItemCollection items = this.m_list.Items;
                // Removal may take out the trailing blank row; the next GetListSelection call adds
                // it back.
                items.RemoveAt(selectedIndex);
                int count = items.Count;
                //keep the selection...
                if (selectedIndex < count - 1)
                {
                    items[selectedIndex].Selected = true;
                }
                else if (count != 0 && selectedIndex > 0)
                {
                    items[selectedIndex - 1].Selected = true;
                }
            }
        }

        private void AddButton(object sender, EventArgs args)
        {
            // An existing blank row is reused before a new one is appended, so pressing Add
            // repeatedly creates at most one empty entry.
            int blankItem = -1;
            for (int i = 0; i != m_list.Items.Count; ++i)
            {
                if (m_list.Items[i].Text == "")
                {
                    blankItem = i;
                    break;
                }
            }

            if (blankItem == -1)
                blankItem = AddItem("").Index;

            m_list.Items[blankItem].Selected = true;
            // Focus must be on the list for BeginEdit to open the label editor on the chosen row.
            m_list.Focus();
            BeginEdit(blankItem);
        }

        /// <summary>
        /// Walks the rows, dropping blank ones and asking the user about each folder that does not
        /// exist; Yes removes it, No keeps it, Cancel stops the whole check at once.
        /// </summary>
        private void CheckButton(object sender, EventArgs args)
        {
            int index = 0;
            ListView.ListViewItemCollection items = this.m_list.Items;
            bool allValid = true;

            // The index advances only when the current row is kept, because RemoveAt shifts the
            // next row into the same index.
            while (index != items.Count)
            {
                bool remove = false;
                string s = items[index].Text;

                if (string.IsNullOrEmpty(s))
                {
                    remove = true;
                }
                else if (!Directory.Exists(s))
                {
                    //an error occured...let's ask if we should remove it...
                    string format = Application.Resources.GetStringSafe("RoamerGUI_RemoveInvalidPath{0}");
                    string message = string.Format(format, s);
                    Gui.Interface.NWDialogResult messageBox = NWMessageBox.Show(message, Application.Resources.GetStringSafe("RoamerGUI_MultiFolderTitle"), Gui.Interface.DialogButtons.YesNoCancel);
                    switch (messageBox)
                    {
                        case Gui.Interface.NWDialogResult.Cancel:
                            {
                                return;
                            }
                        case Gui.Interface.NWDialogResult.Yes:
                            {
                                remove = true;
                                break;
                            }
                        case Gui.Interface.NWDialogResult.No:
                            {
                                remove = false;
                                break;
                            }
                    }
                    // Any missing folder clears allValid, even if the user removed it, so the
                    // success message appears only when every folder existed.
                    allValid = false;
                }

                if (remove)
                {
                    items.RemoveAt(index);
                }
                else
                {
                    ++index;
                }
            }

            if (allValid)
            {
                NWMessageBox.Show(Application.Resources.GetStringSafe("RoamerGUI_AllFoldersOk"));
            }
            // The loop above removes blank rows, including the trailing one, so it is restored
            // here; a Cancel returns before this point and leaves it to the timer's next refresh.
            EnsureBlankSpaceAvailable();
        }

        /// <summary>
        /// Swaps the selected row with the one delta rows away; out-of-range targets are ignored by
        /// the overload below.
        /// </summary>
        private void SwapElements(int delta)
        {
            int selection = GetListSelection();
            SwapElements(selection, selection + delta);
        }

        /// <summary>
        /// Only the texts are exchanged, not the items themselves, and the selection moves to ind2
        /// so repeated moves follow the same path.
        /// </summary>
        private void SwapElements(int ind1, int ind2)
        {
            ListView.ListViewItemCollection items = m_list.Items;
            int ind = items.Count;
            if (ind1 < 0 || ind2 < 0 || ind1 >= ind || ind2 >= ind)
            {
                return;
            }

            ListViewItem item1 = m_list.Items[ind1];
            ListViewItem item2 = m_list.Items[ind2];

            string s2 = item2.Text;
            string s1 = item1.Text;

            // Refusing blank rows keeps the trailing blank row at the end of the list.
            if (string.IsNullOrEmpty(s2) || string.IsNullOrEmpty(s1))
            {
                return;
            }

            item2.Text = s1;
            item1.Text = s2;
            item1.Selected = false;
            item2.Selected = true;
        }

        private void BeginEdit(int index)
        {
            if (index >= 0 && index < m_list.Items.Count)
            {
                m_list.Items[index].BeginEdit();
            }
        }

        /// <summary>
        /// Opens the folder browser seeded with the selected row's text; an empty result, as from a
        /// cancelled browse, leaves the row unchanged.
        /// </summary>
        private void BrowseButton(object sender, EventArgs args)
        {
            int selectedIndex = GetListSelection();
            if (selectedIndex == -1)
                return;

            string oldpath = m_list.Items[selectedIndex].Text;

            string newpath = FolderControl.FolderBrowse(oldpath);
            if (!string.IsNullOrEmpty(newpath))
            {
                // The selection is read again after the browse instead of reusing selectedIndex.
                m_list.Items[GetListSelection()].Text = newpath;
            }
        }

        /// <summary>
        /// Text buttons are 87 px wide, anchored bottom-left so they stay put when the form is
        /// resized.
        /// </summary>
        private Button AddTextButton(Button button, ref int pos, string str, EventHandler click)
        {
            AddButton(button, ref pos, 87, click);
            button.Text = Application.Resources.GetStringSafe(str);
            button.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;

            return button;
        }

        /// <summary>
        /// Image buttons are square: their current height is used as both the advance and the
        /// width, and they are anchored bottom-right.
        /// </summary>
        private Button AddImageButton(Button button, ref int pos, Image image, EventHandler click)
        {
            int x = button.Height;
            AddButton(button, ref pos, x, click);
            button.Width = x;
            button.Image = image;
            button.ImageAlign = ContentAlignment.MiddleCenter;
            button.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            return button;
        }

        /// <summary>
        /// Every button sits at y 185 just below the list; pos is advanced by xSize so the next
        /// button starts where this one ends.
        /// </summary>
        private Button AddButton(Button button, ref int pos, int xSize, EventHandler click)
        {
            button.Location = new Point(pos, 185);
            Controls.Add(button);
            pos += xSize;

            if (click != null)
                button.Click += click;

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
        /// Lazily creates the "..." button as a child of the list, so its location is relative to
        /// the list. It reads Items[0], so it relies on callers having ensured at least one row, as
        /// list_SelectedValueChanged does.
        /// </summary>
        Button ElipsisButton
        {
            get
            {
                if (m_browse_elipsis == null)
                {
                    int rowheight = m_list.Items[0].Bounds.Height;
                    m_browse_elipsis = new Button();
                    Rectangle r = m_list.Bounds;
                    m_browse_elipsis.Parent = m_list;
                    int new_right = r.Right - ELIPSIS_BUTTON_WIDTH;

                    m_browse_elipsis.Location = new Point(r.Top, new_right);
                    m_browse_elipsis.Size = new Size(ELIPSIS_BUTTON_WIDTH, rowheight);
                    m_browse_elipsis.Text = "...";
                    m_browse_elipsis.BackColor = Color.FromKnownColor(KnownColor.Control);
                    m_browse_elipsis.Enabled = true;
                    m_browse_elipsis.Paint += this.m_browse_elipsis_Paint;
                    m_tip.SetToolTip(m_browse_elipsis, Application.Resources.GetStringSafe("RoamerGUI_BrowseForFolder"));
                    m_browse_elipsis.CreateControl();
                    // MouseDown rather than Click starts browsing as soon as the button is
                    // pressed.
                    m_browse_elipsis.MouseDown += new System.Windows.Forms.MouseEventHandler(m_browse_elipsis_MouseClick);

                    //send the list view to the back...
                    m_list.SendToBack();
                }
                return m_browse_elipsis;
            }
        }

        /// <summary>
        /// Draws the dots centred horizontally and one pixel above the bottom edge; with dots
        /// measuring 12 px wide, x is 15 - 6 = 9.
        /// </summary>
        private void m_browse_elipsis_Paint(object sender, PaintEventArgs e)
        {
            Font font = this.Font;

            Size stringSize = TextRenderer.MeasureText("...", font);
            int x = (ELIPSIS_BUTTON_WIDTH / 2) - (stringSize.Width / 2);
            int y = m_browse_elipsis.Height - stringSize.Height - 1;

            Brush brush = new SolidBrush(Color.FromKnownColor(KnownColor.ControlText));

            e.Graphics.DrawString("...", font, brush, x, y);
        }

        private void m_browse_elipsis_MouseClick(object sender, MouseEventArgs e)
        {
            BrowseButton(sender, e);
        }

        /// <summary>
        /// Keeps the invariant that the last row is blank; that row is where new paths are typed
        /// and is skipped when Paths is rebuilt.
        /// </summary>
        void EnsureBlankSpaceAvailable()
        {
            if (m_list.Items.Count == 0 ||
                m_list.Items[m_list.Items.Count - 1].Text != "")
            {
                AddItem("");
            }
        }



        /// <summary>
        /// File names for the toolbar images, in the order the constructor indexes s_images.
        /// </summary>
        private static string[] s_imagesfiles = { "ListCheck.png", "ListAdd.png",
            "ListRemove.png", "ListUp.png", "ListDown.png" };

        /// <summary>
        /// Shared across all instances and filled only once, by the first dialog created.
        /// </summary>
        private static Image[] s_images = null;

        /// <summary>
        /// The path rows, one per folder, with a blank row always kept last.
        /// </summary>
        private ListView m_list = new ListView();
        private Button m_ok = new Button();
        private Button m_cancel = new Button();
        private Button m_check = new Button();
        private Button m_add = new Button();
        private Button m_remove = new Button();
        private Button m_swap_up = new Button();
        private Button m_swap_down = new Button();
        /// <summary>
        /// Refresh timer; set to null in OnClosed after being disposed.
        /// </summary>
        private System.Windows.Forms.Timer m_timer;
        /// <summary>
        /// Null until first requested through ElipsisButton.
        /// </summary>
        private Button m_browse_elipsis;
        /// <summary>
        /// Semicolon-separated path list exchanged with the caller through Paths.
        /// </summary>
        private string m_paths;


        const string s_iconfile = "FoldersIcon.ico";

        /// <summary>
        /// Loaded at most once; stays null if the icon file cannot be found.
        /// </summary>
        private static Icon s_icon = null;

        /// <summary>
        /// Shared tooltip for the image buttons and the browse button.
        /// </summary>
        private ToolTip m_tip = new ToolTip();


    }

    /// <summary>
    /// Root container for an options. 
    /// </summary>
    public class OptionRoot
    {
        /// <summary>
        /// When null, the root is the global option root fetched under a lock.
        /// </summary>
        LcUOptionSet m_root;

        public OptionRoot(LcUOptionSet root)
        {
            m_root = root;
        }

        /// <summary>
        /// Returns the set given at construction or, if none, the global root obtained under the
        /// caller's lock.
        /// </summary>
        public LcUOptionSet Root(LcUOptionLock olock)
        {
            if (m_root != null)
            {
                return m_root;
            }

            return LcUOption.GetRoot(olock);
        }

        /// <summary>
        /// Creates its own lock when no set was given and disposes it on return, so the returned
        /// set was obtained under a lock no longer held.
        /// </summary>
        public LcUOptionSet Root()
        {
            if (m_root != null)
            {
                return m_root;
            }
            using (LcUOptionLock olock = new LcUOptionLock())
            {
                return Root(olock);
            }
        }

        /// <summary>
        /// True when this root wraps an explicitly supplied set rather than the global one.
        /// </summary>
        public bool IsMapped
        {
            get
            {
                return m_root != null;
            }
        }
    }

    /// <summary>
    /// A reference to a "Option" in the option editor, This data structure
    /// handles the actual manipulation of the data in the appropriate option
    /// set and is then transmitted to -page components to display the options in
    /// an appropriate way/...
    /// 
    /// We use a combination of an owner, which is the path to the lc option set object and
    /// an index.  The index is a standard option set index.
    /// </summary>
    public class Option
    {
        #region Member data

        // index of option.
        private int m_index = -1;

        // parent index of the option.
        private int m_parent_index = -1;

        // fully qualified path of owner of the option set.
        private string m_path;

        // data or sub option
        private bool m_is_data;

        // Root option set.
        private OptionRoot m_root;

        #endregion

        #region access methods

        public int Index
        {
            get { return m_index; }
        }

        public int ParentIndex
        {
            get { return m_parent_index; }
        }

        public string OwnerPath
        {
            get { return m_path; }
        }

        public OptionRoot Root
        {
            get { return m_root; }
        }

        #endregion

        public bool IsData()
        {
            return m_is_data;
        }

        /// <summary>
        /// Handle for the option at index inside the set found at path, with no parent index.
        /// </summary>
        public static Option CreateHandle(string path, int index, OptionRoot root)
        {
            return CreateHandle(path, index, -1, root);
        }

        /// <summary>
        /// Resolves a dotted path to a handle: "a.b.c" looks up "c" inside set "a.b", while a path
        /// with no dot looks up the whole path inside the root. An empty path gives the root
        /// handle.
        /// </summary>
        public static Option CreateHandle(string path, OptionRoot rootSet)
        {
            if (string.IsNullOrEmpty(path))
            {
                return GetRoot(rootSet);
            }

            string parentPath = string.Empty;
            int i = path.LastIndexOf('.');
            if (i != -1)
            {
                parentPath = path.Substring(0, i);
            }

            using (LcUOptionLock olock = new LcUOptionLock())
            {
                LcUOptionSet parentSet = rootSet.Root(olock).GetSubOptions(parentPath);
                string mypath = path.Substring(i + 1);
                int index = parentSet.FindOption(mypath);
                LcUOptionSet myOpt = parentSet.GetSubOptions(index);
                // An entry with no sub-option set is treated as a data value.
                bool isdata = (myOpt == null);
                return new Option(parentPath, index, -1, isdata, rootSet);
            }
        }

        public Option GetRootSet(OptionRoot root)
        {
            return new OptionSetRoot(root);
        }

        /// <summary>
        /// Factory to create a handle for an option, or for a sub option of it.
        /// </summary>
        /// <returns>The handle of the option.</returns>
        public static Option CreateHandle(string path, int parentindex, int subindex, OptionRoot root)
        {
            // A handle with only a sub index is normalised to a plain handle whose index is that
            // sub index.
            if (parentindex == -1 && subindex != -1)
            {
                return CreateHandle(path, subindex, parentindex, root);
            }

            using (LcUOptionLock olock = new LcUOptionLock())
            {
                LcUOptionSet parentSet = root.Root(olock).GetSubOptions(path);
                Option option = null;
                using (VariantData value = new VariantData())
                {
                    bool isdata = true;
                    if (subindex != -1)
                    {
                        // For a named entry that is not an array, the sub option is addressed by a
                        // dotted path instead of a parent index: path "a", entry 2 named "b" and
                        // subindex 3 give Option("a.b", 3, -1).
                        bool isarray = ((parentSet.GetMyFlags() & LcUOptionSetFlags.eLCO_OPTIONSET_ARRAY_PREF) != 0);
                        string myname = parentSet.GetName(parentindex);
                        if (!isarray && !string.IsNullOrEmpty(myname))
                        {
                            option = CreateHandle(MakeFullPath(path, myname), subindex, root);
                        }
                        else
                        {
                            // Array or unnamed entries cannot be named in a path, so the handle
                            // keeps the parent index and stays relative to path.
                            parentSet = parentSet.GetSubOptions(parentindex);
                            isdata = parentSet.GetDataValue(subindex, value);
                            option = new Option(path, subindex, parentindex, isdata, root);
                        }
                    }
                    else
                    {
                        // Without a sub index, parentindex is the option's own index within the
                        // set at path.
                        isdata = parentSet.GetDataValue(parentindex, value);
                        option = new Option(path, parentindex, subindex, isdata, root);
                    }
                    return option;
                }
            }
        }

        public static Option GetRoot(OptionRoot root)
        {
            return new OptionSetRoot(root);
        }


        /// <summary>
        /// Walks up one level: a parent index becomes a handle for that entry in the owner set,
        /// otherwise the owner path is resolved as an option. A top-level option returns the root
        /// handle, and the root itself (index -1, empty path) returns null.
        /// </summary>
        public Option GetParentOption()
        {
            if (!string.IsNullOrEmpty(OwnerPath) || m_parent_index != -1)
            {
                if (m_parent_index != -1)
                {
                    return Option.CreateHandle(OwnerPath, m_parent_index, m_root);
                }
                return Option.CreateHandle(OwnerPath, m_root);
            }
            else if (Index != -1)
            {
                return GetRoot(m_root);
            }
            return null;
        }

        public override bool Equals(object obj)
        {
            Option other = obj as Option;
            if (other == null)
            {
                return false;
            }

            // Equality compares location only (index, parent index and owner path), not the root
            // or the data flag.
            return (this.Index == other.Index) && (this.ParentIndex == other.ParentIndex)
                && (this.OwnerPath == other.OwnerPath);
        }

        public override int GetHashCode()
        {
            return Index.GetHashCode() ^ ParentIndex.GetHashCode() ^ OwnerPath.GetHashCode();
        }

        protected Option(String path, int index, int parentindex, bool isData, OptionRoot root)
        {
            m_path = path;
            m_index = index;
            m_parent_index = parentindex;
            m_is_data = isData;
            m_root = root;
        }

        #region Methods to get associated item.

        /// <summary>
        /// Resolves the parent set again on each call, so the result reflects the option tree at
        /// that moment.
        /// </summary>
        public virtual LcUOptionSet GetAsSet(LcUOptionLock olock)
        {
            return GetParentSet(olock).GetSubOptions(Index);
        }

        /// <summary>
        /// Returns the sub-set only when it is a plain set: array sets and entries with a class
        /// name give null.
        /// </summary>
        public LcUOptionSet GetAsSimpleSet(LcUOptionLock olock)
        {
            LcUOptionSet parent = GetParentSet(olock);
            LcUOptionSet retVal = parent.GetSubOptions(Index);
            if (retVal != null)
            {
                if ((retVal.GetMyFlags() & LcUOptionSetFlags.eLCO_OPTIONSET_ARRAY_PREF) != 0)
                {
                    //we bypassed the factory: it means we had an array...we don't need to take care of it here as it was previously handled.
                    return null;
                }

                if (!string.IsNullOrEmpty(parent.GetClassName(Index)))
                {
                    return null;
                }
            }

            return retVal;
        }

        public LcUOptionSet GetSubSet(string path, LcUOptionLock olock)
        {
            LcUOptionSet myset = GetAsSet(olock);
            if (myset != null)
            {
                return myset.GetSubOptions(path);
            }

            return null;
        }

        /// <summary>
        /// Returns null for entries that are not data. With a refresh state, the option counts as
        /// enabled when it is not user-locked (or IgnoreLocks is set) and not disabled, and that
        /// result is written to the state.
        /// </summary>
        public VariantData GetAsData(LcUOptionLock olock, RefreshState refreshState)
        {
            if (!IsData())
            {
                return null;
            }

            VariantData retVal = new VariantData();

            if (refreshState != null)
            {
                LcUOptionSet parent = GetParentSet(olock);
                bool enabled = ((parent.GetUserFlags(Index) & LcUOptionUserFlags.eLCO_USEROPTION_LOCKED) == 0) || m_ignore_locks;
                // Short-circuit: a locked option never calls IsDisabled, so retVal stays as
                // constructed.
                enabled = enabled && (!parent.IsDisabled(Index, retVal));

                // When disabled and IsDisabled left a value in retVal, that value is returned
                // instead of the stored one.
                if (enabled || retVal.IsNone)
                {
                    GetParentSet(olock).GetDataValue(Index, retVal);
                }

                refreshState.Enabled = enabled;
            }
            else
            {
                GetParentSet(olock).GetDataValue(Index, retVal);
            }
            return retVal;
        }

        public VariantData GetAsData(LcUOptionLock olock)
        {
            return GetAsData(olock, null);
        }

        /// <summary>
        /// Joins with a dot: ("a", "b") gives "a.b", an empty path gives just the leaf, and an
        /// empty leaf gives null.
        /// </summary>
        public static string MakeFullPath(string path, string leaf)
        {
            if (string.IsNullOrEmpty(leaf))
            {
                return null;
            }

            if (string.IsNullOrEmpty(path))
            {
                return leaf;
            }

            return path + '.' + leaf;
        }
        #endregion

        #region data access methods

        /// <summary>
        /// A data entry asks its parent set; a set is disabled if its parent reports its index
        /// disabled or if any direct child is disabled.
        /// </summary>
        public bool IsDisabled
        {
            get
            {
                using (LcUOptionLock olock = new LcUOptionLock())
                {
                    using (VariantData data = new VariantData())
                    {
                        if (IsData())
                        {
                            LcUOptionSet parent = GetParentSet(olock);
                            return parent.IsDisabled(Index, data);
                        }

                        LcUOptionSet mine = GetAsSet(olock);
                        LcUOptionSet parentSubSet = mine.GetParent();
                        if (parentSubSet != null && parentSubSet.IsDisabled(Index, data))
                        {
                            return true;
                        }

                        int c = mine.GetNumOptions();
                        for (int i = 0; i != c; ++i)
                        {
                            if (mine.IsDisabled(i, data))
                            {
                                return true;
                            }
                        }

                        return false;
                    }
                }
            }
        }

        public string GetInternalName(LcUOptionLock olock)
        {
            return GetParentSet(olock).GetName(Index);
        }

        public string GetClassName(LcUOptionLock olock)
        {
            LcUOptionSet parent = GetParentSet(olock);
            if (parent != null)
            {
                return parent.GetClassName(Index);
            }
            return null;
        }

        /// <summary>
        /// Name shown depends on the global ShowInternalNames setting; with both names, user
        /// "Speed" and internal "spd" give "Speed (spd)", falling back to the internal name when
        /// the user name is empty.
        /// </summary>
        public string GetUserName(LcUOptionLock olock)
        {
            InternalNameSettings.Names this_setting = InternalNameSettings.ShowInternalNames;

            //if we want to get the USER name, we can't directly access the name from a registry file.
            LcUOptionSet parent = GetParentSet(olock);
            switch (this_setting)
            {
                case InternalNameSettings.Names.eInternalNames:
                    return parent.GetName(Index);

                case InternalNameSettings.Names.eUserAndInternalNames:
                    string username = parent.GetUserNameW(Index);
                    string internalname = parent.GetName(Index);
                    if (!string.IsNullOrEmpty(username))
                    {
                        return string.Format("{0} ({1})", username, internalname);
                    }
                    return internalname;

                case InternalNameSettings.Names.eUserNames:
                default:
                    string name = parent.GetUserNameW(m_index);
                    if (string.IsNullOrEmpty(name))
                    {
                        name = GetInternalName(olock);
                    }

                    return name;
            }
        }

        #endregion

        /// <summary>
        /// Looks up the owner path from the root and, for array-style handles, steps into the entry
        /// at ParentIndex.
        /// </summary>
        public virtual LcUOptionSet GetParentSet(LcUOptionLock olock)
        {
            LcUOptionSet retVal = m_root.Root(olock).GetSubOptions(m_path);
            if (ParentIndex != -1)
            {
                retVal = retVal.GetSubOptions(ParentIndex);
            }
            return retVal;
        }

        public virtual string GetMyPath(LcUOptionLock olock)
        {
            LcUOptionSet set = GetParentSet(olock);
            return set.GetName(m_index);
        }

        public virtual string GetFullyQualifiedName(LcUOptionLock olock)
        {
            // Handles relative to a parent index have no dotted path, so they return null.
            if (m_parent_index != -1) return null;
            return MakeFullPath(m_path, GetMyPath(olock));
        }

        /// <summary>
        /// Process-wide switch shared by all handles; when set, GetAsData treats user-locked
        /// options as enabled.
        /// </summary>
        public static bool IgnoreLocks
        {
            get
            {
                return m_ignore_locks;
            }
            set
            {
                m_ignore_locks = value;
            }
        }

        private static bool m_ignore_locks = false;
    }

    /// <summary>
    /// Handle for the root set itself: index and parent index are -1, it has no parent set and its
    /// names are empty.
    /// </summary>
    class OptionSetRoot : Option
    {
        public OptionSetRoot(OptionRoot root)
            : base("", -1, -1, false, root)
        {

        }

        public override LcUOptionSet GetParentSet(LcUOptionLock olock)
        {
            return null;
        }

        public override LcUOptionSet GetAsSet(LcUOptionLock olock)
        {
            // The root handle's own set is the root set obtained through its OptionRoot.
            return Root.Root(olock);
        }

        public override string GetMyPath(LcUOptionLock olock)
        {
            return string.Empty;
        }

        public override string GetFullyQualifiedName(LcUOptionLock olock)
        {
            return string.Empty;
        }


    }
}
