// Stand-in for the BIM 360 Glue server's data: an in-memory store that a test or try fills in and
// the client stand-ins (GlueRESTAPI, IGlueClient) answer from. Nothing is canned: what is not put in
// is not there.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Bim360.Glue.Entities;
using Autodesk.Bim360.Glue.Entities.V3;

namespace Autodesk.Bim360.Glue
{
    public static class GlueStore
    {
        public static readonly object Sync = new object();
        /// <summary>The accounts (companies) the signed-in user belongs to.</summary>
        public static List<user_company> Companies = new List<user_company>();
        /// <summary>Projects by account (company) id.</summary>
        public static Dictionary<string, List<project_info>> Projects = new Dictionary<string, List<project_info>>();
        /// <summary>Folder trees by project id.</summary>
        public static Dictionary<string, project_tree_response_v1> ProjectTrees = new Dictionary<string, project_tree_response_v1>();
        /// <summary>Model information by model id (a model in a project's folder tree is known too: FindModelInfo).</summary>
        public static Dictionary<Guid, model_info_response_v2> Models = new Dictionary<Guid, model_info_response_v2>();
        /// <summary>Merged model information by merged model id.</summary>
        public static Dictionary<Guid, merged_model_info_detailed> MergedModels = new Dictionary<Guid, merged_model_info_detailed>();
        /// <summary>Shared view trees by model id.</summary>
        public static Dictionary<Guid, List<model_view_node_pelvotor>> ViewTrees = new Dictionary<Guid, List<model_view_node_pelvotor>>();
        /// <summary>What GET requests by path answer (e.g. field properties); lists are paged by the request hints.</summary>
        public static Dictionary<string, object> Resources = new Dictionary<string, object>();
        /// <summary>Users by login name.</summary>
        public static Dictionary<string, user_info_response_v1> Users = new Dictionary<string, user_info_response_v1>();
        /// <summary>Model and nwf files by version id, thumbnails by project or model version id.</summary>
        public static Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        public static Dictionary<string, byte[]> Thumbnails = new Dictionary<string, byte[]>();
        /// <summary>The token of the signed-in user; null: nobody is signed in (sign-in is a plain stand-in).</summary>
        public static string AuthToken;
        public static string UserId;
        /// <summary>The address of the local replacement server (GlueServer) the program's own HTTP calls go to.</summary>
        public static string BaseUrl = "http://127.0.0.1:0";
        /// <summary>The requests the clients made, path by path, in order.</summary>
        public static List<string> Requests = new List<string>();

        public static void Clear()
        {
            lock (Sync)
            {
                Companies.Clear(); Projects.Clear(); ProjectTrees.Clear(); Models.Clear(); MergedModels.Clear();
                ViewTrees.Clear(); Resources.Clear(); Requests.Clear(); Files.Clear(); Thumbnails.Clear(); Users.Clear();
                AuthToken = null; UserId = null;
            }
        }

        /// <summary>Adds a view (or view folder) under its parent_id ("@root" or none: the top of the model's tree).</summary>
        public static void AddView(Guid modelId, model_view_node_pelvotor node)
        {
            lock (Sync)
            {
                if (!ViewTrees.TryGetValue(modelId, out var roots))
                {
                    ViewTrees[modelId] = roots = new List<model_view_node_pelvotor>();
                }
                var parent = string.IsNullOrEmpty(node.parent_id) || node.parent_id == "@root" ? null : FindView(node.parent_id);
                if (parent == null)
                {
                    roots.Add(node);
                }
                else
                {
                    parent.folder_contents = (parent.folder_contents ?? new model_view_node_pelvotor[0]).Concat(new[] { node }).ToArray();
                }
            }
        }

        public static model_view_node_pelvotor FindView(string objectId)
        {
            lock (Sync)
            {
                return ViewTrees.Values.SelectMany(r => r).SelectMany(Flatten).FirstOrDefault(v => v.object_id == objectId);
            }
        }

        /// <summary>Removes a view from wherever it stands; true if it stood.</summary>
        public static bool DeleteView(string objectId)
        {
            lock (Sync)
            {
                var node = FindView(objectId);
                if (node == null)
                {
                    return false;
                }
                foreach (var roots in ViewTrees.Values)
                {
                    roots.Remove(node);
                    foreach (var v in roots.SelectMany(Flatten).Where(v => v.folder_contents != null && v.folder_contents.Contains(node)).ToList())
                    {
                        v.folder_contents = v.folder_contents.Where(c => c != node).ToArray();
                    }
                }
                return true;
            }
        }

        public static void MoveView(model_view_node_pelvotor node, string parentId)
        {
            lock (Sync)
            {
                Guid modelId = ViewTrees.First(kv => kv.Value.SelectMany(Flatten).Contains(node)).Key;
                DeleteView(node.object_id);
                node.parent_id = parentId;
                AddView(modelId, node);
            }
        }

        /// <summary>The information of a model that stands in a project's folder tree (its latest version; a version given must be it); null when none does.</summary>
        public static model_info_response_v2 FindModelInfo(string modelId, string versionId)
        {
            lock (Sync)
            {
                foreach (var folder in ProjectTrees.Values.SelectMany(t => t.folder_tree ?? new glue_folder_node[0]).SelectMany(FlattenFolders))
                {
                    var n = (folder.folder_contents ?? new glue_folder_node[0]).FirstOrDefault(c => c.object_id == modelId && c.type == "MODEL");
                    if (n != null && (versionId == null || versionId == n.version_id))
                    {
                        return new model_info_response_v2 { model_id = n.object_id, model_version_id = n.version_id, model_name = n.name, parent_folder_id = folder.object_id,
                            is_merged_model = n.is_merged_model, model_version = n.version, file_parsed_status = n.file_parsed_status, created_date = n.created_date,
                            modified_date = n.modified_date, created_by_first_name = n.created_by_first_name, created_by_last_name = n.created_by_last_name };
                    }
                }
                return null;
            }
        }

        private static IEnumerable<glue_folder_node> FlattenFolders(glue_folder_node node)
        {
            return new[] { node }.Concat((node.folder_contents ?? new glue_folder_node[0]).Where(c => c.type == "FOLDER").SelectMany(FlattenFolders));
        }

        private static IEnumerable<model_view_node_pelvotor> Flatten(model_view_node_pelvotor node)
        {
            yield return node;
            foreach (var child in node.folder_contents ?? new model_view_node_pelvotor[0])
            {
                foreach (var v in Flatten(child)) { yield return v; }
            }
        }

        internal static void Log(string path)
        {
            lock (Sync) { Requests.Add(path); }
        }
    }
}
