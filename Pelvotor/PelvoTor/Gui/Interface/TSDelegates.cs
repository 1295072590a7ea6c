/*
 * Delegates for size, location and help events; DefaultPositionCallback returns the point that
 * IDockWindow.DefaultPosition supplies.
 */
namespace PelvoTor.Gui.Interface
{
  public delegate void SizeChangedEventHandler(object sender, SizeChangedEventArgs e);
  public delegate void LocationChangedEventHandler(object sender, LocationChangedEventArgs e);
  public delegate System.Drawing.Point DefaultPositionCallback();
  public delegate void OverrideHelpHandler(IHelp sender, OverrideHelpArgs e);
  public delegate void HelpRequestHandler(object sender, HelpRequestArgs args);
}
