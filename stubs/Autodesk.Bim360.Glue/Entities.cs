// Stand-in for the BIM 360 Glue client's entity classes (the JSON bodies of the Glue REST API):
// the fields the program reads and writes, named as the program names them.
using System;
using System.Collections.Generic;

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
    }

    public class glue_folder_node
    {
        public string object_id { get; set; }
        public string name { get; set; }
        public string type { get; set; }
        public string version_id { get; set; }
        public int version { get; set; }
        public string is_merged_model { get; set; }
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
        public string is_merged_model { get; set; }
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
    }

    public class model_info_response_v2 : model_base_info
    {
        public model_base_info[] merged_submodels { get; set; }
    }

    public class model_info_response_v1 : model_base_info
    {
        public long object_size { get; set; }
    }

    public class view_model_path_id
    {
        public int model_index { get; set; }
        public string path_id { get; set; }
    }

    public class model_hidden_set { public view_model_path_id[] hidden_objects { get; set; } }
    public class model_selection_set { public view_model_path_id[] selected_objects { get; set; } }
    public class model_transparent_set { public double transparency { get; set; } public view_model_path_id[] transparent_objects { get; set; } }
    public class model_color_object_set { public string color { get; set; } public view_model_path_id[] color_objects { get; set; } }
    public class model_clip_plane_set { public string clip_planes { get; set; } }
    public class document { public string document_id { get; set; } public string name { get; set; } }

    public class model_view_info_pelvotor
    {
        public string camera { get; set; }
        public string viewpoint { get; set; }
    }

    public class model_markup_pelvotor
    {
        public string object_id { get; set; }
        public string model_id { get; set; }
        public string name { get; set; }
        public string modified_date { get; set; }
        public string modified_by_first_name { get; set; }
        public string modified_by_last_name { get; set; }
    }

    public class model_view_node_pelvotor
    {
        public string object_id { get; set; }
        public string model_id { get; set; }
        public string name { get; set; }
        public string type { get; set; }
        public string parent_id { get; set; }
        public int global { get; set; }
        public string view_display_mode { get; set; }
        public string created_date { get; set; }
        public string created_by_first_name { get; set; }
        public string created_by_last_name { get; set; }
        public model_view_info_pelvotor view_info { get; set; }
        public model_hidden_set[] hidden_set { get; set; }
        public model_selection_set[] selection_set { get; set; }
        public model_transparent_set[] transparent_set { get; set; }
        public model_color_object_set[] color_object_set { get; set; }
        public model_clip_plane_set[] clip_plane_set { get; set; }
        public model_markup_pelvotor[] markups { get; set; }
        public model_view_node_pelvotor[] view_tree { get; set; }
    }

    public class model_view_tree_response_v2 : response_base
    {
        public model_view_node_pelvotor[] view_tree { get; set; }
    }

    public class model_view_create_response_v1 : response_base
    {
        public string object_id { get; set; }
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
