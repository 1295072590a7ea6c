/*
 * Breadcrumb entries for model items: Create picks the composite subclass for composite items, and
 * each label falls back to the class display name.
 */
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Gui.Roamer.PropsPanel
{
    public class Breadcrumb
    {
        public ModelItem Item { get; protected set; }

        /// <summary>
        /// A null or empty display name gives the class display name.
        /// </summary>
        public string Label
        {
            get
            {
                if(string.IsNullOrEmpty(Item.DisplayName))
                {
                    return Item.ClassDisplayName;
                }

                return Item.DisplayName;
            }
        }

        static public Breadcrumb Create(ModelItem i)
        {
            if(i.IsComposite)
            {
                return new CompositeBreadcrumb() { Item = i};
            }
            
            return new Breadcrumb() { Item = i };
        }


        protected Breadcrumb()
        { }
    }

    public class CompositeBreadcrumb : Breadcrumb
    {

    }

    /// <summary>
    /// Built directly rather than through Create, so it never becomes composite.
    /// </summary>
    public class CurrentItemBreadcrumb : Breadcrumb
    {
        public CurrentItemBreadcrumb(ModelItem i)
        {
            Item = i;
        }
    }
}
