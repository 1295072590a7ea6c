/*
 * A WPF control that shows the current model item's properties as one tab per category, bound to a
 * PropertiesVM, plus a Settings singleton that keeps the property browser's options. Init binds
 * the view model, listens to the view model, the shared settings and the owner window's quick
 * find, then fills the tabs. Choosing a tab sets which category can be edited and remembers the
 * tab's name, so that the same tab comes back after the category list is rebuilt. The user-data
 * tab handlers read the override categories for the current model item from the main document
 * state, write back an edited list, and then ask the view model to reload. Settings saves each
 * change to its store at once and raises PropertyChanged, FavouritesChanged or Reset so that the
 * views can refresh.
 */
using Autodesk.Windows;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Diagnostics;
using System.Windows.Documents;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Gui.InteropHelper;

namespace Autodesk.Pelvotor.Gui.Roamer.PropsPanel
{
    using Autodesk.Pelvotor.Api.Interop;
    using LcOaUnitProps = PelvoTor.clr.LcOaUnitProps;
    using Hyperlink = System.Windows.Documents.Hyperlink;
    using Autodesk.Pelvotor.Roamer.UI.PropsPanel;

	public partial class PropertiesUI : UserControl
	{
		#region Public Interface

		public PropertiesUI()
		{
			m_props = new PropertiesVM();

			Init();
		}

		/// <summary>
		/// Unlike the parameterless constructor, this one has an owner window, so quick-find
		/// results from that window can switch tabs.
		/// </summary>
		public PropertiesUI( PropertiesVM props, MainWindow owner )
		{
			m_props = props;
			m_owner = owner;

			Init();
		}

		#endregion

		#region Implementation

		/// <summary>
		/// The subscriptions are made before InitializeComponent, but UpdateTabData touches u_tabs,
		/// so it has to run after the generated controls exist.
		/// </summary>
		void Init()
		{
			m_ignore_tab_select = false;

			DataContext = m_props;
			m_props.PropertyChanged += PropsVM_PropertyChanged;

			Settings.TheSettings.PropertyChanged += TheSettings_PropertyChanged;
			if ( m_owner != null )
				m_owner.QuickItemFound += OnQuickFind;

			InitializeComponent();

			UpdateTabData();
		}

		void PropsVM_PropertyChanged( object sender, System.ComponentModel.PropertyChangedEventArgs e )
		{
			if ( e.PropertyName == "AllProperties" )
				UpdateTabData();
		}

		/// <summary>
		/// Switching to a single list clears the editable category; switching back to tabs works it
		/// out again from the tab that is selected now.
		/// </summary>
		void TheSettings_PropertyChanged( object sender, System.ComponentModel.PropertyChangedEventArgs e )
		{
			if ( e.PropertyName == "SingleList" )
			{
				if ( Settings.TheSettings.SingleList )
					m_props.EditableCategory = null;
				else
					OnSelectedTab();
			}
		}

		/// <summary>
		/// The first category whose CombinedName equals the found constant is selected, which fires
		/// SelectedTab and so updates the editable category as well.
		/// </summary>
		void OnQuickFind( object sender, NamedConstant val )
		{
			var category = m_props.Categories.Where( c => c.CombinedName == val ).FirstOrDefault();
			if ( category != null )
				u_tabs.SelectedItem = category;
		}

		/// <summary>
		/// Tries to reselect the tab whose Name was last chosen. If it is gone, the first tab is
		/// selected with the ignore flag set, so OnSelectedTab does not run and m_current_tab keeps
		/// the old name; a later rebuild that brings that name back will return to it. With no
		/// categories, nothing is selected.
		/// </summary>
		void UpdateTabData()
		{
			u_tabs.ItemsSource = m_props.Categories;
			u_tabs.SelectedItem = m_props.Categories.FirstOrDefault( c => c.Name == m_current_tab );
			if ( u_tabs.SelectedItem == null && m_props.Categories.Any() )
			{
				m_ignore_tab_select = true; // yes, this does fire if it was null already, so set ignore
				u_tabs.SelectedIndex = 0; // if the select wasn't found, let's default back to the start
				m_ignore_tab_select = false;
			}
		}

		/// <summary>
		/// Marking the routed event handled stops it from reaching enclosing selectors. Changes
		/// that only remove items, with nothing added, are ignored.
		/// </summary>
		void SelectedTab( object sender, SelectionChangedEventArgs e )
		{
			e.Handled = true;

			if ( !m_ignore_tab_select )
			{
				if ( e.AddedItems.Count > 0 )
					OnSelectedTab();
			}
		}

		/// <summary>
		/// A read-only tab clears EditableCategory but still has its name recorded, so the
		/// selection survives a rebuild even when editing is off.
		/// </summary>
		void OnSelectedTab()
		{
			var cat = u_tabs.SelectedItem as CategoryVM;
			if ( cat == null )
			{
				m_props.EditableCategory = null;
				m_current_tab = null;
			}
			else
			{
				if ( cat.IsEditable )
					m_props.EditableCategory = cat;
				else
					m_props.EditableCategory = null;

				m_current_tab = cat.Name;
			}
		}

		/// <summary>
		/// A breadcrumb's model item becomes the active document's selection, passed as a list
		/// holding only that item.
		/// </summary>
		void Link_Clicked( object sender, RoutedEventArgs e )
		{
			var hyper = sender as Hyperlink;
			if ( hyper == null )
				return;

			var data = hyper.DataContext as Breadcrumb;
			if ( data != null )
			{
				List<ModelItem> items = new List<ModelItem>();
				items.Add( data.Item );
				Autodesk.Pelvotor.Api.Application.ActiveDocument.CurrentSelection.CopyFrom( items );
			}

			e.Handled = true;
		}

		/// <summary>
		/// After the new category is appended for the current model item, UpdateCurrentItem reloads
		/// the item so that the new tab shows up.
		/// </summary>
		void AddUserDataTab( object sender, RoutedEventArgs e )
		{
			var new_cat = new LcOaPropOverrideCategory();
			new_cat.SetUserName( Autodesk.Pelvotor.Roamer.UI.UIStrings.PropsPanelUserDataTab );

			LcOpPropertyOverrideElement.AppendCategory( Autodesk.Pelvotor.Api.Application.MainDocument.State, m_props.CurrentModelItem, new_cat );
			m_props.UpdateCurrentItem( m_props.CurrentItem );
		}

		/// <summary>
		/// EditableCategory must be non-null here. Every stored category whose name matches its
		/// CombinedName is left out, the others keep their order, and the shorter list replaces the
		/// stored one.
		/// </summary>
		void DeleteTab( object sender, RoutedEventArgs e )
		{
			var cats = LcOpPropertyOverrideElement.GetCategories( Autodesk.Pelvotor.Api.Application.MainDocument.State, m_props.CurrentModelItem );
			var new_cats = new LcOaPropOverrideCatVec();

			foreach ( var c in cats )
			{
				if ( !NativeHandle.ReferenceEquals( c.GetName(), m_props.EditableCategory.CombinedName ) )
					new_cats.Add( c );
			}

			LcOpPropertyOverrideElement.SetCategories( Autodesk.Pelvotor.Api.Application.MainDocument.State, m_props.CurrentModelItem, new_cats );
			m_props.UpdateCurrentItem( m_props.CurrentItem );
		}

		/// <summary>
		/// ShowDialog returns a nullable bool, so only an explicit true goes ahead; a cancelled or
		/// closed dialog leaves the categories unchanged.
		/// </summary>
		void RenameTab( object sender, RoutedEventArgs e )
		{
			var inputBox = new EditTextDialog();
			inputBox.Text = m_props.EditableCategory.Name;
			inputBox.Title = Autodesk.Pelvotor.Roamer.UI.UIStrings.PropsPanelRenameUserDataTab;

			var nameOk = inputBox.ShowDialog();

			if ( nameOk == true )
			{
				var userName = inputBox.Text;

				var cats = LcOpPropertyOverrideElement.GetCategories( Autodesk.Pelvotor.Api.Application.MainDocument.State, m_props.CurrentModelItem );
				var new_cats = new LcOaPropOverrideCatVec();
				for ( int i = 0; i < cats.Count; i++ )
				{
					var cat = cats[i];

					// The matching category is rebuilt with its properties carried over and the
					// new user name, in the same position, so the tab order does not change.
					if ( NativeHandle.ReferenceEquals( cat.GetName(), m_props.EditableCategory.CombinedName ) )
					{
						var new_cat = new LcOaPropOverrideCategory();
						new_cat.SetProperties( cat.GetProperties() );
						new_cat.SetUserName( userName );
						new_cats.Add( new_cat );
					}
					else
					{
						new_cats.Add( cat );
					}
				}

				LcOpPropertyOverrideElement.SetCategories( Autodesk.Pelvotor.Api.Application.MainDocument.State, m_props.CurrentModelItem, new_cats );
				m_props.UpdateCurrentItem( m_props.CurrentItem );
			}
		}

		/// <summary>
		/// Each Add*Property handler does nothing when there is no editable category and adds a
		/// property named "..." for the user to rename.
		/// </summary>
		void AddStringProperty( object sender, RoutedEventArgs e )
		{
			if ( m_props.EditableCategory == null )
				return;

			m_props.EditableCategory.AddStringProperty( "..." );
		}

		void AddBoolProperty( object sender, RoutedEventArgs e )
		{
			if ( m_props.EditableCategory == null )
				return;

			m_props.EditableCategory.AddBoolProperty( "..." );
		}

		void AddFloatProperty( object sender, RoutedEventArgs e )
		{
			if ( m_props.EditableCategory == null )
				return;

			m_props.EditableCategory.AddFloatProperty( "..." );
		}

		void AddIntProperty( object sender, RoutedEventArgs e )
		{
			if ( m_props.EditableCategory == null )
				return;

			m_props.EditableCategory.AddIntProperty( "..." );
		}


		/// <summary>
		/// Makes the clicked element's category editable even when it is not the selected tab, and
		/// without checking IsEditable.
		/// </summary>
		void SelectEditable( object sender, RoutedEventArgs e )
		{
			var uielement = sender as FrameworkElement;
			if ( uielement == null )
				return;

			var cat = uielement.DataContext as CategoryVM;
			if ( cat == null )
				return;

			m_props.EditableCategory = cat;
		}

		#endregion

		#region Private Fields

		PropertiesVM m_props;
		MainWindow m_owner;
		/// <summary>
		/// Holds the Name of the last chosen tab, not its CombinedName, so UpdateTabData can find
		/// it again in a rebuilt category list.
		/// </summary>
		String m_current_tab;
		/// <summary>
		/// Set only around the fallback selection in UpdateTabData, so that SelectedTab skips
		/// OnSelectedTab while it is set.
		/// </summary>
		bool m_ignore_tab_select;

		#endregion
	}

	class Settings : System.ComponentModel.INotifyPropertyChanged
	{
		#region Singleton

		/// <summary>
		/// One shared instance that every property panel listens to. It is created when the type is
		/// first used, which loads the stored settings.
		/// </summary>
		public static readonly Settings TheSettings = new Settings();

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		public event EventHandler FavouritesChanged;
		/// <summary>
		/// Raised when the property display has to be rebuilt: a change to category sorting, to
		/// internal names or properties, or to unit options.
		/// </summary>
		public event EventHandler Reset;

		#endregion

		#region Public Interface

		public bool SingleList
		{
			// When true, the property browser will show only a single list of the properties
			// When false, the properties browser will show tabs, with each tab being a category
			get { return m_settings.SingleList; }
			set
			{
				if ( m_settings.SingleList != value )
				{
					m_settings.SingleList = value;
					PropertyChanged?.Invoke( this, new System.ComponentModel.PropertyChangedEventArgs( "SingleList" ) );
					OnModified();
				}
			}
		}

		public bool AutoZoom
		{
			// When true, the view in the 3d viewer is automatically changed when properties are looked at
			get { return m_settings.AutoZoom; }
			set
			{
				if ( m_settings.AutoZoom != value )
				{
					m_settings.AutoZoom = value;
					PropertyChanged?.Invoke( this, new System.ComponentModel.PropertyChangedEventArgs( "AutoZoom" ) );
					OnModified();
				}
			}
		}

		public bool SortCategories
		{
			// When true, the categories of properties are sorted (alphabetically)
			get { return m_settings.SortCategories; }
			set
			{
				if ( m_settings.SortCategories != value )
				{
					m_settings.SortCategories = value;

					// Reset is raised before PropertyChanged, so listeners rebuild before they see
					// the new value.
					Reset?.Invoke( this, null );
					PropertyChanged?.Invoke( this, new System.ComponentModel.PropertyChangedEventArgs( "SortCategories" ) );
					OnModified();
				}
			}
		}

		public bool EnableFavourites
		{
			// When true, we add a Favourites category on the left of our properties browsing UI
			get { return m_favourites.Enabled; }
			set
			{
				if ( m_favourites.Enabled != value )
				{
					m_favourites.Enabled = value;
					m_settings.EnableFavourites = value;

					FavouritesChanged?.Invoke( this, null );
					PropertyChanged?.Invoke( this, new System.ComponentModel.PropertyChangedEventArgs( "EnableFavourites" ) );
					OnModified();
				}
			}
		}

		public bool WithQuickProperties
		{
			// When true, the favourites list will include the Quick Props from the scene
			get { return m_favourites.WithQuickProperties; }
			set
			{
				if ( m_favourites.WithQuickProperties != value )
				{
					m_favourites.WithQuickProperties = value;
					m_settings.WithQuickProperties = value;

					FavouritesChanged?.Invoke( this, null );
					PropertyChanged?.Invoke( this, new System.ComponentModel.PropertyChangedEventArgs( "WithQuickProperties" ) );
					OnModified();
				}
			}
		}

		public bool WithFindSpecs
		{
			// When true, the favourites list will include the Search Sets from the Finder Tab
			get { return m_favourites.WithFindSpecs; }
			set
			{
				if ( m_favourites.WithFindSpecs != value )
				{
					m_favourites.WithFindSpecs = value;
					m_settings.WithFindSpecs = value;

					FavouritesChanged?.Invoke( this, null );
					PropertyChanged?.Invoke( this, new System.ComponentModel.PropertyChangedEventArgs( "WithFindSpecs" ) );
					OnModified();
				}
			}
		}

		public bool Breadcrumbs
		{
			// When true, the model parents are shown as breadcrumbs above the UI
			get { return m_settings.Breadcrumbs; }
			set
			{
				if ( m_settings.Breadcrumbs != value )
				{
					m_settings.Breadcrumbs = value;

					PropertyChanged?.Invoke( this, new System.ComponentModel.PropertyChangedEventArgs( "Breadcrumbs" ) );
					OnModified();
				}
			}
		}

		/// <summary>
		/// Not stored with the other settings; DoOptionsChanged refreshes it from the global
		/// developer option.
		/// </summary>
		public bool WithInternalNames
		{
			// When true, the names are shows as internal
			get;
			private set;
		}

		/// <summary>
		/// The stored flags and favourite items are copied into the live favourites. The first
		/// DoOptionsChanged only records the starting option values, since nothing can have
		/// subscribed to Reset yet.
		/// </summary>
		public Settings()
		{
			m_favourites = new Favourites();
			m_settings = SettingsStore.Load();

			m_favourites.Enabled = m_settings.EnableFavourites;
			m_favourites.WithQuickProperties = m_settings.WithQuickProperties;
			m_favourites.WithFindSpecs = m_settings.WithFindSpecs;

			foreach ( var item in m_settings.Favourites.Items )
				m_favourites.AddFavourite( item );

			DoOptionsChanged();

			// This only listens for changes which occur while the UI is running.
			// New values at load time are queries in the call to DoOptionsChanged above.
			MainDocumentInteropExtensions.GlobalOptionsChanged += GlobalOptionsChanged;
		}

		/// <summary>
		/// Adding a favourite turns favourites on first, which raises its own events and saves.
		/// Only when m_favourites accepts the property is it stored and FavouritesChanged raised.
		/// </summary>
		public void AddFavourite( IPropertyVM prop )
		{
			if ( !EnableFavourites )
				EnableFavourites = true;

			if ( m_favourites.AddFavourite( prop ) )
			{
				m_settings.Favourites.Add( prop );

				FavouritesChanged?.Invoke( this, null );
				OnModified();
			}
		}

		public void RemoveFavourite( IPropertyVM prop )
		{
			if ( m_favourites.RemoveFavourite( prop ) )
			{
				m_settings.Favourites.Remove( prop );

				FavouritesChanged?.Invoke( this, null );
				OnModified();
			}
		}

		public CategoryVM BuildFavourites( IEnumerable<CategoryVM> cats )
		{
			return m_favourites.BuildFavourites( cats );
		}

		#endregion

		#region Implementation

		/// <summary>
		/// Options are checked first, and may raise Reset. The favourites then get their own chance
		/// to refresh, and FavouritesChanged is raised only if they report a change.
		/// </summary>
		void GlobalOptionsChanged( object sender, EventArgs e )
		{
			DoOptionsChanged();

			if ( m_favourites.GlobalOptionsChanged() )
				FavouritesChanged?.Invoke( this, null );
		}

		/// <summary>
		/// Compares three values with the ones cached last time, and any difference leads to one
		/// Reset. For example, if only the unit change id moves from 3 to 4, the id is recorded and
		/// Reset is raised once.
		/// </summary>
		void DoOptionsChanged()
		{
			bool changed = false;

			bool internal_names = LcUOption.GetBoolean( "interface.developer.show_property_internal_names" );
			if ( WithInternalNames != internal_names )
			{
				WithInternalNames = internal_names;
				changed = true;
			}

			bool with_internal = LcUOption.GetBoolean( "interface.developer.show_properties" );
			if ( with_internal != m_internal_properties )
			{
				m_internal_properties = with_internal;
				changed = true;
			}

			// See if the units options has changed
			int id = LcOaUnitProps.GetChangeId();
			if ( id != m_units_options_change_id )
			{
				m_units_options_change_id = id;
				changed = true;
			}

			if ( changed )
				Reset?.Invoke( this, null );
		}

		/// <summary>
		/// Every setter and favourites change calls this, so the store is written straight away on
		/// each individual change.
		/// </summary>
		void OnModified()
		{
			m_settings.Save();
		}

		#endregion

		#region Implementation

		SettingsStore m_settings;
		Favourites m_favourites;
		/// <summary>
		/// Cached only to notice changes to the developer option for showing properties.
		/// </summary>
		bool m_internal_properties;
		int m_units_options_change_id;

		#endregion

	}
}
