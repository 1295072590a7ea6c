/*
 * Wraps the glue REST client for synchronous use: a client is created per call from the account,
 * the async calls are waited on with .Result, and failures are handled in place. GetV2ModelInfo
 * shows a message box and returns null on failure, while GetFieldProperties hands back a Result
 * holding either one page of field properties or the exception, so parallel callers can collect
 * errors without throwing.
 */
using System;
using System.Collections.Generic;
using Autodesk.Bim360.Glue.Entities;
using Autodesk.Bim360.Glue.Rest.Client;
using Autodesk.Bim360.Glue.Rest.Client.Endpoints.V2;
using Autodesk.Bim360.Glue.Rest.Client.Hints;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Bim360;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Bim360.Equipment.Entities;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Bim360.Equipment.Rest
{
    public class RestUtility
    {
        public static IGlueClient CreateClient(AccountInfo accountInfo)
        {
            // The as cast gives null when the returned API object is not an IGlueClient.
            return Application.Bim360.GetRestApiV3(accountInfo) as IGlueClient;
        }

        public static Entities.Model GetV2ModelInfo(AccountInfo accountInfo, Guid modelId, Guid modelVersionId)
        {
            IGlueClient glueClient = CreateClient(accountInfo);

            model_info_response_v2 modelInfo = null;
            try
            {
                var response = glueClient.v2_model_info(
                   modelId,
                   modelVersionId
                );
                // .Result blocks until the request ends and rethrows a failure as an
                // AggregateException; the catch turns it into a message box, modelInfo stays null
                // and the method returns null.
                modelInfo = response.Result;
            }
            catch (Exception)
            {
                string caption = Application.Resources.GetStringSafe("Bim360Equipment_Caption");
                NWMessageBox.Show(Application.Resources.GetStringSafe("Bim360Equipment_Workflow_Fail_Message"), caption, DialogButtons.OK, NWMessageBox.Icon.Information);
            }

            if (modelInfo != null)
            {
                return ModelConvertor.Convert(modelInfo);
            }
            return null;
        }

        public static Result<IList<field_properties_response>, Exception> GetFieldProperties(AccountInfo accountInfo, Guid modelId, Guid modelVersionId, int limit, int offset)
        {
            // Limit and Offset select one page, so limit 50 with offset 100 asks for items 100
            // through 149.
            var hints = new RequestHints();
            hints.Limit = limit;
            hints.Offset = offset;

            IGlueClient glueClient = CreateClient(accountInfo);

            try
            {
                var response = glueClient.v3_get_field_properties(
                       modelId,
                       modelVersionId,
                       hints
                );
                // Errors are returned inside the Result instead of thrown, so one failed page does
                // not stop the other parallel requests.
                return new Result<IList<field_properties_response>, Exception>(response.Result);
            }
            catch (Exception ex)
            {
                return new Result<IList<field_properties_response>, Exception>(ex);
            }
        }
    }
}
