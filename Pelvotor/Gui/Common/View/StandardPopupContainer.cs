/*
 * Loads shared resource dictionaries by pack URI on first use and then keeps them. It also
 * provides a user control that merges the popup container dictionary into its own resources and
 * takes its content template from it. The constructor adds the dictionary before OnInitialized
 * runs, so the template key lookup there can find the resource among the merged dictionaries.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Pelvotor.Gui.Common.View
{
	/// <summary>
	/// Each property loads its dictionary on the first get and then returns the cached instance.
	/// All callers therefore share one dictionary object per URI.
	/// </summary>
	internal static class SharedDictionaryManager
	{
		internal static ResourceDictionary StandardPopupContainer
		{
			get
			{
				if (m_spc_dictionary == null)
					m_spc_dictionary = ResourceDictionaryHelper.LoadDictionary("/Pelvotor;component/wpf/resource%20dictionaries/standardpopupcontainerdictionary.xaml");
				return m_spc_dictionary;
			}
		}
		internal static ResourceDictionary ColumnChooser
		{
			get
			{
				if (m_column_chooser_dictionary == null)
					m_column_chooser_dictionary = ResourceDictionaryHelper.LoadDictionary("/Pelvotor;component/columnchooser/columnchooserdictionary.xaml");
				return m_column_chooser_dictionary;
			}
		}
		
		internal static ResourceDictionary LoginDialog
		{
			get
			{
				if (m_login_dialog_dictionary == null)
					m_login_dialog_dictionary = ResourceDictionaryHelper.LoadDictionary("/Pelvotor;component/logindialog/logindialogdictionary.xaml");
				return m_login_dialog_dictionary;
			}
		}

		internal static ResourceDictionary SavedItemTree
		{
			get
			{
				if (m_saved_item_tree_dictionary == null)
					m_saved_item_tree_dictionary = ResourceDictionaryHelper.LoadDictionary("/Pelvotor;component/wpf/resource%20dictionaries/saveditemtreedictionary.xaml");
				return m_saved_item_tree_dictionary;
			}
		}

		/// <summary>
		/// These are the backing caches for the properties above; null means the dictionary has not
		/// been loaded yet.
		/// </summary>
		private static ResourceDictionary m_spc_dictionary;
		private static ResourceDictionary m_column_chooser_dictionary;
		private static ResourceDictionary m_login_dialog_dictionary;
		private static ResourceDictionary m_saved_item_tree_dictionary;
	}
	public class StandardPopupContainer : UserControl
	{
		public StandardPopupContainer()
		{
			// The dictionary is merged here, ahead of initialization, so that the ContentTemplate
			// lookup in OnInitialized sees it.
			this.Resources.MergedDictionaries.Add(SharedDictionaryManager.StandardPopupContainer);
		}

		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);

			// The resource indexer also searches merged dictionaries. A missing key yields null,
			// which leaves no template set. A resource that is not a DataTemplate makes the cast
			// throw.
			ContentTemplate = (DataTemplate)base.Resources["StandardPopupContainerTemplate"];
			Help.SetShowHelpOnHighlight(this, true);
		}
	}
}
