/*
 * Static helpers that link the document's BIM 360 resources to the remote view service. Each
 * builds a Bim360DocumentInfo, takes the account from the root resource's AccountId, gets a REST
 * client for it and issues one request. Views are read as a tree and applied by converting a
 * remote view node through Bim360View. They are created, renamed, moved or deleted through the
 * older REST client. Exceptions from the remote calls are swallowed and reported as false or null.
 */
using Autodesk.Bim360.Glue.Entities;
using Autodesk.Bim360.Glue.Entities.V3;
using Autodesk.Bim360.Glue.Rest.Client;
using Autodesk.Bim360.Glue.Rest.Client.Endpoints;
using Autodesk.Bim360.Glue.Rest.Client.Endpoints.V2;
using Autodesk.Glue;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Bim360;
using Autodesk.Pelvotor.Bim360.Views;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Autodesk.Pelvotor.Bim360
{
  internal static partial class Bridge
  {
#pragma warning disable RCS1046 // Asynchronous method name should end with 'Async'.
    static private async Task<model_view_tree_response_v2> CallViewTree(AccountInfo accountInfo, Guid Id)
    {
      // A null client, or one of another type, yields null, which callers treat the same as a
      // failed request.
      if (!(Autodesk.Pelvotor.Api.Application.Bim360.GetRestApiV3(accountInfo) is IGlueClient restApiV3))
      {
        return null;
      }

      model_view_tree_response_v2 mvtr = null;
      // Any exception from the request leaves mvtr null, so callers see a network failure and a
      // missing client alike.
      try
      {
        mvtr = await restApiV3.v2_model_view_tree(Id, true, false, false);
      }
      catch (Exception) //ignore
      {
      }

      return mvtr;
    }

    /// <summary>
    /// Returns an empty array when the document has no BIM 360 root, but null when a request fails
    /// or a submodel id cannot be parsed, so "no views" differs from "could not load". The root's
    /// own tree comes first, then submodel trees in the order of Models.
    /// </summary>
    static public async Task<model_view_node_pelvotor[]> TryGetBim360ViewTree(Document document)
    {
      model_view_node_pelvotor[] views = new model_view_node_pelvotor[] { };
      Bim360DocumentInfo modelrefList = new Bim360DocumentInfo(document);
      if (modelrefList.RootModel == null)
      {
        return views;
      }

      AccountInfo account = new AccountInfo
      {
        AccountId = modelrefList.RootModel.AccountId
      };

      model_view_tree_response_v2 response = await CallViewTree(account, modelrefList.RootModel.Id);

      if (response == null)
      {
        return null;
      }

      if (response.view_tree != null)
      {
        views = views.Concat(response.view_tree).ToArray();
      }

      if (modelrefList.RootModel.Type == ResourceType.MergedModel)
      {
        // For a merged root, each loaded submodel's tree is taken from merged_submodels when the
        // response already holds it, matched on model id rather than version id; otherwise a
        // separate request fetches it.
        foreach (var model in modelrefList.Models)
        {
          bool merged_model_found = false;

          if (response.merged_submodels != null)
          {
            foreach (model_view_tree_info_pelvotor submodel_info in response.merged_submodels)
            {
              // An unparsable model_id reached before a match aborts the whole result with null.
              if (!Guid.TryParse(submodel_info.model_id, out Guid submodel_id))
              {
                return null;
              }
              if (model.Id == submodel_id)
              {
                if (submodel_info.view_tree != null)
                {
                  views = views.Concat(submodel_info.view_tree).ToArray();
                }
                merged_model_found = true;
                break;
              }
            }
          }

          if (!merged_model_found)
          {
            // A failed fallback request also discards the views already collected and returns
            // null.
            model_view_tree_response_v2 submodel_response = await CallViewTree(account, model.Id);
            if (submodel_response == null)
            {
              return null;
            }
            if (submodel_response.view_tree != null)
            {
              views = views.Concat(submodel_response.view_tree).ToArray();
            }
          }
        }
      }

      return views;
    }

    /// <summary>
    /// Fetches the full view definition by its object_id in the context of the root's loaded
    /// version, converts it using the document's model mapping and applies it to the given view.
    /// Returns false on a missing client, bad id or failed request.
    /// </summary>
    static public bool TryApplyView(Document document, View view, model_view_node_pelvotor modelViewNode)
    {
      Bim360DocumentInfo modelrefList = new Bim360DocumentInfo(document);
      if (modelrefList.RootModel == null)
      {
        return false;
      }

      AccountInfo account = new AccountInfo
      {
        AccountId = modelrefList.RootModel.AccountId
      };

      if (!(Autodesk.Pelvotor.Api.Application.Bim360.GetRestApiV3(account) is IGlueClient restApiV3))
      {
        return false;
      }
      if (string.IsNullOrEmpty(modelViewNode.object_id))
      {
        return false;
      }
      if (!Guid.TryParse(modelViewNode.object_id, out Guid viewId))
      {
        return false;
      }

      model_view_node_pelvotor viewObject = null;
      try
      {
        Guid? contextModelVersionId = modelrefList.RootModel.VersionId;
        // The request runs on a pool thread while this thread checks once per second until it
        // completes. A faulted task throws out of Wait, which the catch turns into false.
        var task = Task.Run(() => { return restApiV3.v2_model_view_info(viewId, contextModelVersionId); });
        while (!task.Wait(1000))
        {
        };
        viewObject = task.Result;
      }
      catch (Exception) //ignore
      {
        return false;
      }
      if (viewObject == null)
      {
        return false;
      }

      Bim360View.ConvertModelViewNode2Bim360View(modelrefList, viewObject)
                .Apply(document, view);

      return true;
    }

    /// <summary>
    /// Converts the view's current state into the service's view data and creates a new named view
    /// under parentFolderId on the root model, with autosync on and exchange off. response holds
    /// the service's answer, or stays null on failure.
    /// </summary>
    static public bool TryCaptureView(Document document, View view, string viewName, string parentFolderId, out model_view_create_response_v1 response)
    {
      response = null;

      Bim360DocumentInfo modelrefList = new Bim360DocumentInfo(document);
      if (modelrefList.RootModel == null)
      {
        return false;
      }

      AccountInfo account = new AccountInfo
      {
        AccountId = modelrefList.RootModel.AccountId
      };
      GlueRESTAPI glueRestAPI = Autodesk.Pelvotor.Api.Application.Bim360.GetRestApi(account) as GlueRESTAPI;
      if (glueRestAPI == null)
      {
        return false;
      }

      Bim360ViewData viewData = Bim360View.ConvertView(modelrefList, view);

      try
      {
        // The model id and the loaded version id are both sent as Guid strings in their default
        // hyphenated form.
        response = glueRestAPI.model_view_create(model_id: modelrefList.RootModel.Id.ToString(),
                                                 enable_autosync: true,
                                                 is_exchange_enabled: false,
                                                 contextual_version_id: modelrefList.RootModel.VersionId.ToString(),
                                                 object_data: viewData.view_object,
                                                 description: "",
                                                 name: viewName,
                                                 view_type: "1", //PELVOTOR
                                                 parent_view_id: parentFolderId,
                                                 hidden_set: viewData.hidden_set,
                                                 transparent_set: viewData.transparent_set,
                                                 color_object_set: viewData.color_object_set,
                                                 selection_set: viewData.selection_set,
                                                 clip_plane_set: viewData.clip_plane_set);
      }
      catch (Exception) //ignore
      {
      }
      return response != null;
    }

    static public bool TryDeleteView(Document document, View view, model_view_node_pelvotor modelViewNode)
    {
      Bim360DocumentInfo modelrefList = new Bim360DocumentInfo(document);
      if (modelrefList.RootModel == null)
      {
        return false;
      }

      AccountInfo account = new AccountInfo
      {
        AccountId = modelrefList.RootModel.AccountId
      };
      GlueRESTAPI glueRestAPI = Autodesk.Pelvotor.Api.Application.Bim360.GetRestApi(account) as GlueRESTAPI;
      if (glueRestAPI == null)
      {
        return false;
      }

      model_view_delete_response_v1 response = null;
      try
      {
        // The node's own model_id is sent, not the document root's, so the node decides which
        // model the deletion targets.
        response = glueRestAPI.view_delete(modelViewNode.model_id, modelViewNode.object_id);
      }
      catch (Exception) //ignore
      {
      }
      return response != null;
    }

    static public bool TryEditView(Document document, View view, model_view_node_pelvotor modelViewNode, string newName, model_view_node_pelvotor newParentNode)
    {
      Bim360DocumentInfo modelrefList = new Bim360DocumentInfo(document);
      if (modelrefList.RootModel == null)
      {
        return false;
      }

      AccountInfo account = new AccountInfo
      {
        AccountId = modelrefList.RootModel.AccountId
      };
      GlueRESTAPI glueRestAPI = Autodesk.Pelvotor.Api.Application.Bim360.GetRestApi(account) as GlueRESTAPI;
      if (glueRestAPI == null)
      {
        return false;
      }

      // A null newParentNode is how a caller asks for this root parent id. The name and the parent
      // are both sent even when only one of them changes.
      string parent_id = @"@root";
      if (newParentNode != null)
      {
        parent_id = newParentNode.object_id;
      }

      model_view_update_response_v1 response = null;
      try
      {
        response = glueRestAPI.model_view_update(modelViewNode.object_id, modelViewNode.type, newName, parent_id);
      }
      catch (Exception) //ignore
      {
      }
      return response != null;
    }

    /// <summary>
    /// Succeeds only when the document's root is a merged model. The definition is requested by the
    /// root's model id with no version, and merged_model_info stays null on any failure.
    /// </summary>
    static public bool TryGetMergedModelDefinition(Document document, out merged_model_info_detailed merged_model_info)
    {
      merged_model_info = null;

      Bim360DocumentInfo modelrefList = new Bim360DocumentInfo(document);
      if (modelrefList.RootModel == null || modelrefList.RootModel.Type != ResourceType.MergedModel)
      {
        return false;
      }

      AccountInfo account = new AccountInfo
      {
        AccountId = modelrefList.RootModel.AccountId
      };
      if (!(Autodesk.Pelvotor.Api.Application.Bim360.GetRestApiV3(account) is IGlueClient restApiV3))
      {
        return false;
      }

      merged_model_info_detailed response = null;
      try
      {
        // Same blocking pattern as in TryApplyView: the call runs on a pool thread while this
        // thread waits in one-second slices, and exceptions leave response null.
        var task = Task.Run(() => { return MergedModelExtensions.v3_merged_model_info(restApiV3, modelrefList.RootModel.Id, null); });
        while (!task.Wait(1000))
        {
        };
        response = task.Result;
      }
      catch (Exception) //ignore
      {
      }

      if (response != null)
      {
        merged_model_info = response;
      }
      return response != null;
    }
#pragma warning restore RCS1046 // Asynchronous method name should end with 'Async'.
  }
}
