/*
 * Backs the properties panel for the current selection, showing the property categories of one
 * selected item at a time, where CurrentItem is a 1-based position in the selection. Selection
 * changes and settings resets jump back to the first item, and edit-bracket events from the main
 * document delay a refresh after user property changes until every open edit has ended. Search
 * conditions from the main document are cached as category/property pairs so categories and
 * properties named in the active search can be flagged. Each rebuild replaces the category list,
 * clears the editable category and rebuilds favourites before raising change notifications.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Autodesk.Pelvotor.Gui.Roamer.PropsPanel
{
    using Autodesk.Pelvotor.Roamer.UI.PropsPanel;

  public class PropertiesVM : BaseVM
  {
    private EventStateWatcher m_begin_edit_watcher;
    private EventStateWatcher m_user_props_watcher;
    private EventStateWatcher m_end_edit_watcher;
    /// <summary>
    /// Open begin-edit brackets; user property changes seen while this is above zero wait in
    /// m_user_props_changed until EndEdit brings it back to zero.
    /// </summary>
    private int m_edit_count;
    private bool m_user_props_changed;

    private ModelItemCollection m_current_selected;
    private List<CategoryVM> m_categories;
    private CategoryVM m_editable;
    private Dictionary<NamedConstant, CategoryVM> m_prev_categories;
    private List<Breadcrumb> m_breadcrumbs;

    private List<CatPropPair> m_current_search;

    public bool HasAnyItems => TotalItems > 0;
    public bool HasMultipleSelected => TotalItems > 1;

    /// <summary>
    /// Compares against the 1-based index, so item 1 is the first.
    /// </summary>
    public bool IsNotFirst => !(CurrentItem == 1);
    public bool IsNotLast => !(CurrentItem == TotalItems);
    public int CurrentItem { get; set; }

    public int TotalItems
    {
      get
      {
        if (m_current_selected != null)
        {
          return m_current_selected.Count;
        }
        return 0;
      }
    }

    public ModelItem CurrentModelItem
    {
      get
      {
        if (m_current_selected != null && m_current_selected.Any())
        {
          // CurrentItem is 1-based, so item 1 reads index 0; it must lie in 1..TotalItems whenever
          // the selection is non-empty.
          return m_current_selected[CurrentItem - 1];
        }

        return null;
      }
    }

    public IEnumerable<CategoryVM> Categories => m_categories;
    public CategoryVM EditableCategory
    {
      get { return m_editable; }

      set
      {
        m_editable = value;

        OnPropertyChanged(nameof(EditableCategory));
        OnPropertyChanged(nameof(HasEditable));
        OnPropertyChanged(nameof(HasMultipleEditable));
      }
    }

    public IEnumerable<CategoryVM> EditableCategories
    {
      get { return Categories.Where(c => c.IsEditable); }
    }

    public bool AllowUserDefinedData => PelvoTor.clr.LcUSession.IsModuleLicensed("context_menu_properties");

    public bool HasEditable => m_editable != null;

    public bool HasMultipleEditable => HasEditable && EditableCategories.AtLeast(2);
    public IEnumerable<IPropertyVM> AllProperties => Categories.SelectMany(c => c.Properties);

    public IEnumerable<Breadcrumb> Breadcrumbs => m_breadcrumbs;

    public bool ShowBreadcrumbs => HasAnyItems && Settings.TheSettings.Breadcrumbs;

    public CategoryVM Favourites { get; private set; }

    public string Id => "PropertiesPanel";

    public PropertiesVM() : base(nameof(PropertiesVM))
    {
      m_categories = new List<CategoryVM>();

      m_prev_categories = new Dictionary<NamedConstant, CategoryVM>();

      m_current_search = new List<CatPropPair>();

      // Subscribes to selection, reset, search and edit events; DisposeManaged undoes this with
      // Active(false).
      Active(true);

      Settings.TheSettings.FavouritesChanged += (s, e) => { UpdateFavourites(); };
      Settings.TheSettings.PropertyChanged += (s, e) => { SettingsChanged(); };
    }

    // The panel's subscriptions end with it (Active's unsubscribe half).
    protected override void DisposeManaged()
    {
      Active(false);
      base.DisposeManaged();
    }

    private void CurrentSearch_Changed(object sender, EventArgs e)
    {
      // Rebuilt from scratch on every search change, so conditions that were dropped no longer
      // flag anything.
      m_current_search.Clear();

      var s = Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSearch.ToSearch();

      foreach(var c in s.SearchConditions)
      {
        var ccat = c.CategoryCombinedName;
        // A condition with no category is matched against the Item category.
        if (ccat == null)
        {
          ccat = new NamedConstant(PropertyCategoryNames.Item);
        }

        // Conditions that name no property are skipped, so they never mark a property as current.
        if (c.PropertyCombinedName != null)
        {
          m_current_search.Add(new CatPropPair { Category = ccat, Property = c.PropertyCombinedName });
        }
      }
    }

    private void BeginEdit(object sender, EventArgs e)
    {
      ++m_edit_count;
    }

    private void EndEdit(object sender, EventArgs e)
    {
      --m_edit_count;
      // A refresh runs only when the outermost edit closes and a user property change arrived
      // while edits were open; for example, Begin, Begin, change, End leaves the count at 1 and no
      // refresh, and the next End refreshes once.
      if(m_edit_count == 0 && m_user_props_changed)
      {
        UpdateCurrentItem(CurrentItem);
        m_user_props_changed = false;
      }
    }

    private void UserPropertiesChanged(object sender, EventArgs e)
    {
      m_user_props_changed = true;
      // Outside an edit bracket (count 0) the refresh happens at once; inside one it is left for
      // EndEdit.
      if (m_edit_count == 0 && m_user_props_changed)
      {
        UpdateCurrentItem(CurrentItem);
        m_user_props_changed = false;
      }
    }

    private void Active(bool b)
    {
      if (b)
      {
        Autodesk.Pelvotor.Api.Application.ActiveDocument.CurrentSelection.Changed += OnSelectionChanged;
        Settings.TheSettings.Reset += OnSelectionChanged;
        Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSearch.Changed += CurrentSearch_Changed;

        EventStateWatcher.Add(
          ref m_begin_edit_watcher,
          BeginEdit,
          Autodesk.Pelvotor.Api.Application.MainDocument,
          Autodesk.Pelvotor.Api.Application.MainDocument.State.GetBeginEditEvent());
        EventStateWatcher.Add(
          ref m_user_props_watcher,
          UserPropertiesChanged,
          Autodesk.Pelvotor.Api.Application.MainDocument,
          Autodesk.Pelvotor.Api.Application.MainDocument.State.GetUserPropertyEvent());
        EventStateWatcher.Add(
          ref m_end_edit_watcher,
          EndEdit,
          Autodesk.Pelvotor.Api.Application.MainDocument,
          Autodesk.Pelvotor.Api.Application.MainDocument.State.GetEndEditEvent());
      }
      else
      {
        Autodesk.Pelvotor.Api.Application.ActiveDocument.CurrentSelection.Changed -= OnSelectionChanged;
        Settings.TheSettings.Reset -= OnSelectionChanged;
        Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSearch.Changed -= CurrentSearch_Changed;
        if (m_user_props_watcher != null)
        {
          m_user_props_watcher.Dispose();
          m_user_props_watcher = null;
        }
      }
    }

    private void OnSelectionChanged(object sender, EventArgs e)
    {
      m_current_selected = Autodesk.Pelvotor.Api.Application.ActiveDocument.CurrentSelection.SelectedItems;
      // Changed-from-first marks belong to the old selection, so they are dropped before the view
      // moves back to item 1.
      m_changed_from_first.Clear();
      UpdateCurrentItem(1);

      OnPropertyChanged(nameof(HasAnyItems));
      OnPropertyChanged(nameof(ShowBreadcrumbs));
      OnPropertyChanged(nameof(HasMultipleSelected));
      OnPropertyChanged(nameof(TotalItems));
    }

    private void UpdateFavourites()
    {
      Favourites = Settings.TheSettings.BuildFavourites(Categories);

      OnPropertyChanged(nameof(Favourites));
    }

    private void SettingsChanged()
    {
      OnPropertyChanged(nameof(ShowBreadcrumbs));
    }

    public void SetItem(ModelItem item)
    {
      if (item != null)
      {
        // Ancestors are reversed and the current item is appended last, so the trail runs in the
        // reverse of the Ancestors order and ends with the item itself.
        m_breadcrumbs = item.Ancestors
          .Select(i => Breadcrumb.Create(i))
          .Reverse()
          .ToList();

        m_breadcrumbs.Add( new CurrentItemBreadcrumb(item) );

        // Only categories whose view model reports Show() are kept, and filtering happens before
        // sorting.
        var catVMs = item.GetUserFilteredPropertyCategories()
          .Select(pc => new CategoryVM(pc, item, this))
          .Where(cat => cat.Show())
          .ToList()
          ;
        if (Settings.TheSettings.SortCategories && catVMs.Any())
        {
          var firstCategory = catVMs[0];
          // A leading "LcOaNode" category is taken out before sorting and put back at the front
          // afterwards; for example [LcOaNode, Zeta, alpha] becomes [LcOaNode, alpha, Zeta]. Names
          // are compared in lower case, so sorting ignores case.
          if (firstCategory.InternalName == "LcOaNode")
          {
            catVMs.RemoveAt(0);
          }

          var sorted = catVMs.OrderBy(c => c.Name.ToLowerInvariant()).ToList();

          if (firstCategory.InternalName == "LcOaNode")
          {
            sorted.Insert(0, firstCategory);
          }
          m_categories = sorted;
        }
        else
        {
          m_categories = catVMs;
        }
      }
      else
      {
        m_categories = new List<CategoryVM>();
      }

      // The editable choice referred to the old category list, so it is cleared; callers raise the
      // matching notifications.
      m_editable = null;

      // Favourites are built from the new category list, so they always follow the item just
      // shown.
      UpdateFavourites();
    }

    public void UpdateCurrentItem(int itemIdx)
    {
      // itemIdx is 1-based and must lie in 1..TotalItems when anything is selected; with an empty
      // selection the item is null and the panel shows no categories.
      CurrentItem = itemIdx;

      ModelItem item = null;
      if (m_current_selected != null && m_current_selected.Any())
      {
        item = m_current_selected[itemIdx - 1];
      }

      SetItem(item);

      // Notifications are raised after SetItem so bound views read the rebuilt categories and
      // breadcrumbs.
      OnPropertyChanged(nameof(IsNotFirst));
      OnPropertyChanged(nameof(IsNotLast));
      OnPropertyChanged(nameof(CurrentItem));
      OnPropertyChanged(nameof(AllProperties));
      OnPropertyChanged(nameof(Categories));
      OnPropertyChanged(nameof(EditableCategory));
      OnPropertyChanged(nameof(EditableCategories));
      OnPropertyChanged(nameof(HasEditable));
      OnPropertyChanged(nameof(HasMultipleEditable));
      OnPropertyChanged(nameof(Breadcrumbs));
    }

    public void ViewCurrentItem()
    {
      // Works on a copy of the viewpoint and writes it back in one CopyFrom, zooming to the item's
      // bounding box and setting the focal distance to the distance from the camera position to
      // the box centre. It requires a non-empty selection, because it indexes m_current_selected
      // without checking.
      var port = Autodesk.Pelvotor.Api.Application.MainDocument.CurrentViewpoint.CreateCopy();
      var item = m_current_selected[CurrentItem - 1];
      port.ZoomBox(item.BoundingBox());
      port.FocalDistance = (port.Position - item.BoundingBox().Center).Length;

      Autodesk.Pelvotor.Api.Application.MainDocument.CurrentViewpoint.CopyFrom(port);
    }

    public CategoryVM FindPrevious(CategoryVM cat)
    {
      CategoryVM ret;
      // Looks up by the category's combined name and returns null when there is no entry.
      if (m_prev_categories.TryGetValue(cat.CombinedName, out ret))
      {
        return ret;
      }

      return null;
    }

    public bool IsCurrent(CategoryVM cat)
    {
      // A category counts as current only if the search names it and at least one of its
      // properties reports IsCurrent.
      if (m_current_search.Any(s => s.Category.UserEquals(cat.CombinedName)))
      {
        return cat.Properties.Any(p => p.IsCurrent);
      }

      return false;
    }

    internal Settings Settings => Settings.TheSettings;

    /// <summary>A property differs from the same property of the previously shown item.</summary>
    public bool ChangedFromPrevious(IPropertyVM prop)
    {
      // Properties are paired by combined name inside the matching previous category, and values
      // are compared through ToString, so two values with the same text count as unchanged.
      var prev = FindPrevious(prop.Category)?.Properties.FirstOrDefault(p => p.CombinedName.UserEquals(prop.CombinedName));
      // Returns false when there is no previous category or matching property, so items with
      // nothing to compare against show no change.
      return prev != null && prev.Data?.ToString() != prop.Data?.ToString();
    }

    public void MarkChangedFromFirst(IPropertyVM prop)
    {
      // The key is the category name, a newline, then the property name, so the same property name
      // under two categories gives two separate entries.
      m_changed_from_first.Add(prop.CategoryCombinedName.Name + "\n" + prop.CombinedName.Name);
    }

    public bool ChangedFromFirst(IPropertyVM prop)
    {
      return m_changed_from_first.Contains(prop.CategoryCombinedName.Name + "\n" + prop.CombinedName.Name);
    }

    /// <summary>
    /// Holds keys added by MarkChangedFromFirst; OnSelectionChanged clears it.
    /// </summary>
    private readonly HashSet<string> m_changed_from_first = new HashSet<string>();

    public bool IsCurrent(IPropertyVM prop)
    {
      // Both the category and the property must match the same search pair, so a search on one
      // category's property does not flag a same-named property in another category.
      return m_current_search.Any(p => p.Category.UserEquals(prop.Category.CombinedName) && p.Property.UserEquals(prop.Property.CombinedName));
    }
  }
}
