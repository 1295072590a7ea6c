/*
 * Adds a GET call to the glue REST client that fetches the field properties of one model version,
 * sent with a required security context and optional paging hints, and unwraps the response
 * payload.
 */
using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Bim360.Equipment.Entities;
using Autodesk.Bim360.Glue.Rest.Client;
using Autodesk.Bim360.Glue.Rest.Client.Framework;
using Autodesk.Bim360.Glue.Rest.Client.Hints;

namespace Autodesk.Pelvotor.Bim360.Equipment.Rest
{
    public static class FieldExtensions
    {
        public static async System.Threading.Tasks.Task<IList<field_properties_response>> v3_get_field_properties(this IGlueClient glueClient, Guid modelId, Guid modelVersionId, RequestHints hints = null)
        {
            // ConfigureAwait(false) lets the continuation run off the caller's context, which
            // matters because callers block on .Result.
            var response = await glueClient.Get<IList<field_properties_response>>(
                $"field/{modelId}/properties/{modelVersionId}",
                ClientRequestFlags.SecurityContext_Required,
                hints
            ).ConfigureAwait(false);
            return response.Payload;
        }
    }
}
