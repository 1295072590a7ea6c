// Stand-in for the BIM 360 Glue client's older synchronous API (Autodesk.Glue.GlueRESTAPI): the calls
// the program makes, answered from GlueStore. mAPISuccess/mLastError report the last call as the
// callers read them; mURLBase is the local replacement server (GlueStore.BaseUrl) that the program's
// own HTTP calls (view_delete) post to.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Autodesk.Bim360.Glue;
using Autodesk.Bim360.Glue.Entities;

namespace Autodesk.Glue
{
    public enum GlueEnvironment { DEV, STAGING, PRODUCTION, PRODUCTION_EMEA, CUSTOMER_PREVIEW, UNICORN }
    public enum GlueClientType { ADESK_PELVOTOR }

    public class GlueRESTAPI
    {
        public bool mAPISuccess;
        public string mLastError;
        public string mHttpResponseError;
        public string mAPIKey;
        public string mAuthToken;
        public string mCompanyID;
        public string mURLBase;
        public string mUserAgent;
        public bool mPrettyResponse;

        public GlueRESTAPI(GlueEnvironment environment, GlueClientType clientType, string companyId, string clientVersion, string authToken, string apiKey)
        {
            mCompanyID = companyId;
            mAuthToken = authToken;
            mAPIKey = apiKey;
            mUserAgent = clientType + "/" + clientVersion;
            mURLBase = GlueStore.BaseUrl;
        }

        public long GetUNIXEpochTimestamp()
        {
            return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        /// <summary>No key is made here: the signature is the empty string.</summary>
        public string GenerateAPISignature(string timestamp)
        {
            return "";
        }

        private T Answer<T>(string path, Func<T> answer) where T : class
        {
            GlueStore.Log(path);
            T result;
            lock (GlueStore.Sync) { result = answer(); }
            mAPISuccess = result != null;
            mLastError = result != null ? null : "not found: " + path;
            return result;
        }

        /// <summary>Sign-in is a plain stand-in: no account is signed in unless the store holds a token.</summary>
        public security_authenticate_response_v1 security_authenticate2(string token, string password, bool pretty)
        {
            return Answer("security/v1/authenticate", () => GlueStore.AuthToken == null ? null : new security_authenticate_response_v1
            {
                auth_token = GlueStore.AuthToken,
                user_id = GlueStore.UserId,
                company_list = new user_company_list { company_count = GlueStore.Companies.Count, list = GlueStore.Companies.ToArray() },
            });
        }

        public project_list_response_v1 project_list(int page, int page_size, string sort, string filter, string user_id, string status, bool a, bool b, bool pretty)
        {
            return Answer("project/v1/list", () =>
            {
                GlueStore.Projects.TryGetValue(mCompanyID ?? "", out var all);
                all = all ?? new List<project_info>();
                var list = all.Skip((page - 1) * page_size).Take(page_size).ToArray();
                return new project_list_response_v1 { page = page, page_size = list.Length, project_list = list, more_pages = all.Count > page * page_size ? 1 : 0 };
            });
        }

        public project_tree_response_v1 project_tree(string project_id, string folder_id, int depth, bool a, bool b, bool pretty)
        {
            return Answer("project/v1/tree", () => GlueStore.ProjectTrees.TryGetValue(project_id, out var tree) ? tree : null);
        }

        public model_info_response_v2 model_info(string model_id, string version_id)
        {
            return Answer("model/v1/info", () => Guid.TryParse(model_id, out Guid id) && GlueStore.Models.TryGetValue(id, out var m) ? m : GlueStore.FindModelInfo(model_id, version_id));
        }

        public WebHeaderCollection model_download_header(string model_id, string version_id, string format)
        {
            return Answer("model/v1/download", () =>
            {
                if (!GlueStore.Files.TryGetValue(version_id, out byte[] data))
                {
                    return null;
                }
                var header = new WebHeaderCollection();
                header["Content-Length"] = data.Length.ToString();
                return header;
            });
        }

        /// <summary>The bytes from..to (inclusive) of the model version's file.</summary>
        public byte[] model_download(string model_id, string version_id, string format, long from, long to, string unused)
        {
            return Answer("model/v1/download", () =>
            {
                if (!GlueStore.Files.TryGetValue(version_id, out byte[] d) || from < 0 || to >= d.Length || to < from)
                {
                    return null;
                }
                byte[] part = new byte[to - from + 1];
                Array.Copy(d, from, part, 0, part.Length);
                return part;
            });
        }

        public user_info_response_v1 user_info(string login_name)
        {
            return Answer("user/v1/info", () => GlueStore.Users.TryGetValue(login_name ?? "", out var u) ? u : null);
        }

        /// <summary>Offline tokens come from the sign-in service: a plain stand-in, none is made.</summary>
        public security_generate_offline_token_response_v1 security_generate_offline_token(string request_id, string environment)
        {
            return Answer<security_generate_offline_token_response_v1>("security/v1/generate_offline_token", () => null);
        }

        public bool project_thumbnail_download(string project_id, string path)
        {
            return Thumbnail(project_id, path);
        }

        public bool model_thumbnail_download(string model_id, string path, string version_id)
        {
            return Thumbnail(version_id, path);
        }

        private bool Thumbnail(string id, string path)
        {
            byte[] data = Answer("thumbnail", () => GlueStore.Thumbnails.TryGetValue(id, out byte[] d) ? d : null);
            if (data != null) { File.WriteAllBytes(path, data); }
            return data != null;
        }

        public model_view_create_response_v1 model_view_create(string model_id, bool enable_autosync, bool is_exchange_enabled, string contextual_version_id,
            model_view_info_pelvotor object_data, string description, string name, string view_type, string parent_view_id,
            model_hidden_set hidden_set, model_transparent_set transparent_set, model_color_object_set color_object_set,
            model_selection_set selection_set, model_clip_plane_set clip_plane_set)
        {
            return Answer("model/v1/view_create", () =>
            {
                if (!Guid.TryParse(model_id, out Guid id))
                {
                    return null;
                }
                var node = new model_view_node_pelvotor
                {
                    object_id = Guid.NewGuid().ToString(), model_id = model_id, name = name, type = "VIEW", parent_id = parent_view_id, view_info = object_data, created_date = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss"),
                    hidden_set = hidden_set, transparent_set = transparent_set, color_object_set = color_object_set,
                    selection_set = selection_set, clip_plane_set = clip_plane_set,
                };
                GlueStore.AddView(id, node);
                return new model_view_create_response_v1 { view_id = node.object_id, view = node };
            });
        }

        public model_view_update_response_v1 model_view_update(string object_id, string type, string name, string parent_id)
        {
            return Answer("model/v1/view_update", () =>
            {
                var node = GlueStore.FindView(object_id);
                if (node == null)
                {
                    return null;
                }
                node.name = name;
                GlueStore.MoveView(node, parent_id);
                return new model_view_update_response_v1 { object_id = object_id };
            });
        }
    }
}
