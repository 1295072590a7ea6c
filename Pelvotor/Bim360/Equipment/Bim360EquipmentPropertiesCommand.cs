/*
 * Adds a host command that copies BIM 360 equipment properties onto the open model. Execute finds
 * a BIM 360 resource from the active document's file name, or else from its single loaded model.
 * It picks the matching BIM 360 account and checks that the remote model is published and
 * synchronized. It then hands the work to BIM360FieldIntegrator and reports success in a message
 * box. When no BIM 360 model is open, it shows a warning instead.
 */
using System;
using System.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Bim360;
using Autodesk.Pelvotor.Bim360.Equipment.Entities;
using Autodesk.Pelvotor.Bim360.Equipment.Rest;
using Autodesk.Pelvotor.Bim360.Equipment.Utilities;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Bim360.Equipment
{
  /// <summary>
  /// Class implementing the custom feature
  /// </summary>
  [Plugin("Bim360EquipmentPropertiesCommand", "Pelvotor", DisplayName = @"BIM 360 Equipment Properties")]
  [PluginLicense("<plugin-license-signature>")]
  [AddInPlugin(AddInLocation.AddIn, Icon = "BIM360_Equipment_16.ico", LargeIcon = "BIM360_Equipment_32.ico", CanToggle = false, LoadForCanExecute = true)]
  [Strings("Bim360.Feature.Plugin.name")]
  public class Bim360EquipmentPropertiesCommand : AddInPlugin
  {
    /// <summary>
    /// Class constructor
    /// </summary>
    public Bim360EquipmentPropertiesCommand()
    {
    }

    /// <summary>
    /// Called by Pelvotor to determine if the plugin can be executed.
    /// </summary>
    /// <returns></returns>
    public override CommandState CanExecute()
    {
      // The command is offered enabled and visible at all times; whether BIM 360 content is
      // present is checked only when it runs.
      CommandState state = new CommandState
      {
        IsChecked = false,
        IsEnabled = true,  // This can be set false if there are not opened Bim360 model
        IsVisible = true
      };

      return state;
    }

    /// <summary>
    /// Called by Pelvotor to execute the plugin
    /// </summary>
    /// <param name="parameters">A list of string parameters</param>
    /// <returns></returns>
    public override int Execute(params string[] parameters)
    {
      AddEquipmentPropertiesToBim360Model();
      // Returns 0 whether or not properties were added.
      return 0;
    }

    /// <summary>
    /// Adds equipment properties to the open BIM 360 model
    /// </summary>
    private void AddEquipmentPropertiesToBim360Model()
    {
      if (Autodesk.Pelvotor.Api.Application.Bim360.HasAnyBim360ModelOpen)
      {
        String filepath = Autodesk.Pelvotor.Api.Application.ActiveDocument.CurrentFileName;
        if (Autodesk.Pelvotor.Api.Application.Bim360.TryParseBim360Uri(filepath, out ResourceInfo remote_model))
        {
          AddEquipmentProperties(remote_model);
        }
        else if (Autodesk.Pelvotor.Api.Application.ActiveDocument.Models.Count == 1)
        {
          // When the document itself is not a BIM 360 file, a single loaded model is used as the
          // source; with two or more loaded models nothing happens and no message is shown.
          String filepath2 = Autodesk.Pelvotor.Api.Application.ActiveDocument.Models.First.FileName;
          if (Autodesk.Pelvotor.Api.Application.Bim360.TryParseBim360Uri(filepath2, out ResourceInfo remote_model2))
          {
            AddEquipmentProperties(remote_model2);
          }
        }
      }
      else
      {
        string strCaption = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("Bim360Equipment_Caption");
        Autodesk.Pelvotor.Gui.NWMessageBox.Show(Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("Bim360Equipment_Workflow_Error_Message"),
          strCaption, DialogButtons.OK, Pelvotor.Gui.NWMessageBox.Icon.Warning);
      }
    }

    /// <summary>
    /// Adds equipment properties for the given BIM 360 resource
    /// </summary>
    /// <param name="resourceInfo"></param>
    private void AddEquipmentProperties(ResourceInfo resourceInfo)
    {
      if (resourceInfo != null)
      {
        var accounts = Autodesk.Pelvotor.Api.Application.Bim360.Accounts;
        if (accounts.Any())
        {
          var resourceAccountId = resourceInfo.AccountId;
          // The first account is the fallback when none has the resource's AccountId. The
          // comparison below is ordinal and case-sensitive.
          var account = accounts[0];
          foreach (var acc in accounts)
          {
            if (string.Equals(acc.AccountId, resourceAccountId))
            {
              account = acc;
              break;
            }
          }

          var v2ModelInfo = RestUtility.GetV2ModelInfo(account, resourceInfo.Id, resourceInfo.VersionId);
          // A null lookup result, or a model that is unpublished or unsynchronized, ends the
          // command silently with no message.
          if (v2ModelInfo != null && v2ModelInfo.IsPublished && v2ModelInfo.IsSynchronized)
          {
            // The wait cursor covers the integration, which runs synchronously on this thread.
            System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.Wait);
            BIM360FieldIntegrator integrator = new BIM360FieldIntegrator();
            integrator.AddBIM360PropertiesToModel(account, v2ModelInfo);
            System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.Arrow);

            string strCaption = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("Bim360Equipment_Caption");
            Autodesk.Pelvotor.Gui.NWMessageBox.Show(Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("Bim360Equipment_Properties_Success_Message"),
              strCaption, DialogButtons.OK, Gui.NWMessageBox.Icon.Information);

          }
        }
      }
    }
  }
}
