/*
 * Mirrors a DataContext into a Freezable, which can sit in a resource dictionary and be referenced
 * from elements that lie outside the visual tree. The rest of the DataContext chain does not reach
 * those elements.
 */
namespace Autodesk.Pelvotor.Gui.Common.View
{
  using System.Windows;
  using System.Windows.Data;
  using Autodesk.Pelvotor.Gui.Common.View;

  /// <summary>
  /// See "http://stackoverflow.com/questions/5770449/contextmenu-and-binding-issue/".
  /// </summary>
  public class DataContextSpy : Freezable
  {
    public static readonly DependencyProperty
        DataContextProperty = FrameworkElement.DataContextProperty.AddOwner(
        typeof(DataContextSpy));

    public DataContextSpy()
    {
      // A binding with no path and no source resolves to the inherited DataContext, so the spy's
      // value tracks that context.
      var dummy_binding = new Binding();
      BindingOperations.SetBinding(this, DataContextProperty, dummy_binding);
    }

    public object DataContext
    {
      get
      {
        return GetValue(DataContextProperty);
      }

      set
      {
        SetValue(DataContextProperty, value);
      }
    }

    /// <summary>
    /// Freezable requires this factory to create new instances when it is cloned.
    /// </summary>
    protected override Freezable CreateInstanceCore()
    {
      return new DataContextSpy();
    }
  }
}
