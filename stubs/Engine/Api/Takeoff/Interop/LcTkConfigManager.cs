// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcTkConfigManager, the engine's keeper of the takeoff
// configuration and of the objects' model refresh status. Plain: the project carries no configuration file of
// its own (none is embedded on export); an embedded one is compatible when it is a Workbook XML.
using System;
using System.Xml;
using Autodesk.Pelvotor.Api.Takeoff;

namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcTkConfigManager
    {
        private static readonly LcTkConfigManager s_instance = new LcTkConfigManager();

        public static LcTkConfigManager Instance { get { return s_instance; } }

        private static DocumentTakeoff DocTakeoff { get { return Application.MainDocument.GetTakeoff(); } }

        /// <summary>The path of a temporary file holding the project's configuration, or null when there is none.</summary>
        public string GetTempConfigFile()
        {
            return null;
        }

        public bool ValidateConfigFileCompatible(string fileName, out string errorMessage)
        {
            errorMessage = null;
            try
            {
                var doc = new XmlDocument();
                doc.Load(fileName);
                if (doc.DocumentElement != null && doc.DocumentElement.Name == "Workbook")
                    return true;
            }
            catch (XmlException e)
            {
                errorMessage = e.Message;
                return false;
            }
            errorMessage = Application.Resources.TryGetString("TakeoffPlugin_Catalog_Incompatible") ?? string.Empty;
            return false;
        }

        /// <summary>The comments the configuration keeps on a row (plain: it keeps none).</summary>
        public void GetCommentList(LcTkConfigTableEnum table, long rowId, CommentCollection comments)
        {
        }

        public bool IsDatabaseLoaded()
        {
            return true;
        }

        /// <summary>Clears every object's model refresh status, so the next refresh works all of them out again.</summary>
        public void FastCleanObjectModelRefreshStatus()
        {
            using (var cmd = DocTakeoff.Database.Value.CreateCommand())
            {
                cmd.CommandText = "UPDATE " + DocTakeoff.Objects.DbTableName + " SET " + DocTakeoff.Objects.Status.Name + " = NULL";
                cmd.ExecuteNonQuery();
            }
        }

        public void FastUpdateObjectModelRefreshStatusColumn(long rowId, ModelRefreshStatus status)
        {
            using (var cmd = DocTakeoff.Database.Value.CreateCommand())
            {
                cmd.CommandText = "UPDATE " + DocTakeoff.Objects.DbTableName + " SET " + DocTakeoff.Objects.Status.Name + " = @status WHERE rowid = @id";
                var p = cmd.CreateParameter();
                p.ParameterName = "@status";
                p.Value = (long)status;
                cmd.Parameters.Add(p);
                p = cmd.CreateParameter();
                p.ParameterName = "@id";
                p.Value = rowId;
                cmd.Parameters.Add(p);
                cmd.ExecuteNonQuery();
            }
        }
    }
}
