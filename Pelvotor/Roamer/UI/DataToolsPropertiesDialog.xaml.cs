/*
 * Hosts the DataTools link editor in an OK/Cancel dialog, titled either for the global settings or
 * for the named document. OnOK commits the editor's changes. The Unloaded handler abandons them,
 * and it runs whenever the dialog unloads, including after a commit.
 */
namespace Autodesk.Pelvotor.Roamer.UI
{
  using LcUi = Gui.Common;
  using Api = Autodesk.Pelvotor.Api;
  using Gui = Autodesk.Pelvotor.Gui;
  using NwInterop = Autodesk.Pelvotor.Api.Interop;
  using System.Windows;
  using Autodesk.Pelvotor.Roamer.Interop;
  using Autodesk.Pelvotor.Gui;
  using Autodesk.Pelvotor.Api.Interop;

  /// <summary>
  /// Interaction logic for DataToolsPropertiesDialog.xaml
  /// </summary>
  public partial class DataToolsPropertiesDialog : LcUi.View.OKCancelDialog
  {
    public DataToolsPropertiesDialog(Api.Document doc, bool global_settings = true)
    {
      this.Title = global_settings
        ? PelvoTor.clr.LcUResource.FindString("RoamerUI_UIString_DataToolsTitleGlobal", "DataTools WPF - Global Settings*")
        : string.Format(PelvoTor.clr.LcUResource.FindString("RoamerUI_UIString_DataToolsTitleFile", "DataTools WPF* - {0}"), doc.Title);
      InitializeComponent();
      // Must follow InitializeComponent, which creates PropertiesControl.
      PropertiesControl.Initialize(doc, this, global_settings);
    }

    protected override void OnOK()
    {
      PropertiesControl.CommitChanges();
    }

    private void OKCancelDialog_Unloaded(object sender, RoutedEventArgs e)
    {
      PropertiesControl.AbandonChanges();
    }
  }
}
