/*
 * Category named Favourites that exposes its own list as Properties; AddProperty appends to that
 * list without raising a change notification.
 */
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Gui.Roamer.PropsPanel
{
    using Autodesk.Pelvotor.Roamer.UI.PropsPanel;

    class FavouritesCategoryVM : CategoryVM
    {
        private List<IPropertyVM> m_props;

        public FavouritesCategoryVM() : base()
        { 
            m_props = new List<IPropertyVM>();
            this.Name = "Favourites";
            Properties = m_props;
        }

        public void AddProperty(FavouritesPropertyVM prop)
        {
            m_props.Add(prop);
        }
    }
}
