// Stand-in for the BIM 360 Glue client's entity classes (the JSON bodies of the Glue REST API):
// the fields the program reads and writes, named as the program names them.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Autodesk.Bim360.Glue.Entities
{
    public class response_base
    {
        public string message { get; set; }
        public int status { get; set; }
    }

    public class user_company
    {
        public string company_id { get; set; }
        public string company_guid { get; set; }
        public string company_name { get; set; }
        public string user_type { get; set; }
    }

    public class user_company_list
    {
        public int company_count { get; set; }
        public user_company[] list { get; set; }
    }

    public class security_authenticate_response_v1 : response_base
    {
        public string auth_token { get; set; }
        public string user_id { get; set; }
        public user_company_list company_list { get; set; }
    }

    public class project_info
    {
        public string project_id { get; set; }
        public string project_name { get; set; }
        public string company_id { get; set; }
    }

    public class project_list_response_v1 : response_base
    {
        public int page_size { get; set; }
        public int page { get; set; }
        public project_info[] project_list { get; set; }
        public int more_pages { get; set; }
    }

    public class glue_folder_node
    {
        public string object_id { get; set; }
        public string name { get; set; }
        public string type { get; set; }
        public string version_id { get; set; }
        public int version { get; set; }
        public int is_merged_model { get; set; }
        public int file_parsed_status { get; set; }
        public string created_date { get; set; }
        public string modified_date { get; set; }
        public string created_by_first_name { get; set; }
        public string created_by_last_name { get; set; }
        public glue_folder_node[] folder_contents { get; set; }
    }

    public class project_tree_response_v1 : response_base
    {
        public string project_id { get; set; }
        public string company_id { get; set; }
        public glue_folder_node[] folder_tree { get; set; }
    }

    public class model_base_info
    {
        public string model_id { get; set; }
        public string model_version_id { get; set; }
        public string model_name { get; set; }
        public string parent_folder_id { get; set; }
        public int is_merged_model { get; set; }
        public string modified_by { get; set; }
        public string modified_date { get; set; }
        public string created_by { get; set; }
        public string created_date { get; set; }
        public int model_version { get; set; }
        public int published { get; set; }
        public int synchronized { get; set; }
        public int file_parsed_status { get; set; }
    }

    public class model_info_response_v2 : response_base
    {
        public string model_id { get; set; }
        public string model_version_id { get; set; }
        public string model_name { get; set; }
        public string parent_folder_id { get; set; }
        public int is_merged_model { get; set; }
        public string modified_by { get; set; }
        public string modified_date { get; set; }
        public string created_by { get; set; }
        public string created_date { get; set; }
        public string created_by_first_name { get; set; }
        public string created_by_last_name { get; set; }
        public int model_version { get; set; }
        public string published { get; set; }
        public string synchronized { get; set; }
        public int file_parsed_status { get; set; }
        public model_base_info[] merged_submodels { get; set; }
    }

    public class user_info_response_v1 : response_base
    {
        public string login_name { get; set; }
        public string first_name { get; set; }
        public string last_name { get; set; }
    }

    public class security_generate_offline_token_response_v1 : response_base
    {
        public string offline_token { get; set; }
        public string token_hash { get; set; }
    }

    public class view_model_path_id
    {
        public string model_id { get; set; }
        public string path_id { get; set; }
    }

    public class color_object
    {
        public view_model_path_id model_path_id { get; set; }
        public double red { get; set; }
        public double green { get; set; }
        public double blue { get; set; }
    }

    public class model_hidden_set { public Collection<view_model_path_id> hidden_objects { get; set; } }
    public class model_selection_set { public Collection<view_model_path_id> selected_objects { get; set; } }
    public class model_transparent_set
    {
        public Collection<view_model_path_id> transparent_objects { get; set; }
        public Collection<view_model_path_id> isolated_objects { get; set; }
    }
    public class model_color_object_set { public Collection<color_object> color_objects { get; set; } }
    /// <summary>Kept as the JSON the viewer wrote (the planes are the viewer's, not the client's).</summary>
    public class model_clip_plane_set : Newtonsoft.Json.Linq.JObject { }
    public class document { public string document_id { get; set; } public string name { get; set; } }
    /// <summary>The camera as the viewer wrote it (JSON).</summary>
    public class model_view_info_pelvotor : Newtonsoft.Json.Linq.JObject { }

    public class model_markup_pelvotor
    {
        public string object_id { get; set; }
        public string model_id { get; set; }
        public string name { get; set; }
        public string modified_date { get; set; }
        public string modified_by_first_name { get; set; }
        public string modified_by_last_name { get; set; }
    }

    /// <summary>A node of a model's view tree: a "FOLDER" (with folder_contents) or a "VIEW".</summary>
    public class model_view_node_pelvotor
    {
        public string object_id { get; set; }
        public string model_id { get; set; }
        public string name { get; set; }
        public string type { get; set; }
        public string parent_id { get; set; }
        public string global { get; set; }
        public string view_display_mode { get; set; }
        public string created_date { get; set; }
        public string created_by_first_name { get; set; }
        public string created_by_last_name { get; set; }
        public model_view_info_pelvotor view_info { get; set; }
        public model_hidden_set hidden_set { get; set; }
        public model_selection_set selection_set { get; set; }
        public model_transparent_set transparent_set { get; set; }
        public model_color_object_set color_object_set { get; set; }
        public model_clip_plane_set clip_plane_set { get; set; }
        public model_markup_pelvotor[] markups { get; set; }
        public model_view_node_pelvotor[] folder_contents { get; set; }
    }

    public class model_view_tree_info_pelvotor
    {
        public string model_id { get; set; }
        public model_view_node_pelvotor[] view_tree { get; set; }
    }

    public class model_view_tree_response_v2 : response_base
    {
        public model_view_node_pelvotor[] view_tree { get; set; }
        public model_view_tree_info_pelvotor[] merged_submodels { get; set; }
    }

    public class model_view_create_response_v1 : response_base
    {
        public string view_id { get; set; }
        public model_view_node_pelvotor view { get; set; }
    }

    public class model_view_update_response_v1 : response_base
    {
        public string object_id { get; set; }
    }

    public class model_view_delete_response_v1 : response_base
    {
        public string[] view_ids { get; set; }
    }
}

namespace Autodesk.Bim360.Glue.Entities.V1 { internal static class NamespaceV1 { } }
