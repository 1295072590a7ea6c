// Stand-in for the BIM 360 Glue client's newer asynchronous API (Autodesk.Bim360.Glue.Rest.Client:
// IGlueClient, GlueClientFactory, the V2/V3 endpoint extensions): the calls the program makes,
// answered from GlueStore. A call for something the store lacks fails as the server would, with a
// GlueRestException of status 404.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Autodesk.Bim360.Glue.Entities.V3;
using Autodesk.Bim360.Glue.Entities;
using Autodesk.Bim360.Glue.Entities.V3;
using Autodesk.Bim360.Glue.Rest.Client.Framework;
using Autodesk.Bim360.Glue.Rest.Client.Hints;

namespace Autodesk.Bim360.Glue.Rest.Client
{
    public enum GlueEnvironment { DEV, STAGING, PRODUCTION, PRODUCTION_EMEA }
    public enum GlueClientType { ADESK_PELVOTOR }

    public class GlueRestException : Exception
    {
        public GlueRestException(HttpStatusCode statusCode, string message) : base(message) { StatusCode = statusCode; }
        public HttpStatusCode StatusCode { get; private set; }
    }

    public class ClientResponse<T>
    {
        public T Payload { get; set; }
    }

    public class ChunkInfo
    {
        public ChunkInfo(long from, long to, long total, int partNumber) { From = from; To = to; Total = total; PartNumber = partNumber; }
        public long From { get; private set; }
        public long To { get; private set; }
        public long Total { get; private set; }
        public int PartNumber { get; private set; }
    }

    public interface IGlueClient
    {
        Task<ClientResponse<T>> Get<T>(string path, ClientRequestFlags flags, RequestHints hints = null);
    }

    /// <summary>A client of one environment; a session (token and account) is attached by GlueClientFactory.AddSession.</summary>
    public class RestClient : IGlueClient
    {
        public RestClient(GlueEnvironment environment, string clientVersion) { Environment = environment; ClientVersion = clientVersion; }
        public GlueEnvironment Environment { get; private set; }
        public string ClientVersion { get; private set; }
        public string AuthToken { get; internal set; }
        public Guid AccountGuid { get; internal set; }
        public string AccountId { get; internal set; }

        /// <summary>Answers a GET by path from GlueStore.Resources; a list is paged by hints.Offset/Limit.</summary>
        public Task<ClientResponse<T>> Get<T>(string path, ClientRequestFlags flags, RequestHints hints = null)
        {
            GlueStore.Log(path);
            object value;
            lock (GlueStore.Sync)
            {
                if (!GlueStore.Resources.TryGetValue(path, out value))
                {
                    return Fail<ClientResponse<T>>(path);
                }
                if (value is IEnumerable list && !(value is string) && hints != null)
                {
                    var items = list.Cast<object>().Skip(hints.Offset ?? 0);
                    if (hints.Limit.HasValue) { items = items.Take(hints.Limit.Value); }
                    value = items.ToList();
                }
            }
            if (value is IEnumerable seq && !(value is string) && !(value is T))
            {
                Type item = typeof(T).IsGenericType ? typeof(T).GetGenericArguments()[0] : typeof(object);
                var typed = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
                foreach (var o in seq) { typed.Add(o); }
                value = typed;
            }
            return Task.FromResult(new ClientResponse<T> { Payload = (T)value });
        }

        internal static Task<T> Fail<T>(string path)
        {
            return Task.FromException<T>(new GlueRestException(HttpStatusCode.NotFound, "not found: " + path));
        }

        internal static Task<T> Answer<T>(string path, Func<T> answer) where T : class
        {
            GlueStore.Log(path);
            T result;
            lock (GlueStore.Sync) { result = answer(); }
            return result == null ? Fail<T>(path) : Task.FromResult(result);
        }
    }

    public static class GlueClientFactory
    {
        public static IGlueClient Create(GlueEnvironment environment, GlueClientType clientType, string clientVersion, object options)
        {
            return new RestClient(environment, clientVersion);
        }

        public static void AddSession(IGlueClient client, string authToken, Guid accountGuid, string accountId, bool refresh)
        {
            var c = (RestClient)client;
            c.AuthToken = authToken;
            c.AccountGuid = accountGuid;
            c.AccountId = accountId;
        }
    }
}

namespace Autodesk.Bim360.Glue.Rest.Client.Framework
{
    [Flags]
    public enum ClientRequestFlags { None = 0, SecurityContext_Required = 1 }
}

namespace Autodesk.Bim360.Glue.Rest.Client.Hints
{
    public class RequestHints
    {
        public int? Limit { get; set; }
        public int? Offset { get; set; }
    }
}

namespace Autodesk.Bim360.Glue.Rest.Client.Endpoints.V2
{
    public static class ModelEndpointsV2
    {
        public static Task<model_info_response_v2> v2_model_info(this IGlueClient client, Guid modelId, Guid modelVersionId)
        {
            // This stub ignores modelVersionId and returns the stored record for modelId, whatever
            // version is asked for. The real endpoint asks the service for that version.
            return RestClient.Answer("model/v2/info", () => GlueStore.Models.TryGetValue(modelId, out var m) ? m : null);
        }

        public static Task<model_view_tree_response_v2> v2_model_view_tree(this IGlueClient client, Guid modelId, bool a, bool b, bool c)
        {
            return RestClient.Answer("model/v2/view_tree", () => new model_view_tree_response_v2
            {
                view_tree = GlueStore.ViewTrees.TryGetValue(modelId, out var roots) ? roots.ToArray() : new model_view_node_pelvotor[0],
            });
        }

        public static Task<model_view_node_pelvotor> v2_model_view_info(this IGlueClient client, Guid viewId, Guid? contextModelVersionId)
        {
            return RestClient.Answer("model/v2/view_info", () => GlueStore.FindView(viewId.ToString()));
        }

        public static Task<system_health_response_v1> v2_system_health(this IGlueClient client, bool pretty)
        {
            // This stub always answers with status "GOOD" and never reports an unhealthy state,
            // whereas the real call returns whatever the service reports about its own health.
            return RestClient.Answer("system/v2/health", () => new system_health_response_v1 { status = "GOOD" });
        }
    }
}

namespace Autodesk.Bim360.Glue.Rest.Client.Endpoints
{
    using Autodesk.Bim360.Glue.Rest.Client;

    public static class MergedModelExtensions
    {
        public static Task<merged_model_info_detailed> v3_merged_model_info(this IGlueClient client, Guid mergedModelId, Guid? versionId)
        {
            // This stub ignores versionId, so a request for any version gets the merged model's
            // current stored record, not the version asked for.
            return RestClient.Answer("merged_model/v3/info", () => GlueStore.MergedModels.TryGetValue(mergedModelId, out var m) ? m : null);
        }

        public static Task<merged_model_info_detailed> v3_merged_model_last_completed(this IGlueClient client, Guid mergedModelId)
        {
            return v3_merged_model_info(client, mergedModelId, null);
        }

        /// <summary>A new merged model is stored under a new id, in its first version.</summary>
        public static Task<merged_model_info_detailed> v3_create_merged_model(this IGlueClient client, Guid projectId, create_merged_model proposed)
        {
            return RestClient.Answer("merged_model/v3/create", () =>
            {
                var m = new merged_model_info_detailed
                {
                    model_id = Guid.NewGuid(), model_version_id = Guid.NewGuid(), model_name = proposed.model_name, parent_folder_id = proposed.parent_folder_id,
                    is_merged_model = true, model_version = 1, merged_model_definition = proposed.merged_model_definition,
                };
                GlueStore.MergedModels[m.model_id] = m;
                return m;
            });
        }

        public static Task<Guid> v3_create_merged_model(this IGlueClient client, Guid projectId, create_merged_model proposed, ChunkInfo chunk, Stream data)
        {
            return Upload(client, data, () => v3_create_merged_model(client, projectId, proposed).Result);
        }

        public static Task v3_create_merged_model_chunk(this IGlueClient client, Guid projectId, Guid transaction, ChunkInfo chunk, Stream data)
        {
            return Append(transaction, data);
        }

        public static Task<merged_model_info_detailed> v3_create_merged_model_commit(this IGlueClient client, Guid projectId, Guid transaction)
        {
            return Commit(transaction);
        }

        /// <summary>An update is stored as the merged model's next version.</summary>
        public static Task<merged_model_info_detailed> v3_update_merged_model(this IGlueClient client, Guid mergedModelId, update_merged_model proposed)
        {
            return RestClient.Answer("merged_model/v3/update", () =>
            {
                if (!GlueStore.MergedModels.TryGetValue(mergedModelId, out var m))
                {
                    return null;
                }
                m.merged_model_definition = proposed.merged_model_definition;
                m.model_version_id = Guid.NewGuid();
                m.model_version++;
                return m;
            });
        }

        public static Task<Guid> v3_update_merged_model(this IGlueClient client, Guid mergedModelId, update_merged_model proposed, ChunkInfo chunk, Stream data, string format)
        {
            return Upload(client, data, () => v3_update_merged_model(client, mergedModelId, proposed).Result);
        }

        public static Task v3_update_merged_model_chunk(this IGlueClient client, Guid mergedModelId, Guid transaction, ChunkInfo chunk, Stream data)
        {
            return Append(transaction, data);
        }

        public static Task<merged_model_info_detailed> v3_update_merged_model_commit(this IGlueClient client, Guid mergedModelId, Guid transaction)
        {
            return Commit(transaction);
        }

        public static Task<nwf_metadata> v3_nwf_metadata(this IGlueClient client, Guid mergedModelId, Guid versionId)
        {
            return RestClient.Answer("merged_model/v3/nwf_metadata", () =>
                GlueStore.Files.TryGetValue(versionId.ToString(), out byte[] d) ? new nwf_metadata { version_id = versionId, object_size = d.Length } : null);
        }

        public static Task<Stream> v3_download_nwf(this IGlueClient client, Guid mergedModelId, Guid versionId, long start, long end)
        {
            return RestClient.Answer<Stream>("merged_model/v3/download_nwf", () =>
                GlueStore.Files.TryGetValue(versionId.ToString(), out byte[] d) ? new MemoryStream(d, (int)start, (int)(Math.Min(end, d.Length - 1) - start + 1)) : null);
        }

        private static readonly Dictionary<Guid, Tuple<merged_model_info_detailed, MemoryStream>> s_uploads = new Dictionary<Guid, Tuple<merged_model_info_detailed, MemoryStream>>();

        private static Task<Guid> Upload(IGlueClient client, Stream data, Func<merged_model_info_detailed> store)
        {
            var m = store();
            var buffer = new MemoryStream();
            data.CopyTo(buffer);
            Guid transaction = Guid.NewGuid();
            lock (s_uploads) { s_uploads[transaction] = Tuple.Create(m, buffer); }
            return Task.FromResult(transaction);
        }

        private static Task Append(Guid transaction, Stream data)
        {
            lock (s_uploads) { data.CopyTo(s_uploads[transaction].Item2); }
            return Task.FromResult(0);
        }

        private static Task<merged_model_info_detailed> Commit(Guid transaction)
        {
            Tuple<merged_model_info_detailed, MemoryStream> upload;
            lock (s_uploads) { upload = s_uploads[transaction]; s_uploads.Remove(transaction); }
            lock (GlueStore.Sync) { GlueStore.Files[upload.Item1.model_version_id.ToString()] = upload.Item2.ToArray(); }
            return Task.FromResult(upload.Item1);
        }
    }

    public static class LegacyExtensions
    {
        public static Task<IList<legacy_model_object_info>> v3_legacy_single_model_metadata(this IGlueClient client, batch_get_model_metadata request, ModelFormat format)
        {
            return RestClient.Answer<IList<legacy_model_object_info>>("legacy/v3/single_model_metadata", () => request.model_version_ids
                .Where(id => GlueStore.Files.ContainsKey(id.ToString()))
                .Select(id => new legacy_model_object_info { model_version_id = id, object_size = GlueStore.Files[id.ToString()].Length }).ToList());
        }
    }
}

namespace Autodesk.Bim360.GlueAPIClient.Base { internal static class NamespaceBase { } }
