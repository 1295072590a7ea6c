/*
 * Maps the two REST model descriptions, the v2 model info response and the base model info, onto
 * the local Model entity. Both overloads copy the same fields, URL-decode the name, mark the entry
 * as not a folder and cast the parse status; they differ in how published and synchronized are
 * read, and only the v2 overload fills SubModelsCount.
 */
using Autodesk.Bim360.Glue.Entities;
using Autodesk.Pelvotor.Bim360.Equipment.Entities;
using System.Linq;
using System.Web;

namespace Autodesk.Pelvotor.Bim360.Equipment.Rest
{
    class ModelConvertor
    {
        public static Model Convert(model_info_response_v2 modelInfo)
        {
            var model = new Model();
            // model_version_id goes into ID and model_id into VersionId;
            // AddBIM360PropertiesToModel parses both back into GUIDs.
            model.ID = modelInfo.model_version_id;
            model.Name = HttpUtility.UrlDecode(modelInfo.model_name);
            model.ParentId = modelInfo.parent_folder_id;
            model.IsFolder = false;
            // IsMerged is a plain bool, so this resolves to the int overload of ParseBoolFromRest,
            // where any nonzero value is true.
            model.IsMerged = RestHelper.ParseBoolFromRest(modelInfo.is_merged_model);
            model.VersionId = modelInfo.model_id; 
            model.ModifiedBy = modelInfo.modified_by;
            model.ModifyDate = RestHelper.ParseDateTimeFromRest(modelInfo.modified_date);
            model.CreatedBy = modelInfo.created_by;
            model.CreatedDate = RestHelper.ParseDateTimeFromRest(modelInfo.created_date);
            model.VersionCount = modelInfo.model_version;
            // published arrives as numeric text: "1" parses to 1 and then true, "0" to false; null
            // text becomes 0 and so false, and non-numeric text throws.
            model.IsPublished = RestHelper.ParseBoolFromRest(RestHelper.ParseIntFromRest(modelInfo.published));
            model.IsSynchronized = RestHelper.ParseBoolFromRest(RestHelper.ParseIntFromRest(modelInfo.synchronized));
            model.FileParseStatus = (FileParsedStatus)modelInfo.file_parsed_status;

            // merged_submodels is only counted for merged models; elsewhere SubModelsCount keeps
            // its default of 0.
            if (model.IsMerged)
            {
                model.SubModelsCount = modelInfo.merged_submodels.Count();
            }

            return model;
        }

        /// <summary>
        /// This overload never sets SubModelsCount, so a model built here always takes the
        /// single-model path in AddBIM360PropertiesToModel.
        /// </summary>
        public static Model Convert(model_base_info modelInfo)
        {
            var model = new Model();
            model.ID = modelInfo.model_version_id;
            model.Name = HttpUtility.UrlDecode(modelInfo.model_name);
            model.ParentId = modelInfo.parent_folder_id;
            model.IsFolder = false;
            model.IsMerged = RestHelper.ParseBoolFromRest(modelInfo.is_merged_model);
            model.VersionId = modelInfo.model_id;
            model.ModifiedBy = modelInfo.modified_by;
            model.ModifyDate = RestHelper.ParseDateTimeFromRest(modelInfo.modified_date);
            model.CreatedBy = modelInfo.created_by;
            model.CreatedDate = RestHelper.ParseDateTimeFromRest(modelInfo.created_date);						
            model.VersionCount = modelInfo.model_version;
            model.IsPublished = RestHelper.ParseBoolFromRest(modelInfo.published);
            model.IsSynchronized = RestHelper.ParseBoolFromRest(modelInfo.synchronized);
            model.FileParseStatus = (FileParsedStatus)modelInfo.file_parsed_status;
            return model;
        }
    }
}
