/*
 * Code-behind for a modal dialog where the user picks a shared folder and names a view to save;
 * each folder selection and name edit is pushed into the SaveViewDlgVM passed in, which is also
 * the data context. Save trims the name and closes with DialogResult true, and Cancel closes with
 * false.
 */
using System;
using System.Net.Http.Headers;
using System.Net.Http;
using System.Net.NetworkInformation;

using System.Windows;
using System.Windows.Markup;
using System.Windows.Controls;

using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Common.VM.Controls;


namespace Autodesk.Pelvotor.Bim360.Views
{
	public partial class SaveViewDlg : Window
	{
		#region Constructor Methods

		public SaveViewDlg(SaveViewDlgVM context)
		{
			InitializeComponent();
			this.DataContext = context;
			SaveViewDlgContext = context;
		}

		private SaveViewDlgVM SaveViewDlgContext { get; set; }

		#endregion


		#region UI Events

		private void SharedViews_FolderTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			SaveViewDlgContext.SelectedFolder = SharedViews_FolderTree.SelectedItem as ViewFolderVM;
		}

		private void ViewNameTextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			SaveViewDlgContext.ViewName = ViewNameTextBox.Text;

			// Only on the first text change, focus the box and select its text, then clear the
			// flag so later edits leave the caret where the user put it.
			if (m_viewname_initialising)
			{
				FocusOnViewName();
				m_viewname_initialising = false;
			}
		}
		private bool m_viewname_initialising = true;
		private void FocusOnViewName()
		{
			ViewNameTextBox.Focus();
			ViewNameTextBox.SelectAll();
		}

		/// <summary>
		/// Deselects the selected SharedFolder with the SharedFolder-tree.
		/// </summary>
		private void SelectNoneButton_Clicked(object sender, RoutedEventArgs e)
		{
			ViewTreeItemVM selected_tree_item = SharedViews_FolderTree.SelectedItem as ViewTreeItemVM;

			// Only a selected folder item is deselected; other item types are left as they are.
			if (selected_tree_item != null && selected_tree_item is ViewFolderVM)
				selected_tree_item.IsSelected = false;
		}

		private void FolderAssistanceButton_Clicked(object sender, RoutedEventArgs e)
		{
			// Clear the ignore flag first so this explicit request is not suppressed when the
			// dialog's help topic is opened.
			NWHelp.IgnoreHelpRequest = false;

			NWHelp.ShowHelp(NWHelp.DefaultHelpFile, "dlg_Bim360Views_SaveViewDlg");
		}

		private void SaveButton_Clicked(object sender, RoutedEventArgs e)
		{
			if (!ValidateViewPath())
			{
				FocusOnViewName();
				return;
			}

			this.DialogResult = true;
			this.Close();
		}

		private void CancelButton_Clicked(object sender, RoutedEventArgs e)
		{
			this.DialogResult = false;
			this.Close();
		}
		#endregion


		#region Support Methods

		/// <summary>
		/// Trims the entered name to save the view as.
		/// </summary>
		private bool ValidateViewPath()
		{
			// Trimming writes back into the view model, so the saved name loses any surrounding
			// spaces.
			SaveViewDlgContext.ViewName = SaveViewDlgContext.ViewName.Trim();

			// save with new name
			//
			// we allow user to save name with duplicate view name

			return true;
		}

		#endregion
	}
}
