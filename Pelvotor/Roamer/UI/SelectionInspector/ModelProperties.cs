/*
 * Builds a row of values for a model item, with one slot per entry in a fixed property ordering.
 * It fills the row from a PropertyNameSet made of whole categories and individually named
 * properties. Implicit categories contribute each of their properties that appears in the
 * ordering. Explicit properties are then matched by name within their category, so they are
 * written after the implicit values. Category lookups are cached per call in a dictionary, so each
 * category is fetched from the item at most once.
 */
using Autodesk.Pelvotor.Api;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Pelvotor.Roamer.UI.SelectionInspector
{
    public class ModelProperties
    {
        /// <summary>
        /// The ordering fixes both the length of every built row and the slot each property lands
        /// in.
        /// </summary>
        public ModelProperties(PropertyNameSet pSet, List<PropertyName> propertyOrdering)
        {
            m_pSet = pSet;
            m_propertyOrdering = propertyOrdering;
        }
        public VariantDataWrapper[] BuildData(ModelItem modelItem)
        {
            var cats = modelItem.PropertyCategories;
            // Unfilled slots stay null: with an ordering of three names where only the second is
            // found, the result is [null, value, null].
            var values = new VariantDataWrapper[m_propertyOrdering.Count];
            // Also stores misses as null, so the explicit pass does not look up an absent category
            // again.
            var cat_props = new Dictionary<NamedConstant, DataPropertyCollection>();
            foreach (var cat_name in m_pSet.ImplicitCategories)
            {
                var props = cats.FindCategoryByCombinedName(cat_name)?.Properties;
                // Add throws if the same category name appears twice in ImplicitCategories.
                cat_props.Add(cat_name, props);
                if (props != null)
                {
                    foreach (var prop in props)
                    {
                        // Properties that are not in the ordering get -1 and are skipped.
                        int i = GetPropertyNameIndex(cat_name, prop.CombinedName);
                        if (i != -1)
                        {
                            values[i] = new VariantDataWrapper(prop.Value);
                        }
                    }
                }
            }
            foreach (var prop_name in m_pSet.ExplicitProperties)
            {
                DataPropertyCollection props = null;
                // Finds cached categories, including those cached as null because the item lacks
                // them.
                if (!cat_props.TryGetValue(prop_name.Category, out props))
                {
                    props = cats.FindCategoryByCombinedName(prop_name.Category)?.Properties;
                    // The indexer is used rather than Add, because this key is known to be absent
                    // here.
                    cat_props[prop_name.Category] = props;
                }
                if (props != null)
                {
                    // The first property in the category whose combined name matches by UserEquals
                    // is taken.
                    var prop = props.Where(p => p.CombinedName.UserEquals(
                        prop_name.Property)).FirstOrDefault();
                    if (prop != null)
                    {
                        // The slot lookup compares names with ==, separately from the UserEquals
                        // match above.
                        int i = GetPropertyNameIndex(prop_name.Category, prop_name.Property);
                        if (i != -1)
                        {
                            values[i] = new VariantDataWrapper(prop.Value);
                        }
                    }
                }
            }
            return values;
        }
        private int GetPropertyNameIndex(NamedConstant cat_name, NamedConstant prop_name)
        {
            // A linear scan that returns the first matching slot, or -1 when the pair is not in
            // the ordering.
            for (int i = 0; i < m_propertyOrdering.Count; i++)
            {
                var pn = m_propertyOrdering[i];
                if (pn.Category == cat_name && pn.Property == prop_name)
                {
                    return i;
                }
            }
            return -1;
        }
        private PropertyNameSet m_pSet;
        private List<PropertyName> m_propertyOrdering;
    }
}
