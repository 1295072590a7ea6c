/*
 * Builds a Reference-type layout item from a composite component, casting it to a logical control
 * for the base and keeping its runtime class name.
 */
namespace PelvoTor.Gui.Layout
{
  using PelvoTor.Gui.Interface;

  public class NWControlLayoutRef : NWControlLayoutItem
  {
    private string componentType;

    public NWControlLayoutRef(ILogicalComposite component) :
      base((ILogicalControl)component, ControlLayoutType.Reference)
    {
      // GetType().Name has no namespace, so a component of class A.B.Panel stores "Panel".
      this.componentType = component.GetType().Name;
    }

    public string ComponentType
    {
      get
      {
        return this.componentType;
      }
    }
  }
}
