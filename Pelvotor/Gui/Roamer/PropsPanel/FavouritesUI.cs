/*
 * Hosts the favourites view bound to a PropertiesVM, either a new one or one passed in; both
 * constructors set DataContext before InitializeComponent.
 */
using System.Windows.Controls;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Gui.Roamer.PropsPanel
{
  /// <summary>
  /// Interaction logic for FavouritesUI.xaml
  /// </summary>
  public partial class FavouritesUI : UserControl
  {
    private PropertiesVM m_props;

    public FavouritesUI()
    {
      m_props = new PropertiesVM();
      Init();
    }

    public FavouritesUI(PropertiesVM props)
    {
      m_props = props;
      Init();
    }

    private void Init()
    {
      DataContext = m_props;
      InitializeComponent();
    }
  }
}
