/*
 * A dialog for editing a semicolon-separated list of folders. On creation the Paths text is split
 * into list rows; pressing OK joins the non-blank rows back into Paths with ';' and sets
 * DialogResult.OK. The list always keeps one trailing blank row, which the add button reuses for a
 * new entry. Selection changes, focus, resizing and a polling timer all feed
 * list_SelectedValueChanged, which places a '...' browse button over the selected row and enables
 * the remove, move and check buttons. Remove, move and browse act on the first selected row.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

using PelvoTor.Gui;
using PelvoTor.Gui.Utilities;
using PelvoTor.clr;

namespace PelvoTor.CommonGUI.OptionsEditor
{
	class EditPathsDlg : System.Windows.Forms.Form
	{
		/// <summary>
		/// Order matters: indices 0 to 4 feed the check, add, remove, up and down buttons in the
		/// constructor.
		/// </summary>
		static string[] s_imagesfiles =
		{
			"ListCheck.png",
			"ListAdd.png",
			"ListRemove.png",
			"ListUp.png",
			"ListDown.png"
		};
		/// <summary>
		/// Shared by all instances, loaded once on the first construction and reused by later
		/// dialogs.
		/// </summary>
		static Image[] s_images = null;
		/// <summary>
		/// Stays null if the icon file cannot be found.
		/// </summary>
		static Icon s_icon = null;
		private const string s_iconfile = "FoldersIcon.ico";
		/// <summary>
		/// Width of the browse button; its Paint handler centres the ellipsis around x = 15, half
		/// this width.
		/// </summary>
		private const int s_ELIPSIS_BUTTON_WIDTH = 30;
		
		public EditPathsDlg()
		{
			// set-up the form
			Size = new Size( 466, 240 );
			FormBorderStyle = FormBorderStyle.Sizable;
			MinimumSize = new Size( 350, 120 );
			Text = NWString.GetResString( "RoamerGUI_MultiFolderTitle" );
			ShowInTaskbar = false;
			MinimizeBox = false;
			MaximizeBox = false;
			Controls.Add( m_list );

			// set-up the listview
			m_list.Location = new Point( 10, 10 );
			m_list.Size = new Size( 440, 170 );
			m_list.View = View.Details;
			m_list.MultiSelect = false;
			m_list.FullRowSelect = true;
			m_list.LabelEdit = true;
			m_list.HideSelection = false;
			m_list.HeaderStyle = ColumnHeaderStyle.None;
			m_list.Anchor = AnchorStyles.Bottom | AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			m_list.SizeChanged += new EventHandler(this.m_list_SizeChanged);
			m_list.ItemActivate += new EventHandler(
				delegate(object sender, EventArgs args)
				{
					// Activating a row opens the folder browser for the selected row.
					BrowseButton(this, new EventArgs());
				});
			m_list.Columns.Add( "(paths)" );
			// Initial width only; m_list_SizeChanged later sets it to the list's full width so the
			// single column fills each row.
			m_list.Columns[ 0 ].Width = 430;
			m_list.SelectedIndexChanged += new EventHandler(
				delegate(object sender, EventArgs args)
				{
					list_SelectedValueChanged();
				});

			// read-in images
			if ( s_images == null )
			{
				s_images = ImageUtils.LoadImages( s_imagesfiles );
				ImageUtils.MakeTransparent( ref s_images, Color.Blue );
			}

			// read-in icon
			if ( s_icon == null )
			{
				string icon_file = "";
				if ( LcUResource.FindDataFile( DisplaySettings.ImageSubDir,
					s_iconfile, out icon_file, 60 ) )
				{
					s_icon = new Icon(icon_file);
				}
			}
			Icon = s_icon;

			// Buttons are laid out left to right, with pos as the x coordinate advanced by each
			// button's width. Text buttons are 87 wide, so OK starts at 18 and Cancel at 105, and
			// the image buttons then start at 192 + 130 = 322.
			int pos = 18;
			AddTextButton( m_ok, ref pos, "GenericGUI_OK", new EventHandler(OkButton) );
			// Cancel has no click handler of its own; it is registered as the form's CancelButton
			// below.
			AddTextButton( m_cancel, ref pos, "GenericGUI_Cancel", null );

			pos += 130;
			// Each image button is square, and pos advances by its size.
			AddImageButton( m_check, ref pos, s_images[0], new EventHandler(CheckButton) );
			AddImageButton( m_add, ref pos, s_images[1], new EventHandler(AddButton) );
			AddImageButton( m_remove, ref pos, s_images[2], new EventHandler(RemoveButton) );
			AddImageButton( m_swap_up, ref pos, s_images[3],  new EventHandler(
				delegate( object sender, EventArgs args )
				{
					// Moving swaps the selected row's text with a neighbour's: -1 moves it up and
					// +1 moves it down.
					SwapElements( -1 );
				} ) );
			AddImageButton( m_swap_down, ref pos, s_images[4], new EventHandler(
				delegate( object sender, EventArgs args )
				{
					SwapElements( 1 );
				} ) );

			// Enter presses OK and Escape presses Cancel.
			AcceptButton = m_ok;
			CancelButton = m_cancel;

			// Delete removes the selected path, and F2 starts editing it in place.
			m_list.KeyDown += new KeyEventHandler( this.EditPathsDlg_KeyDown );

			// clicking on a text box begins the edit
			m_list.BeforeLabelEdit += new LabelEditEventHandler( this.m_list_BeforeLabelEdit );
			m_list.AfterLabelEdit += new LabelEditEventHandler( this.m_list_AfterLabelEdit );

			// manage ellipsis button and focus
			m_list.GotFocus += new EventHandler(
				delegate( object sender, EventArgs args )
				{
					list_SelectedValueChanged();
				} );
			// Hides the browse button when the list loses focus; GotFocus and the timer show it
			// again over the selected row.
			m_list.LostFocus += new EventHandler(this.m_list_LostFocus);

			// tool tips
			m_tip.SetToolTip( m_check, NWString.GetResString( "RoamerGUI_CheckFolders" ) );
			m_tip.SetToolTip( m_add,		 NWString.GetResString( "RoamerGUI_AddPath" ) );
			m_tip.SetToolTip( m_remove,     NWString.GetResString( "RoamerGUI_RemoveSelection" ) );
			m_tip.SetToolTip( m_swap_up,    NWString.GetResString( "RoamerGUI_MoveFolderUp" ) );
			m_tip.SetToolTip( m_swap_down,  NWString.GetResString( "RoamerGUI_MoveFolderDown" ) );
			
			// timer since this form seems to not be notified of the lost focus
			// to browse a folder
			m_timer = new Timer();
			// Every 5 ms the tick re-runs list_SelectedValueChanged, which repositions and
			// re-shows the browse button and refreshes the button states.
			m_timer.Interval = 5;
			m_timer.Tick += new EventHandler(
				delegate( object sender, EventArgs args )
				{
					list_SelectedValueChanged();
				} );
			m_timer.Start();
		}

		public String Paths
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

		/// <summary>
		/// Rows are filled when the control is created, so Paths has to be set before the dialog is
		/// shown. Empty segments are skipped: for example, "C:\a;;C:\b;" yields two rows.
		/// </summary>
		protected override void OnCreateControl()
		{
			base.OnCreateControl();

			// add all initial folder entries
			string[] folders = m_paths.Split( new char[] { ';' } );
			foreach ( string path in folders )
			{
				if ( !String.IsNullOrEmpty( path ) )
				{
					AddItem( path );
				}
			}
		}

		/// <summary>
		/// Disposes the polling timer so its ticks no longer reach the closed form's list.
		/// </summary>
		protected override void OnClosed( EventArgs e )
		{
			m_timer.Dispose();
			m_timer = null;
			base.OnClosed( e );
		}

		/// <summary>
		/// Returns the index of the first selected row, or -1 when nothing is selected. As a side
		/// effect, it may first append a blank row.
		/// </summary>
		private int GetListSelection()
		{
			// always make sure that the last list item is blank for the 'add' button
			EnsureBlankSpaceAvailable();
			ListView.SelectedIndexCollection selected = m_list.SelectedIndices;
			if ( selected != null && selected.Count > 0 )
			{
				return selected[ 0 ];
			}

			return -1;
		}

		private void EditPathsDlg_KeyDown( object sender, KeyEventArgs e )
		{
			switch ( e.KeyCode )
			{
				case Keys.Delete:
					RemoveButton( sender, e );
					break;

				case Keys.F2:
					BeginEdit( GetListSelection() );
					break;
			}
		}

		/// <summary>
		/// Refreshes everything that depends on the selection; it runs on selection change, focus
		/// gain, resize and every timer tick.
		/// </summary>
		private void list_SelectedValueChanged()
		{
			EnsureBlankSpaceAvailable();
			ListView.ListViewItemCollection		items = m_list.Items;
		
			// button to show folder selection dialog
			Button	button	 = ElipsisButton;
			
			m_list.SendToBack();
			
			int sel_index = GetListSelection();
			// is there a selection?
			bool has_selection = (sel_index != -1);
			// is the selection non-blank?
			bool valid_selection = has_selection && items[ sel_index ].Text != "";
			m_remove.Enabled = valid_selection;
			if ( has_selection )
			{
				// shift the button left when there are more paths than can be shown
				// and a vertical scroll bar appears
				int	k = 0;
				// If the rows' total height exceeds the list's height, a scroll bar is assumed and
				// the button moves 16 pixels left. For example, 11 rows of 17 pixels make 187,
				// which exceeds the initial height of 170.
				if (m_list.Height < items[0].Bounds.Height * items.Count)
				{
					k = -16;
				}

				// set the location of the ellipses button
				int y = m_list.SelectedItems[0].Position.Y;
				// Right-aligns the button 5 pixels in from the list's edge, at the y position of
				// the selected row.
				button.Location = new Point( m_list.Width - button.Width + k - 5, y );
			}
			// should we display the button?
			button.Visible = has_selection;

			// move buttons
			int total_items = items.Count;
			// The count includes the trailing blank row, so moving needs at least two real paths.
			// Down is disabled at index total-2, the last real path, because the blank row below
			// it cannot be swapped.
			bool normal_size = valid_selection && total_items > 2;
			m_swap_up.Enabled = ( normal_size && sel_index != 0 );
			m_swap_down.Enabled = ( normal_size && sel_index < total_items - 2 );

			// limit the enabled state of the check button
			m_check.Enabled = items.Count > 1;
		}

		private void m_list_LostFocus(object sender, EventArgs e)
		{
			if (m_browse_elipsis != null)
				m_browse_elipsis.Visible = false;
		}

		private void m_list_SizeChanged(object sender, EventArgs e)
		{
			m_list.Columns[ 0 ].Width = m_list.Width;
			list_SelectedValueChanged();
		}

		/// <summary>
		/// Joins the non-blank rows with ';' and trims the final separator. For example, rows "A",
		/// "B", "" give "A;B", and blank rows alone give an empty string.
		/// </summary>
		private void OkButton( object sender, EventArgs args )
		{
			m_paths = "";
			foreach ( ListViewItem item in m_list.Items )
			{
				string path = item.Text;
				if ( path.Length != 0 )
				{
					m_paths += path + ';';
				}
			}

			int len = m_paths.Length;
			if ( len != 0 && m_paths[ len-1 ] == ';' )
			{
				m_paths = m_paths.Substring( 0, len-1 );
			}

			DialogResult = DialogResult.OK;
		}

		private void RemoveButton( object sender, EventArgs args )
		{
			int item = GetListSelection();
			if ( item != -1 )
			{
				ListView.ListViewItemCollection items = m_list.Items;
				items.RemoveAt( item );

				int total_items = items.Count;

				// After the removal, the row now at the same index is selected unless it is the
				// trailing blank; otherwise the previous row is selected. Removing B from
				// [A,B,C,""] selects C, and removing C selects B.
				if ( item < total_items - 1 )
				{
					items[ item ].Selected = true;
				}
				else if ( total_items != 0 && item > 0 )
				{
					items[ item-1 ].Selected = true;
				}
			}
		}

		/// <summary>
		/// Reuses the first blank row, normally the trailing one, then selects it and starts
		/// in-place editing so the user can type the new path.
		/// </summary>
		private void AddButton( object sender, EventArgs args )
		{
			// find an existing empty entry
			int index = -1;
			for ( int i=0; i!=m_list.Items.Count; i++ )
			{
				if ( m_list.Items[ i ].Text == "" )
				{
					index = i;
					break;
				}
			}

			// shoudln't happen but create one if one cant be found
			if ( index == -1 )
			{
				index = AddItem( "" ).Index;
			}

			m_list.Items[ index ].Selected = true;
			m_list.Focus();
			BeginEdit( index );
		}

		// erase nonexistent paths and tell the user
		private void CheckButton( object sender, EventArgs args )
		{
			// Walks the rows by index and advances only when a row is kept, because RemoveAt
			// shifts later rows down. Blank rows are removed silently. For each missing folder,
			// Yes removes it, No keeps it, and Cancel stops at once, skipping both the summary
			// message and the restoring of the blank row.
			int i = 0;

			ListView.ListViewItemCollection items = m_list.Items;
			// indicate all folders are valid
			bool are_all_valid = true;
			while ( i != items.Count )
			{
				bool erase = false;
				string item = items[ i ].Text;
				if ( string.IsNullOrEmpty( item ) )
				{
					erase = true;
				}
				else
				{
					if ( !Directory.Exists( item ) )
					{
						// show message
						string str = string.Format(
							NWString.GetResString( "RoamerGUI_RemoveInvalidPath{0}" ),
							item );
						NWMessageBox.Result result = NWMessageBox.Show( str,
							NWString.GetResString( "RoamerGUI_MultiFolderTitle" ),
							NWMessageBox.Buttons.YesNoCancel );
						switch ( result )
						{
							case NWMessageBox.Result.Yes:
								erase = true;
								break;

							case NWMessageBox.Result.Cancel:
								return;

							case NWMessageBox.Result.No:
								erase = false;
								break;
						}

						// Any missing folder, whether kept or removed, suppresses the
						// all-folders-OK message.
						are_all_valid = false;
					}
				}

				if ( erase )
				{
					items.RemoveAt( i );
				}
				else
				{
					++i;
				}
			}

			// if all folders are valid then notify the user
			if ( are_all_valid )
			{
				NWMessageBox.Show(
					NWString.GetResString( "RoamerGUI_AllFoldersOk" ) );
			}

			// Removing blank rows can drop the trailing blank, so it is restored here.
			EnsureBlankSpaceAvailable();
		}

		private void SwapElements( int delta )
		{
			int index = GetListSelection();
			// The overload below rejects out-of-range indices, so moving from -1, above the top
			// row or past the end does nothing.
			SwapElements( index, index + delta );
		}

		// swap list elements, with bounds checking
		private void SwapElements( int ind1, int ind2 )
		{
			ListView.ListViewItemCollection items = m_list.Items;
			int total_items = items.Count;
			if ( ind1 < 0 || ind2 < 0 || ind1 >= total_items || ind2 >= total_items )
			{
				return;
			}

			ListViewItem it1 = m_list.Items[ ind1 ];
			ListViewItem it2 = m_list.Items[ ind2 ];

			string str2 = it2.Text;
			string str1 = it1.Text;
			// Refuses to swap with a blank row, which keeps the trailing blank at the end of the
			// list.
			if ( String.IsNullOrEmpty( str2 ) || String.IsNullOrEmpty( str1 ) )
			{
				return;
			}

			// swap
			it2.Text = str1;
			it1.Text = str2;

			// The selection follows the moved text, so repeated clicks keep moving the same path.
			it1.Selected = false;
			it2.Selected = true;
		}

		private void BeginEdit( int index )
		{
			if ( index >= 0 && index < m_list.Items.Count )
			{
				m_list.Items[ index ].BeginEdit();
			}
		}

		/// <summary>
		/// Opens the folder browser at the selected row's path and writes the chosen folder back; a
		/// null or empty result leaves the row unchanged.
		/// </summary>
		private void BrowseButton( object sender, EventArgs args )
		{
			int i = GetListSelection();

			if ( i == -1 )
				return;

			string folder = m_list.Items[ i ].Text;
			string path = FolderControl.FolderBrowse( folder );
			if ( !string.IsNullOrEmpty( path ) )
			{
				m_list.Items[ GetListSelection() ].Text = path;
			}
		}

		private Button AddTextButton( Button button, ref int pos, string str, EventHandler click )
		{
			AddButton( button, ref pos, 87, click );
			button.Text = NWString.GetResString( str );
			button.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			return button;
		}

		private Button AddImageButton( Button button, ref int pos, Image image, EventHandler click )
		{
			// The button's current height serves as both its width and the step for pos, which
			// makes the button square.
			int button_size = button.Height;
			AddButton( button, ref pos, button_size, click );
			button.Width = button_size;
			button.Image = image;
			button.ImageAlign = ContentAlignment.MiddleCenter;
			button.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			return button;
		}

		// pos updated by xSize
		private Button AddButton( Button button, ref int pos, int xSize, EventHandler click )
		{
			// All buttons share one row at y = 185, just below the list (10 + 170), and their
			// bottom anchors keep them along the lower edge when the form is resized.
			button.Location = new Point( pos, 185 );
			Controls.Add( button );
			pos = pos + xSize;
			if ( click != null )
			{
				button.Click += click;
			}
			return button;
		}

		private ListViewItem AddItem( string str )
		{
			ListViewItem item = new ListViewItem( str );
			item.Text = str;
			m_list.Items.Add( item );
			return item;
		}

		private void m_list_BeforeLabelEdit( object sender, LabelEditEventArgs e )
		{
		}

		private void m_list_AfterLabelEdit( object sender, LabelEditEventArgs e )
		{
		}

		/// <summary>
		/// Created lazily on first use, with the height of row 0 and the list as its parent, so its
		/// location is in list coordinates. Row 0 exists because callers run
		/// EnsureBlankSpaceAvailable first.
		/// </summary>
		private Button  ElipsisButton
		{
			get
			{
				if ( m_browse_elipsis == null )
				{
					int	height = m_list.Items[0].Bounds.Height;
					m_browse_elipsis = new Button();
					
					Rectangle	list_rect = m_list.Bounds;
					m_browse_elipsis.Parent = m_list;

					// align to the right hand side
					int	left = list_rect.Right - s_ELIPSIS_BUTTON_WIDTH;
					m_browse_elipsis.Location = new Point( list_rect.Top, left );
					m_browse_elipsis.Size = new Size( s_ELIPSIS_BUTTON_WIDTH, height );
					m_browse_elipsis.Text = "...";
					m_browse_elipsis.BackColor = Color.FromKnownColor( KnownColor.Control );
					m_browse_elipsis.Enabled = true;
				
					// draw the ellipsis over the button ourselves
					m_browse_elipsis.Paint += new PaintEventHandler( this.m_browse_elipsis_Paint );
					m_tip.SetToolTip( m_browse_elipsis, NWString.GetResString( "RoamerGUI_BrowseForFolder" ) );
				
					m_browse_elipsis.CreateControl();
					// Browsing starts on mouse down rather than on a full click.
					m_browse_elipsis.MouseDown += new MouseEventHandler( this.m_browse_elipsis_MouseClick );

					// send the list box to the back of the z-order, so that we're sure
					// the ellipsis button will be visible
					m_list.SendToBack();
				}

				return m_browse_elipsis;
			}
		}

		private void m_browse_elipsis_Paint( object sender, PaintEventArgs e )
		{
			// paint an ellipsis on a normal button
			Font font = this.Font;
			Size size = TextRenderer.MeasureText( "...", font );
			// Centres the text horizontally around x = 15, half the button's width, and places it
			// near the bottom of the button.
			int width = 15 - size.Width  / 2;
			int height = m_browse_elipsis.Height - size.Height - 1;
			Brush brush = new SolidBrush( Color.FromKnownColor( KnownColor.ControlText ) );
			e.Graphics.DrawString( "...", font, brush, width, height );
		}

		private void m_browse_elipsis_MouseClick( object sender, MouseEventArgs e )
		{
			BrowseButton( sender, e );
		}

		/// <summary>
		/// Appends a blank row when the list is empty or its last row has text, so that afterwards
		/// the last row is always blank; the add, move and remove logic all rely on this.
		/// </summary>
		private void EnsureBlankSpaceAvailable()
		{
			ListView.ListViewItemCollection items = m_list.Items;
			int i = items.Count;
			if ( i == 0 || items[ i-1 ].Text != "" )
			{
				AddItem( "" );
			}
		}

		private Timer		m_timer;
		private Button		m_browse_elipsis;
		/// <summary>
		/// The semicolon-separated folder list, read in OnCreateControl and rebuilt only when OK is
		/// pressed.
		/// </summary>
		private string		m_paths;
		private ListView	m_list = new ListView();
		private Button		m_ok = new Button();
		private Button		m_cancel = new Button();
		private Button		m_check = new Button();
		private Button		m_add = new Button();
		private Button		m_remove = new Button();
		private Button		m_swap_up = new Button();
		private Button		m_swap_down = new Button();
		private ToolTip		m_tip = new ToolTip();
	}
}
