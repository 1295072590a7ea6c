using System.Windows;
using System.Windows.Controls;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Roamer.Interop;
using PluginRecord = Autodesk.Pelvotor.Api.Plugins.PluginRecord;
using Application = Autodesk.Pelvotor.Api.Application;

namespace Autodesk.Pelvotor.Roamer.UI
{
	/// <summary>
	/// Interaction logic for FindComments.xaml
	/// </summary>
	public partial class FindCommentsPane
	{
		private FindCommentsPaneVM m_vm;
		private ListSortingUtility m_listSortingUtility;

		/// <summary>
		/// Initializes a new instance of the <see cref="FindCommentsPane"/> class.
		/// </summary>
		public FindCommentsPane()
		{
			InitializeComponent();

			// Create a comment pane VM with no search results
			m_vm = new FindCommentsPaneVM();

			// Set the DataContext of the VM (results list will be empty at this point)
			DataContext = m_vm;

			// listen to indicate when the search results should be cleared
			Application.MainDocument.Models.CollectionChanged += Models_CollectionChanged;

			// fetch the column headers
			m_listSortingUtility = new ListSortingUtility(Resources);

			// create the default sorter that's used when column headers are clicked
			m_listSortingUtility.SetListView(u_comments_list);
		}

		#region Private Methods

		private void Models_CollectionChanged(object sender, System.EventArgs e)
		{
			ClearSearchResults();
		}

		private void ClearSearchResults()
		{
			// clear the search results held by the VM
			m_vm.ClearSearchResults();
		}

		#endregion

		#region Pelvotor API

		private CommentSearchParams GetSearchParams()
		{
			// Construct the search parameters
			// NB this isn't a quick find - therefore set is_quick_find = false
			CommentSearchParams search_params = new CommentSearchParams { is_quick_find = false, };

			// Ask the tabs for their search param selections
			(CommentsTab.DataContext as FindCommentsTabVM).SetSearchParamSelections(ref search_params);
			(DateModifiedTab.DataContext as FindCommentsDateModifiedTabVM).SetSearchParamSelections(ref search_params);
			(SourceTab.DataContext as FindCommentsSourceTabVM).SetSearchParamSelections(ref search_params);

			return search_params;
		}

		public void QuickFind(string searchText)
		{
			// Construct the search parameters
			// NB This is a quick find - therefore set is_quick_find = true
			CommentSearchParams search_params = new CommentSearchParams {
				body = searchText,
				author = searchText,
				id = searchText,
				plugin_names = (SourceTab.DataContext as FindCommentsSourceTabVM).GetAllPluginNames(),
				is_quick_find = true, };

			m_vm.FindComments(search_params);
		}

		#endregion

		#region UI Handlers

		// Handler for Find button
		private void Find_Click(object sender, RoutedEventArgs e)
		{
			// Get the search params based on the data in the ViewModel
			var search_params = GetSearchParams();

			// Call the API to find the comments
			m_vm.FindComments(search_params);
		}

		// Handler for comment item select
		private void CommentsList_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Was it the results list?
			if (!(sender is ListView list_view)) return;

			// Did we select a CommentSearchResultVM?
			if (!(list_view.SelectedItem is CommentSearchResultVM result)) return;

			// Make it current (this will also create a selection)
			result.CommentSearchResult.MakeCurrent();
		}

		// Handler for column header click to change sort order
		protected void SortByColumn(object sender, RoutedEventArgs e)
		{
			m_listSortingUtility.SortByColumn(sender, e);
		}

		private void FindCommentsSourceTab_OnClick(object sender, RoutedEventArgs e)
		{
			(SourceTab.DataContext as FindCommentsSourceTabVM).BindCommentPlugins();
		}

		#endregion
	}
}
