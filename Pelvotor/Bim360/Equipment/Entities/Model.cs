/*
 * Holds one entry of a model listing as plain state: identifiers, name, folder and merge flags,
 * parse status, version count, author and date stamps, and publish and sync flags. Every member
 * except Name, Extension and ToString stores and returns its field unchanged; those three derive
 * their text from the stored name or ID. ModelConvertor fills an instance from a REST response,
 * putting model_version_id in ID and model_id in VersionId, and BIM360FieldIntegrator reads
 * VersionId, ID, IsMerged and SubModelsCount to decide where fetched properties go.
 */
using System;
using System.IO;

namespace Autodesk.Pelvotor.Bim360.Equipment.Entities
{
    public class Model
    {
        private string _id;
        /// <summary>
        /// ParentId, VersionId, ModifiedBy and CreatedBy start as empty strings, so a new Model
        /// read before filling gives "" for them while ID and FileUnits give null.
        /// </summary>
        private string _parentId = string.Empty;
        private string _name;
        private bool? _isFolder;
        private bool _isMerged;
        private FileParsedStatus _fileParsedStatus;
        private int? _versionCount;

        private string _versionId = string.Empty;
        private string _fileUnits;
        private string _modify_by = string.Empty;
        private DateTime? _modify_date;
        private string _created_by = string.Empty;
        private DateTime? _created_date;

        public Model()
        {
        }

        public string ID
        {
            get => _id;
            set => _id = value;
        }

        public string ParentId
        {
            get => _parentId;
            set => _parentId = value;
        }

        public string Name
        {
            // Merged models and folders return the stored name as is; anything else loses its
            // directory part and last extension, so "Plant.Level1.rvt" gives "Plant.Level1". The
            // comparison IsFolder == true treats a null IsFolder as not a folder.
            get => IsMerged || IsFolder == true ? _name : Path.GetFileNameWithoutExtension(_name);
            set => _name = value; 
        }

        /// <summary>
        /// The last extension with its dot, lower-cased, so "Plant.RVT" gives ".rvt"; merged models
        /// always report an empty extension.
        /// </summary>
        public string Extension => IsMerged ? "" : Path.GetExtension(_name).ToLower();

        public bool? IsFolder
        {
            get => _isFolder; 
            set => _isFolder = value;
        }

        public bool IsMerged
        {
            get => _isMerged;
            set => _isMerged = value;
        }

        public FileParsedStatus FileParseStatus
        {
            get => _fileParsedStatus;
            set => _fileParsedStatus = value;
        }

        public int? VersionCount
        {
            get => _versionCount;
            set => _versionCount = value; 
        }

        public string FileUnits
        {
            get => _fileUnits; 
            set => _fileUnits = value;
        }

        public string VersionId
        {
            get => _versionId;
            set => _versionId = value;
        }
            
        public string ModifiedBy
        {
            get => _modify_by;
            set => _modify_by = value;
        }

        public DateTime? ModifyDate
        {
            get => _modify_date;
            set => _modify_date = value;
        }
        
        public string CreatedBy
        {
            get => _created_by;
            set => _created_by = value;
        }

        public DateTime? CreatedDate
        {
            get => _created_date;
            set => _created_date = value;
        }
        
        private bool _isPublished;
        public bool IsPublished
        {
            get => _isPublished; 
            set => _isPublished = value;
        }

        private bool _isSynchronized = false;
        public bool IsSynchronized
        {
            get => _isSynchronized; 
            set => _isSynchronized = value;
        }

        private int _subModelsCount;
        /// <summary>
        /// Set only for merged models and stays 0 otherwise; a value above 1 sends the integrator
        /// down its merged-model path.
        /// </summary>
        public int SubModelsCount
        {
            get => _subModelsCount;
            set => _subModelsCount = value;
        }

        /// <summary>
        /// The string form of an instance is its ID, which ModelConvertor fills with the model
        /// version id.
        /// </summary>
        public override string ToString()
        {
            return ID;
        }
    }
}
