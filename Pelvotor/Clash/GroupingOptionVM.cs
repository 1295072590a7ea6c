/*
 * Models one grouping rule held by a GroupingOptionsVM: a group mode plus, for tree and property
 * modes, a selection and either a tree level or a category and property. Each setter notifies the
 * view and asks the holder to rebuild its preview, and choosing property mode first has the holder
 * refresh its categories. Choosing a category loads its properties from the document's find cache
 * into an observable list, falling back to a single placeholder entry when there is nothing to
 * show.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common.VM;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Controls;


namespace Autodesk.Pelvotor.Clash
{
  using LcOpState = PelvoTor.clr.LcOpState;
  class GroupingOptionVM : BaseVM
  {

    private GroupingOptionsVM m_holder;

    /// <summary>
    /// Placeholders shared by every instance; picking the category placeholder resets the property
    /// list to the property placeholder.
    /// </summary>
    internal static NamedConstant s_placeholder_category = new NamedConstant(ClashDockPane.GetLocalisedString("Clash_Plugin_Grouping_Category"));
    internal static NamedConstant s_placeholder_property = new NamedConstant(ClashDockPane.GetLocalisedString("Clash_Plugin_Grouping_Properties"));

    private System.Collections.ObjectModel.ObservableCollection<NamedConstant> m_propertiesList;
    public GroupingOptionsVM Options
    {
      get { return m_holder; }
    }


    public bool IsValid
    {
      // A set mode is required, and tree or property mode also need a selection: TreeMode with
      // Selection None is invalid, while a mode needing no selection is valid on its own.
      get { return (GroupMode != GroupByMode.None) && (NeedsSelection && (Selection != WhichSelection.None) || !NeedsSelection); }
    }


    private GroupByMode m_groupMode;
    public GroupByMode GroupMode
    {
      get { return this.m_groupMode; }
      set
      {
        m_groupMode = value;
        OnPropertyChanged("GroupMode");
        OnPropertyChanged("NeedsSelection");
        OnPropertyChanged("IsValid");

        // The holder's category list must be current before the preview is rebuilt in property
        // mode.
        if (m_groupMode == GroupByMode.PropertyMode)
        {
          m_holder.UpdateCategories();
        }

        m_holder.BuildPreview();
      }
    }

    private TreeSelectionMode m_treeSelection;
    public TreeSelectionMode TreeSelection
    {
      get
      {
        return m_treeSelection;
      }
      set
      {
        m_treeSelection = value;
        m_holder.BuildPreview();
        OnPropertyChanged("TreeSelection");
      }
    }

    private LevelGridMode m_levelGridMode;
    public LevelGridMode GroupLevelGridMode
    {
      get { return m_levelGridMode; }
      set 
      { 
        m_levelGridMode = value;
        m_holder.BuildPreview();
        OnPropertyChanged("GroupLevelGridMode");
      }
    }

    public bool NeedsSelection
    {
      get { return GroupMode == GroupByMode.TreeMode || GroupMode == GroupByMode.PropertyMode; }
    }

    private WhichSelection m_selection;
    public WhichSelection Selection
    {
      get { return this.m_selection; }
      set
      {
        m_selection = value;
        OnPropertyChanged("Selection");
        OnPropertyChanged("IsValid");

        m_holder.BuildPreview();
      }
    }

    private NamedConstant m_category;
    public NamedConstant SelectedCategory
    {
      get
      {
        return m_category;
      }
      set
      {
        m_category = value;
        SelectCategory(m_category);
        OnPropertyChanged("SelectedCategory");

        m_holder.BuildPreview();
      }
    }

    private NamedConstant m_property;
    public NamedConstant SelectedProperty
    {
      get
      {
        return m_property;
      }
      set
      {
        m_property = value;
        OnPropertyChanged("SelectedProperty");

        m_holder.BuildPreview();
      }
    }

    public IEnumerable<NamedConstant> PropertiesForCategory
    {
      get { return m_propertiesList; }
    }

    public GroupingOptionVM(GroupingOptionsVM holder)
      : base("GroupingOptionVM")
    {
      // Assigned first because the TreeSelection and GroupLevelGridMode setters below call
      // m_holder.BuildPreview.
      m_holder = holder;
      TreeSelection = TreeSelectionMode.Layer;
      GroupLevelGridMode = LevelGridMode.Grid;
      m_propertiesList = new ObservableCollection<NamedConstant>();

      ResetProperties();
      // Written to the field, bypassing SelectCategory, so the property list stays at the
      // placeholder until a category is chosen through SelectedCategory; a null category list
      // leaves it null.
      m_category = m_holder.CategoryList?.FirstOrDefault();
    }


    public void SelectCategory(NamedConstant categoryName)
    {
      if (categoryName == null || categoryName == s_placeholder_category)
      {
        ResetProperties();
        return;
      }

      bool hadErrors = false;

      var properties = LcOpFindCacheApi.FindPropertiesForCategory
      (
        (LcOpState)Application.MainDocument.State,
        categoryName,
        LcOpFindCacheEnumValidateMode.Lc_enum_find_cache_strict,
        ref hadErrors
      );

      // A null or empty result is handled the same as no category.
      if (properties == null || !properties.Any())
      {
        ResetProperties();
        return;
      }

      m_propertiesList.Clear();
      foreach (var item in properties)
        m_propertiesList.Add(item);

      // Going through the setter notifies the view and rebuilds the preview with the first
      // property.
      SelectedProperty = m_propertiesList.First();
    }

    public void ResetProperties()
    {
      m_propertiesList.Clear();
      m_propertiesList.Add(s_placeholder_property);

      // Written to the field so a reset triggers no preview rebuild; the notifications below are
      // raised by hand instead.
      m_property = m_propertiesList[0];

      OnPropertyChanged("PropertiesForCategory");
      OnPropertyChanged("SelectedProperty");

    }

  }
}
