/*
 * Keeps two sets of favourite properties, grouped by category, and builds a favourites category
 * view model from the categories on show. One set is the quick properties, read from the global
 * options at construction and again on GlobalOptionsChanged. The other is the explicit favourites,
 * changed through AddFavourite and RemoveFavourite. FavItemDescriptions holds one
 * FavItemCatDescriptions per category, and all matching goes through a NamedConstantComparer.
 * BuildFavourites walks every category and property and tags each matching property as Quick,
 * Explicit or Find. FavouriteDesc is the serializable form of one favourite, and
 * FavouritesVisConverter turns a group of booleans into a visibility.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Windows.Markup;
using System.Windows.Data;

using Autodesk.Pelvotor.Api;


namespace Autodesk.Pelvotor.Gui.Roamer
{
    using Autodesk.Pelvotor.Api.Interop;
    using LcUOptionLock = PelvoTor.clr.LcUOptionLock;
    using Autodesk.Pelvotor.Roamer.UI.PropsPanel;


namespace PropsPanel
{

/// <summary>
/// The set of properties from one category that a user has set as a favourite
/// </summary>
class FavItemCatDescriptions
{
    public NamedConstant CategoryName { get; private set; }
    public List<NamedConstant> PropertyNames { get; private set; }

    /// <summary>
    /// Decides whether a property constant equals another constant or a property view model; it is
    /// passed in so every category of one FavItemDescriptions matches the same way.
    /// </summary>
    NamedConstantComparer m_compare;

    public FavItemCatDescriptions(NamedConstant name, NamedConstantComparer compare)
    {
        m_compare     = compare;
        CategoryName  = name;
        PropertyNames = new List<NamedConstant>();
    }

    /// <summary>
    /// A property that the comparer already finds in the list is ignored, so adding the same
    /// property twice leaves one entry.
    /// </summary>
    public void Add(NamedConstant propertyName)
    {
        if(!PropertyNames.Contains(propertyName, m_compare))
        {
            PropertyNames.Add(propertyName);
        }
    }

    /// <summary>
    /// Removes the first entry the comparer matches against the view model; if none match, the list
    /// is left unchanged.
    /// </summary>
    public void Remove(FavouritesPropertyVM prop)
    {
        var found =
            PropertyNames.FirstOrDefault(fi => m_compare.Equals(fi, prop));

        if(found != null)
        {
            PropertyNames.Remove(found);
        }
    }

    /// <summary>
    /// Linear scan over this category's properties, stopping at the first match.
    /// </summary>
    public virtual bool Contains(IPropertyVM prop)
    {
        foreach(var FAV in PropertyNames)
        {
            if(m_compare.Equals(FAV, prop))
            {
                return true;
            }
        }

        return false;
    }
}

/// <summary>
/// One particular class of favourite (explicit, quick)
/// </summary>
class FavItemDescriptions
{
    /// <summary>
    /// One entry per category; Add reuses a matching entry before it creates a new one.
    /// </summary>
    List<FavItemCatDescriptions> m_by_category;
    NamedConstantComparer        m_compare;

    public FavItemDescriptions(NamedConstantComparer compare)
    {
        m_compare     = compare;
        m_by_category = new List<FavItemCatDescriptions>();
    }

    /// <summary>
    /// Returns null when no entry matches the category; SingleOrDefault throws if more than one
    /// entry matches it.
    /// </summary>
    public FavItemCatDescriptions MatchingDescriptions(CategoryVM cat)
    {
        return m_by_category.Where(fc => m_compare.Equals(fc.CategoryName, cat))
                            .SingleOrDefault();
    }

    /// <summary>
    /// Finds or creates the category's entry and then adds the property to it, so adding (A, p)
    /// then (A, q) gives one entry A that holds p and q.
    /// </summary>
    public void Add(NamedConstant categoryName, NamedConstant propertyName)
    {
        var found = m_by_category.FirstOrDefault(fi => m_compare.Equals(fi.CategoryName, categoryName));

        if(found == null)
        {
            found = new FavItemCatDescriptions(categoryName, m_compare);
            m_by_category.Add(found);
        }

        found.Add(propertyName);
    }

    /// <summary>
    /// Uses the property's own category to find the entry; if its category has no entry, nothing is
    /// removed.
    /// </summary>
    public void Remove(FavouritesPropertyVM prop)
    {
        var found = m_by_category.FirstOrDefault(fi => m_compare.Equals(fi.CategoryName, prop.Category));
        
        if(found != null)
        {
            found.Remove(prop);
        }
    }

    public void Clear()
    {
        m_by_category.Clear();
    }
}

/// <summary>
/// Only the four string members are serialized. The NamedConstant fields are not, and
/// deserialization does not run the constructor, so they stay null until FinishLoading rebuilds
/// them from the strings.
/// </summary>
[System.Runtime.Serialization.DataContract()]
class FavouriteDesc
{
    public NamedConstant CategoryCombinedName
    {
        get { return m_category; }
    }
    public NamedConstant PropertyCombinedName
    {
        get { return m_property; }
    }

    [System.Runtime.Serialization.DataMember()]
    public string CategoryDisplayName
    { get; set; }
    [System.Runtime.Serialization.DataMember()]
    public string CategoryName
    { get; set; }
    [System.Runtime.Serialization.DataMember()]
    public string PropertyDisplayName
    { get; set; }
    [System.Runtime.Serialization.DataMember()]
    public string PropertyName
    { get; set; }

    /// <summary>
    /// Sets both the constants and the serializable strings from the property and its category, so
    /// a new instance needs no FinishLoading.
    /// </summary>
    public FavouriteDesc(IPropertyVM prop)
    {
        m_category   = prop.Category.CombinedName;
        m_property   = prop.CombinedName;

        CategoryDisplayName = m_category.DisplayName;
        CategoryName        = m_category.Name;
        PropertyDisplayName = m_property.DisplayName;
        PropertyName        = m_property.Name;
    }

    /// <summary>
    /// Call after deserialization and before reading CategoryCombinedName or PropertyCombinedName.
    /// </summary>
    public void FinishLoading()
    {
        m_category = new NamedConstant(CategoryName, CategoryDisplayName);
        m_property = new NamedConstant(PropertyName, PropertyDisplayName);
    }

    NamedConstant m_category;
    NamedConstant m_property;
}


/// <summary>
/// The set of favourites the user has defined, and the corresponding
/// model for the group in the External Info window
/// </summary>
class Favourites
{
    /// <summary>
    /// When false, BuildFavourites returns an empty favourites category.
    /// </summary>
    public bool Enabled
    { get; set; }
    /// <summary>
    /// Quick properties are only matched while this is set; it starts false.
    /// </summary>
    public bool WithQuickProperties
    { get; set; }
    /// <summary>
    /// When set, the current properties of the current category are added as Find entries.
    /// </summary>
    public bool WithFindSpecs
    { get; set; }

    /// <summary>
    /// Starts disabled with an empty explicit set, while the quick set is read from the options at
    /// once.
    /// </summary>
    public Favourites()
    {
        Enabled        = false;

        m_quick_props = new FavItemDescriptions(new NamedConstantComparer());
        m_fav_props   = new FavItemDescriptions(new NamedConstantComparer());

        LoadQuickProperties();
    }

    /// <summary>
    /// Always returns true; a duplicate is absorbed by FavItemCatDescriptions.Add.
    /// </summary>
    public bool AddFavourite(IPropertyVM prop)
    {
        m_fav_props.Add(prop.Category.CombinedName, prop.CombinedName);

        return true;
    }
    /// <summary>
    /// If desc was deserialized, FinishLoading must have been called first so that its constants
    /// are set.
    /// </summary>
    public void AddFavourite(FavouriteDesc desc)
    {
        m_fav_props.Add(desc.CategoryCombinedName, desc.PropertyCombinedName);
    }

    /// <summary>
    /// Only Explicit entries taken from the favourites view can be removed; a plain property, or a
    /// Quick or Find entry, returns false and changes nothing.
    /// </summary>
    public bool RemoveFavourite(IPropertyVM prop)
    {
        var prop_is_favourite = prop as FavouritesPropertyVM;

        if(prop_is_favourite == null)
        {
            return false;
        }

        if(prop_is_favourite.FavouriteType == FavouriteType.Explicit)
        {
            m_fav_props.Remove((FavouritesPropertyVM)prop);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Each property is added at most once, with Quick taking precedence over Explicit and Explicit
    /// over Find. For example, a property that is both a quick property and an explicit favourite
    /// is added as Quick, so RemoveFavourite returns false for it.
    /// </summary>
    public CategoryVM BuildFavourites(IEnumerable<CategoryVM> cats)
    {
        var ret = new FavouritesCategoryVM();

        if(Enabled)
        {
            foreach(var c in cats)
            {
                FavItemCatDescriptions quick_cat    = null;
                FavItemCatDescriptions exlicit_cat  = null;

                if(WithQuickProperties)
                {
                    quick_cat = m_quick_props.MatchingDescriptions(c);
                }
                exlicit_cat = m_fav_props.MatchingDescriptions(c);
                // Find entries apply only to the current category, and within it only to its
                // current properties.
                var show_find_specs = WithFindSpecs && c.IsCurrent;

                if(quick_cat != null || exlicit_cat != null|| show_find_specs)
                {
                    foreach(var p in c.Properties)
                    {
                        if(quick_cat != null && quick_cat.Contains(p))
                        {
                            ret.AddProperty(new FavouritesPropertyVM(p, FavouriteType.Quick));
                        }
                        else if(exlicit_cat != null && exlicit_cat.Contains(p))
                        {
                            ret.AddProperty(new FavouritesPropertyVM(p, FavouriteType.Explicit));
                        }
                        else if(show_find_specs && p.IsCurrent)
                        {
                            ret.AddProperty(new FavouritesPropertyVM(p, FavouriteType.Find));
                        }
                    }
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// Reloads the quick set so that option changes show at the next BuildFavourites; it always
    /// returns true.
    /// </summary>
    public bool GlobalOptionsChanged()
    {
        LoadQuickProperties();

        return true;        
    }



    // Private area below

    FavItemDescriptions m_quick_props;
    FavItemDescriptions m_fav_props;


    /// <summary>
    /// Clears the set first so that quick properties removed from the options do not remain. If the
    /// option set holds no definitions, it falls back to two fixed properties of one category.
    /// </summary>
    void LoadQuickProperties()
    {
        m_quick_props.Clear();

        // Load the quick properties from the user settings
        using(var locker = new LcUOptionLock())
        {
            var def = LcUOption.GetSet("interface.smart_tags.definitions", locker);

            var num_defs = def.GetNumOptions();

            if(num_defs > 0)
            {
                for(int i=0; i<num_defs; i++)
                {
                    // Each definition holds a category name and a property name, read by those two
                    // keys.
                    var var  = def.GetValue(i);

                    var name = var.GetName("category").GetPtr();
                    var prop = var.GetName("property").GetPtr();
				
                    m_quick_props.Add(name, prop);
                }
            }
            else
            {
                var const_scene   = new NamedConstant("LcOaNode");
                var const_user    = new NamedConstant("LcOaSceneBaseUserName");
                var const_class   = new NamedConstant("LcOaSceneBaseClassUserName");

                m_quick_props.Add(const_scene, const_user);
                m_quick_props.Add(const_scene, const_class);
            }
        }
    }
}



/// <summary>
/// Returns Visible only when every bound value is true; an empty value list also gives Visible, and
/// the first false gives Hidden.
/// </summary>
public class FavouritesVisConverter : IMultiValueConverter
{
    object IMultiValueConverter.Convert(object[] values,
                                  Type targetType,
                                  object parameter,
                               System.Globalization.CultureInfo culture)
    {
        // A value that cannot be cast to bool throws during enumeration, and the exception is
        // caught before the final return.
        try
        {
            var bsrc = values.Cast<bool>();

            foreach(var src in bsrc)
            {
                if(!src)
                {
                    return System.Windows.Visibility.Hidden;
                }
            }
            return System.Windows.Visibility.Visible;
        }
        catch
        { }
        return new object[] { Binding.DoNothing };
    }

    /// <summary>
    /// The binding runs one way only, so no source values are ever produced.
    /// </summary>
    object[] IMultiValueConverter.ConvertBack(object value,
                                        Type[] targetTypes,
                                          object parameter, 
                                      System.Globalization.CultureInfo culture)
    {
        return new object[] { Binding.DoNothing };
    }
}




}
}
