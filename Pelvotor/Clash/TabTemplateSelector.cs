using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Autodesk.Pelvotor.Clash
{
    /// <summary>
    /// fetch the correct data template for the tab header when the last item is a place holder
    /// https://stackoverflow.com/questions/12410929/wpf-data-template-for-tab-header-when-last-item-is-a-place-holder
    /// </summary>
    public class TabTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Template used for every real tab item, i.e. anything that is not the collection's
        /// new-item placeholder.
        /// </summary>
        public DataTemplate ItemTemplate { get; set; }
        public DataTemplate NewItemTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Reference comparison against the shared placeholder singleton that an editable
            // collection view appends as its last item.
            if (item == CollectionView.NewItemPlaceholder)
            {
                return NewItemTemplate;
            }
            else
            {
                return ItemTemplate;
            }
        }
    }
}
