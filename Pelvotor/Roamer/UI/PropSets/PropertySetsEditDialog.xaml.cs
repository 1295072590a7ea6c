/*
 * Drives the dialog that creates, edits or views a property set, which holds whole categories plus
 * single properties. EditDialog picks one of three EditVM factories, and EditVM builds a list of
 * CategoryVM objects, each holding PropertyVM rows. Checkbox changes travel upward through
 * PropertyChanged handlers, from PropertyVM to CategoryVM to EditVM, which keep the tri-state
 * category flags and the total count current. Search text goes through a throttled BehaviorSubject
 * into FilterContent, which narrows DisplayCategories and each category's DisplayProperties. On
 * OK, a fully checked category is written as an implicit category and a partly checked one as
 * explicit properties.
 */
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Roamer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.ComponentModel;
using System.Windows.Markup;
using System.Reactive.Subjects;
using System.Reactive.Linq;

namespace Autodesk.Pelvotor.Roamer.UI.PropSets
{
  public partial class EditDialog : OKCancelDialog
  {
    /// <summary>
    /// Create mode lists every category and property of the main document; m_is_editing stays
    /// false, so OK goes to AddToStore.
    /// </summary>
    public static EditDialog ForNew()
    {
      return new EditDialog( EditVM.CreateBlank() ) { Title = UIStrings.PropSetsCreateTitle, OKText = UIStrings.Create };
    }
    public static EditDialog ForEdit( Roamer.PropertyNameSet pset )
    {
      // m_is_editing makes OnOK rewrite the existing set through Save, and it stops the
      // first-focus handler from moving focus to the name box.
      return new EditDialog( EditVM.CreateForEdit( pset ) ) { m_is_editing = true, Title = UIStrings.PropSetsEditTitle, OKText = UIStrings.Save };
    }

    public static EditDialog ForView( Roamer.PropertyNameSet pset )
    {
      // View mode hides Cancel, and IsReadOnly makes OnOK write nothing. The view model only holds
      // the set's own categories, which are expanded so every selection shows at once.
      var dlg = new EditDialog( EditVM.CreateForView( pset ) ) { Title = UIStrings.PropSetsViewTitle, WantCancel = false, IsReadOnly = true };
      dlg.m_vm.ExpandAll();
      return dlg;
    }

    public bool IsReadOnly { get; private set; }

    /// <summary>
    /// The view model is assigned as DataContext before InitializeComponent, so the XAML bindings
    /// find it while the markup loads.
    /// </summary>
    private EditDialog( EditVM vm )
    {
      m_vm = vm;
      DataContext = m_vm;
      GotKeyboardFocus += EditDialog_GotFocus;
      InitializeComponent();
    }

    /// <summary>
    /// The handler removes itself, so it runs on the first keyboard focus only. In create and view
    /// mode it moves focus to the name box and marks the event handled.
    /// </summary>
    private void EditDialog_GotFocus( object sender, RoutedEventArgs e )
    {
      //first time this gets focus
      GotKeyboardFocus -= EditDialog_GotFocus;
      if ( !m_is_editing )
      {
        u_name.Focus();
        e.Handled = true;
      }
    }

    /// <summary>
    /// Edit mode saves the existing set and returns. Create mode adds a new set. View mode is
    /// neither editing nor writable, so nothing is stored.
    /// </summary>
    protected override void OnOK()
    {
      if ( m_is_editing )
      {
        m_vm.Save();
        return;
      }
      if ( !IsReadOnly )
      {
        m_vm.AddToStore();
      }
    }

    private EditVM m_vm;
    private bool m_is_editing;
  }

  /// <summary>
  /// Holds one property row. IsSelected raises PropertyChanged only on a real change, and the
  /// owning CategoryVM listens to that event to recount.
  /// </summary>
  internal class PropertyVM : BaseVM
  {
    public bool IsSelected
    {
      get => m_isSelected;
      set
      {
        if ( m_isSelected != value )
        {
          m_isSelected = value;
          OnPropertyChanged( "IsSelected" );
        }
      }
    }

    public NamedConstant Name { get; private set; }

    public bool IsExpanded { get; set; }

    internal PropertyVM( NamedConstant propName )
      : base( "PropertyVM" )
    {
      Name = propName;
    }

    private bool m_isSelected = false;
  }

  /// <summary>
  /// Holds one category node with its full property list, a filtered view of it, and a tri-state
  /// AllSelected that is derived from the properties' checkboxes.
  /// </summary>
  internal class CategoryVM : BaseVM
  {
    public NamedConstant Name { get; private set; }

    /// <summary>
    /// True if all properties are selected, False if none, Null if some are.
    /// </summary>
    public bool? AllSelected
    {
      get => m_allSelected;
      // Setting true checks every property; setting false or null unchecks every property. Each
      // change fires Prop_PropertyChanged, which rewrites m_allSelected from the real checkbox
      // states. For example, setting null on a category with properties ends as false. On a
      // category with no properties the assigned value stays as set.
      set
      {
        if ( m_allSelected != value )
        {
          m_allSelected = value;
          var isChecked = false;
          if ( m_allSelected == true )
            isChecked = true;

          foreach ( var prop in FullProperties )
          {
            prop.IsSelected = isChecked;
          }
          OnPropertyChanged( "AllSelected" );
        }
      }
    }

    /// <summary>
    /// Holds a cached count that only Prop_PropertyChanged updates.
    /// </summary>
    public int SelectedItems
    {
      get { return m_selectedProps; }
    }

    public bool IsExpanded
    {
      get => m_expanded;
      set
      {
        if ( m_expanded != value )
        {
          m_expanded = value;
          OnPropertyChanged( "IsExpanded" );
        }
      }
    }

    public IEnumerable<PropertyVM> FullProperties
    {
      get { return m_full_properties; }
    }

    public IEnumerable<PropertyVM> DisplayProperties { get; private set; }

    /// <summary>
    /// With all_props true, every property of the category is fetched from the find cache for the
    /// main document. With false, the list starts empty and LoadFromSet adds properties one by one.
    /// </summary>
    internal CategoryVM( NamedConstant catName, bool all_props )
      : base( "CategoryVM" )
    {
      Name = catName;
      m_full_properties = new List<PropertyVM>();
      AllSelected = false;
      // DisplayProperties points at the same list object, so properties added later through
      // AddProperty show up without a refresh.
      DisplayProperties = FullProperties;
      if ( all_props )
      {
        bool loadedEverything = false;
        foreach ( var prop in LcOpFindCacheApi.FindPropertiesForCategory( Api.Application.MainDocument.State, catName, LcOpFindCacheEnumValidateMode.VALIDATE_OFF, ref loadedEverything ) )
        {
          AddProperty( prop );
        }
      }
    }

    /// <summary>
    /// Changes the flag without notifying and without touching any property. LoadFromSet uses it so
    /// that a category whose only property is explicitly selected stays null rather than true, and
    /// Save then writes it as an explicit property instead of an implicit category.
    /// </summary>
    public void OverrideAllSelected( bool? value )
    {
      //no notify
      m_allSelected = value;
    }

    /// <summary>
    /// Subscribes before adding, so every later change on the row recounts this category.
    /// </summary>
    public PropertyVM AddProperty( NamedConstant prop )
    {
      var p = new PropertyVM( prop );
      p.PropertyChanged += Prop_PropertyChanged;
      m_full_properties.Add( p );
      return p;
    }

    public void ClearFilter()
    {
      DisplayProperties = FullProperties;
    }

    /// <summary>
    /// Returns true when any property name matches, and then shows only those properties. Otherwise
    /// it returns true and shows all properties when the category name itself matches. For example,
    /// with the filter "width", a category holding Width and Height shows only Width. The match
    /// list is a deferred query, so it is evaluated again each time it is enumerated.
    /// </summary>
    public bool Filter( TextFilter textFilter )
    {
      var matching_props = FullProperties.Where( p => textFilter.Matches( p.Name.DisplayName ) );
      if ( matching_props.Any() )
      {
        DisplayProperties = matching_props;
        return true;
      }

      if ( !textFilter.Matches( Name.DisplayName ) )
        return false;

      DisplayProperties = FullProperties;
      return true;
    }

    /// <summary>
    /// Recounts over the full list, whatever the active filter. For example, 2 of 3 checked gives
    /// SelectedItems 2, allChecked false and anyChecked true, so AllSelected becomes null. The
    /// field is written directly so that the setter does not loop back and reset the checkboxes.
    /// </summary>
    private void Prop_PropertyChanged( object sender, PropertyChangedEventArgs e )
    {
      m_selectedProps = 0;
      bool allChecked = true;
      bool anyChecked = false;
      foreach ( var p in FullProperties )
      {
        if ( p.IsSelected )
          ++m_selectedProps;
        allChecked = allChecked & p.IsSelected;
        anyChecked = anyChecked | p.IsSelected;
      }

      if ( allChecked )
        m_allSelected = true;
      else if ( anyChecked )
        m_allSelected = null;
      else
        m_allSelected = false;
      // EditVM listens to these two notifications to recompute its total.
      OnPropertyChanged( "AllSelected" );
      OnPropertyChanged( "SelectedItems" );
    }

    private bool? m_allSelected = false;
    private int m_selectedProps = 0;
    private bool m_expanded = false;

    private List<PropertyVM> m_full_properties;
  }

  /// <summary>
  /// Owns the category list, the search pipeline and the set being built or edited.
  /// </summary>
  internal class EditVM : BaseVM
  {
    public IEnumerable<CategoryVM> DisplayCategories { get; private set; }

    /// <summary>
    /// IsValid is raised too, because it depends on the name.
    /// </summary>
    public string Name
    {
      get => m_name;
      set
      {
        if ( m_name != value )
        {
          m_name = value;
          OnPropertyChanged( "Name" );
          OnPropertyChanged( "IsValid" );
        }
      }
    }

    /// <summary>
    /// The getter returns the subject's latest value. The setter only pushes a new value, and the
    /// filtering happens later through the throttle.
    /// </summary>
    public string SearchText
    {
      get
      {
        return m_searchText.Value;
      }
      set
      {
        if ( value != m_searchText.Value )
        {
          m_searchText.OnNext( value );
        }
      }
    }

    public int SelectedCount
    {
      get
      {
        return m_totalSelected;
      }
    }

    public string SelectedCountString
    {
      get
      {
        return string.Format( UIStrings.PropSetsSelectedCount, SelectedCount );
      }
    }

    /// <summary>
    /// Valid only with a non-blank name and at least one selection.
    /// </summary>
    public bool IsValid
    {
      get
      {
        return !(string.IsNullOrWhiteSpace( Name ) || SelectedCount <= 0);
      }
    }

    /// <summary>
    /// The order matters. Init must create the subject and the list before loading, and BuildFilter
    /// subscribes last. DisplayCategories stays unset until the subject's first value passes the
    /// throttle and reaches FilterContent.
    /// </summary>
    public static EditVM CreateBlank()
    {
      var vm = new EditVM() { m_nameSet = new Roamer.PropertyNameSet() };
      vm.Init();
      vm.LoadAllProperties();
      vm.BuildFilter();
      return vm;
    }

    /// <summary>
    /// All categories are loaded first, and then the set's saved selections are checked on top of
    /// them.
    /// </summary>
    public static EditVM CreateForEdit( Roamer.PropertyNameSet pSet )
    {
      var vm = new EditVM() { m_nameSet = pSet, m_name = pSet.Name };
      vm.Init();
      vm.LoadAllProperties();
      vm.LoadFromSet();
      vm.BuildFilter();
      return vm;
    }

    /// <summary>
    /// LoadAllProperties is skipped, so only the categories named by the set appear. Implicit ones
    /// still load all their properties, while explicit-only ones hold just the listed properties.
    /// </summary>
    public static EditVM CreateForView( Roamer.PropertyNameSet pSet )
    {
      var vm = new EditVM() { m_nameSet = pSet, m_name = pSet.Name };
      vm.Init();
      vm.LoadFromSet();
      vm.BuildFilter();
      return vm;
    }

    private EditVM()
      : base( "EditVM" )
    {
    }

    private void Init()
    {
      m_searchText = new BehaviorSubject<string>( string.Empty );
      m_categories = new List<CategoryVM>();
    }

    private void LoadAllProperties()
    {
      LcOpFindCacheApi.FindAllProperties( Api.Application.MainDocument.State );
      var loadedEverything = false;
      var cats = LcOpFindCacheApi.FindCategories( Api.Application.MainDocument.State, LcOpFindCacheEnumValidateMode.VALIDATE_OFF, ref loadedEverything );
      // Each category is wired to Cat_PropertyChanged so that the total selection count follows
      // it.
      foreach ( var cat in cats.Cast<NamedConstant>() )
      {
        var catVm = new CategoryVM( cat, true );
        catVm.PropertyChanged += Cat_PropertyChanged;
        m_categories.Add( catVm );
      }
      return;
    }

    /// <summary>
    /// Categories and properties are matched with UserEquals. Any category or property that is not
    /// already present is created, so the saved selections survive even when the document no longer
    /// lists them. Implicit categories are handled before explicit properties.
    /// </summary>
    private void LoadFromSet()
    {
      //Add all the categories in this propset
      foreach ( var cat in m_nameSet.ImplicitCategories )
      {
        CategoryVM catVM = m_categories.Where( c => c.Name.UserEquals( cat ) ).FirstOrDefault();
        if ( catVM == null )
        {
          catVM = new CategoryVM( cat, true );
          catVM.PropertyChanged += Cat_PropertyChanged;
          m_categories.Add( catVM );
        }
        // This checks every property of the category through the AllSelected setter.
        catVM.AllSelected = true;
      }

      //And all the properties
      foreach ( var prop in m_nameSet.ExplicitProperties )
      {
        CategoryVM catVM = m_categories.Where( c => c.Name.UserEquals( prop.Category ) ).FirstOrDefault();
        if ( catVM == null )
        {
          catVM = new CategoryVM( prop.Category, false );
          catVM.PropertyChanged += Cat_PropertyChanged;
          m_categories.Add( catVM );
        }
        PropertyVM propVM = catVM.FullProperties.Where( p => p.Name.UserEquals( prop.Property ) ).FirstOrDefault();
        if ( propVM == null )
        {
          propVM = catVM.AddProperty( prop.Property );
        }
        propVM.IsSelected = true;
        catVM.OverrideAllSelected( null );
      }
      return;
    }

    public void ExpandAll()
    {
      foreach ( var cat in m_categories )
      {
        cat.IsExpanded = true;
      }
    }

    /// <summary>
    /// Rebuilds the existing set in place. True categories are written whole, null categories are
    /// written as their checked properties, and false categories are left out. The set is then
    /// saved under the trimmed name, and the store raises its change event.
    /// </summary>
    public void Save()
    {
      //This is an edit case, work with the actual set
      m_nameSet.ImplicitCategories.Clear();
      m_nameSet.ExplicitProperties.Clear();
      foreach ( var cat in m_categories )
      {
        if ( cat.AllSelected == true )
          m_nameSet.ImplicitCategories.Add( cat.Name );
        else if ( cat.AllSelected == null )
        {
          foreach ( var prop in cat.FullProperties )
          {
            if ( prop.IsSelected )
              m_nameSet.ExplicitProperties.Add( new PropertyName( cat.Name, prop.Name ) );
          }
        }
      }
      m_nameSet.Save( m_name.Trim() );
      PropertyNameSetStore.Instance.RaiseChangeEvent();
    }

    /// <summary>
    /// Applies the same category mapping as Save, but to a new set named from the trimmed Name,
    /// which is then added to the store.
    /// </summary>
    public void AddToStore()
    {
      //This is an add case, add a new propset to the store
      m_nameSet = new Roamer.PropertyNameSet( Name.Trim() );
      foreach ( var cat in m_categories )
      {
        if ( cat.AllSelected == true )
          m_nameSet.ImplicitCategories.Add( cat.Name );
        else if ( cat.AllSelected == null )
        {
          foreach ( var prop in cat.FullProperties )
          {
            if ( prop.IsSelected )
              m_nameSet.ExplicitProperties.Add( new PropertyName( cat.Name, prop.Name ) );
          }
        }
      }
      PropertyNameSetStore.Instance.Add( m_nameSet );
    }

    /// <summary>
    /// Sums the selections over all categories, including hidden ones. A category that is marked
    /// all-selected but has no loaded properties counts as 1. For example, a category with 3
    /// checked properties plus one empty all-selected category gives a total of 4.
    /// </summary>
    private void Cat_PropertyChanged( object sender, PropertyChangedEventArgs e )
    {
      m_totalSelected = 0;
      foreach ( var cat in m_categories )
      {
        if ( cat.SelectedItems > 0 )
          m_totalSelected += cat.SelectedItems;
        else if ( cat.AllSelected == true && !cat.FullProperties.Any() ) //When filtered, a category may be all selected, however has no properties.
          m_totalSelected += 1;
      }

      OnPropertyChanged( "SelectedCount" );
      OnPropertyChanged( "SelectedCountString" );
      OnPropertyChanged( "IsValid" );
    }

    private void BuildFilter()
    {
      // Throttle passes a value only after the text has been unchanged for 750 ms, so a burst of
      // typing causes a single filter pass with the last text.
      m_searchObservable = m_searchText.Throttle( TimeSpan.FromMilliseconds( 750 ) )
                                       .Subscribe( FilterContent );
    }

    /// <summary>
    /// Blank text restores every category and its full property list. Otherwise each category
    /// decides through Filter whether it stays visible, and the new list is announced.
    /// </summary>
    private void FilterContent( string searchText )
    {
      if ( string.IsNullOrWhiteSpace( searchText ) )
      {
        foreach ( var cat in m_categories )
        {
          cat.ClearFilter();
        }
        DisplayCategories = m_categories;
      }
      else
      {
        TextFilter textFilter = new TextFilter( searchText );

        var matching_cats = new List<CategoryVM>();
        foreach ( var cat in m_categories )
        {
          if ( cat.Filter( textFilter ) )
            matching_cats.Add( cat );
        }
        DisplayCategories = matching_cats;
      }
      OnPropertyChanged( "DisplayCategories" );
    }
    //==================================================
    // Private Members
    //==================================================
    private PropertyNameSet m_nameSet;
    private BehaviorSubject<string> m_searchText;
    /// <summary>
    /// Keeps the search subscription alive.
    /// </summary>
    private IDisposable m_searchObservable;
    private string m_name;
    private List<CategoryVM> m_categories;
    private int m_totalSelected;
  }
}
