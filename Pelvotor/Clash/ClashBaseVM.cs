using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Interface;
namespace Autodesk.Pelvotor.Clash
{
  /// <summary>
  /// This is a viewmodel meant only to encapsulate the basic information
  /// provided by all viewmodels in this dock pane; the Service and UIService
  /// given to every clash dockpane option viewmodel, as well as the help ID
  /// and header name.
  /// </summary>
  public abstract class ClashBaseVM : BaseVM
  {
    public string Header { get; private set; }
    public string HelpID { get; private set; }
    public IClashService Service { get; private set; }
    public IUIService UIService { get; private set; }
    /// <summary>
    /// Header and HelpID stay null with this constructor.
    /// </summary>
    internal ClashBaseVM(IClashService service, IUIService uiService, string uid)
      : base(uid)
    {
      Service = service;
      UIService = uiService;
    }

    internal ClashBaseVM(IClashService service, IUIService uiService, string plugin_name_entry, string help_id, string uid)
      : this(service, uiService, uid)
    {
      // plugin_name_entry is a resource key, not display text.
      Header = ClashDockPane.GetLocalisedString(plugin_name_entry);
      HelpID = help_id;
    }
  }
}
