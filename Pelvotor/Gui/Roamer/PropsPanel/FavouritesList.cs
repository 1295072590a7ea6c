/*
 * Keeps favourites as a serializable list of descriptors and shows them in a list view that is
 * always grouped. FavouritesList removes the selected entries through
 * Settings.TheSettings.RemoveFavourite. It also exposes CanDoRemove for binding and raises its
 * change notice on every selection change.
 */
using Autodesk.Pelvotor.Api;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Pelvotor.Gui.Roamer.PropsPanel
{
    using Autodesk.Pelvotor.Roamer.UI.PropsPanel;

  [System.Runtime.Serialization.DataContract]
  internal class FavouritesStore
  {
    [System.Runtime.Serialization.DataMember]
    public List<FavouriteDesc> Items { get; set; }

    public FavouritesStore()
    {
      Items = new List<FavouriteDesc>();
    }

    public void FinishLoading()
    {
      foreach (var item in Items)
      {
        item.FinishLoading();
      }
    }

    public void Add(IPropertyVM prop)
    {
      Items.Add(new FavouriteDesc(prop));
    }

    /// <summary>
    /// Matches on category and property combined names via UserEquals and removes only the first
    /// match.
    /// </summary>
    public void Remove(IPropertyVM prop)
    {
      var fav = new FavouriteDesc(prop);
      foreach (var item in Items)
      {
        if (item.CategoryCombinedName.UserEquals(fav.CategoryCombinedName) &&
          item.PropertyCombinedName.UserEquals(fav.PropertyCombinedName))
        {
          Items.Remove(item);
          // Stopping here is required, because continuing to enumerate a List after removing from
          // it throws.
          break;
        }
      }
    }
  }

  /// <summary>
  /// Interaction logic for FavouritesList.xaml
  /// </summary>
  public partial class FavouritesList : PropertyListBase, INotifyPropertyChanged
  {
    public event PropertyChangedEventHandler PropertyChanged;

    public override bool Grouping { get { return true; } set { } }

    public override ListView ListView { get { return u_list; } }

    public bool CanDoRemove
    {
      get
      {
        // True only when no selected favourite has a type other than Explicit, so an empty
        // selection also yields true.
        return !ListView.SelectedItems.Cast<FavouritesPropertyVM>()
          .Where(fp => fp.FavouriteType != FavouriteType.Explicit).Any();
      }
    }

    public FavouritesList()
    {
      InitializeComponent();
      // Lets bindings in the list, such as CanDoRemove, resolve against this control.
      ListView.DataContext = this;
    }

    private void RemoveFavourite(object sender, RoutedEventArgs e)
    {
      // Copies the selection first so the loop does not walk the live collection while favourites
      // are removed.
      foreach (var fav in ListView.SelectedItems.Cast<IPropertyVM>().ToList())
      {
        Settings.TheSettings.RemoveFavourite(fav);
      }
    }

    private void SelectedItem(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CanDoRemove"));
      base.SelectedItem(sender, e);
    }
  }
}
