using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using System.Data;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;


namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Excel
{
    /// <summary>
    /// Cache of the Object table.
    /// </summary>
    public class ObjectTableCache
    {
        /// <summary>
        /// Initializes the pelvotor data adapter.
        /// </summary>
        /// <param name="connection">The pelvotor connection.</param>
        private PelvotorDataAdapter GetAdapterFromConnection(PelvotorConnection connection)
        {
            PelvotorCommand cmd = new PelvotorCommand(connection);
            return new PelvotorDataAdapter(cmd);
        }

        /// <summary>
        /// Gets the columns which value are inputted by user.
        /// </summary>
        public List<TakeoffVariableDefinition> InputColumns
        {
            get { return m_inputColumns; }
        }

        /// <summary>
        /// Gets the object data table.
        /// </summary>
        public DataTable ObjectDataTable
        {
            get { return m_objectDataTable; }
        }

        /// <summary>
        /// Gets the relation between object resource to object step.
        /// </summary>
        public Dictionary<long, long> ObjectResourceToObjectStepRelation
        {
            get { return m_objectResourceToObjectStepRelation; }
        }

        /// <summary>
        /// Gets the relation between object step to object.
        /// </summary>
        public Dictionary<long, long> ObjectStepToObjectRelation
        {
            get { return m_objectStepToObjectRelation; }
        }

        /// <summary>
        /// Relation between object resource to object step
        /// </summary>
        private Dictionary<long, long> m_objectResourceToObjectStepRelation = new Dictionary<long, long>();

        /// <summary>
        /// Relation between object step to object
        /// </summary>
        private Dictionary<long, long> m_objectStepToObjectRelation = new Dictionary<long, long>();

        /// <summary>
        /// The object data table 
        /// </summary>
        private DataTable m_objectDataTable = new DataTable();

        /// <summary>
        /// The columns which value are inputted by user.
        /// </summary>
        private List<TakeoffVariableDefinition> m_inputColumns = new List<TakeoffVariableDefinition>();

        /// <summary>
        /// The object table cache constructor.
        /// </summary>
        public ObjectTableCache()
        {
            // Input columns are read first; the three caches then load independently from the same
            // document database.
            m_inputColumns = CommonUtilities.GetInputColumns();
            StoreObjectTableInMemory();
            // Both relation maps must be filled before any lookup, because GetRelatedObjectID
            // indexes them directly and throws on an unknown id.
            FindObjectIDForObjectStep();
            FindObjectStepIDForObjectResource();
        }


        /// <summary>
        /// Gets the document takeoff.
        /// </summary>
        protected DocumentTakeoff DocTakeoff
        {
            get
            {
                return DocumentExtensions.GetTakeoff(Autodesk.Pelvotor.Api.Application.MainDocument);
            }
        }

        /// <summary>
        /// Store the object table in memory.
        /// </summary>
        private void StoreObjectTableInMemory()
        {
            //Query all data of object table.
            string commandText = "SELECT * FROM TK_Object";
            using (PelvotorConnection connection = Autodesk.Pelvotor.Api.Application.MainDocument.Database.Value)
            {
                PelvotorDataAdapter pelvotorDataAdapter = GetAdapterFromConnection(connection);
                pelvotorDataAdapter.SelectCommand.CommandText = commandText;
                pelvotorDataAdapter.Fill(m_objectDataTable);

                //Sets object ID as the primery key.
                DataColumn[] PrimaryKeyColumns = new DataColumn[1];
                // Rows.Find in the lookups below requires this primary key on the object row id
                // column.
                int idColumnIndex = m_objectDataTable.Columns.IndexOf(DocTakeoff.Objects.RowId.Name);
                PrimaryKeyColumns[0] = m_objectDataTable.Columns[idColumnIndex];
                m_objectDataTable.PrimaryKey = PrimaryKeyColumns;
            }
        }

        /// <summary>
        /// Finds object step id for object resource.
        /// </summary>
        private void FindObjectStepIDForObjectResource()
        {
            string commandText = "SELECT {0}, {1} FROM {2}";
            commandText = string.Format(commandText, DocTakeoff.ObjectResources.RowId.Name,DocTakeoff.ObjectResources.ObjectStepId.Name, DocTakeoff.ObjectResources.DbTableName);
            using (PelvotorConnection connection = Autodesk.Pelvotor.Api.Application.MainDocument.Database.Value)
            {
                PelvotorCommand cmd = connection.CreateCommand();
                cmd.CommandText = commandText;
                using (PelvoTorDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read() == true)
                    {
                        // Add throws if the same resource id appears twice, so the table's row ids
                        // are expected to be unique.
                        m_objectResourceToObjectStepRelation.Add((long)reader[DocTakeoff.ObjectResources.RowId.Name], (long)reader[DocTakeoff.ObjectResources.ObjectStepId.Name]);
                    }
                }
            }
        }

        /// <summary>
        /// Finds object id for object step. 
        /// </summary>
        private void FindObjectIDForObjectStep()
        {
            string commandText = "SELECT {0}, {1} FROM {2}";
            commandText = string.Format(commandText, DocTakeoff.ObjectSteps.RowId.Name, DocTakeoff.ObjectSteps.ObjectId.Name, DocTakeoff.ObjectSteps.DbTableName);
            using (PelvotorConnection connection = Autodesk.Pelvotor.Api.Application.MainDocument.Database.Value)
            {
                PelvotorCommand cmd = connection.CreateCommand();
                cmd.CommandText = commandText;
                using (PelvoTorDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read() == true)
                    {
                        m_objectStepToObjectRelation.Add((long)reader[DocTakeoff.ObjectSteps.RowId.Name], (long)reader[DocTakeoff.ObjectSteps.ObjectId.Name]);
                    }
                }
            }

        }

        /// <summary>
        /// Gets the related object id from object table enum and id.
        /// </summary>
        /// <param name="table">The value indicates object table.</param>
        /// <param name="id">The unique id of the object table.</param>
        private long GetRelatedObjectID(LcTkTableEnum table, long id)
        {
            long objectId = -1;
            // An object resource resolves in two hops, resource to step to object; the table value
            // is rewritten so the step branch below handles the second hop.
            if (table == LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE)
            {
                long objectStepId = m_objectResourceToObjectStepRelation[id];
                table = LcTkTableEnum.LCTKTABLE_OBJECT_STEP;
                id = objectStepId;
            }
            if (table == LcTkTableEnum.LCTKTABLE_OBJECT_STEP)
            {
                objectId = m_objectStepToObjectRelation[id];
            }
            // Any other table kind returns -1, which Rows.Find then does not match.
            return objectId;
        }

        /// <summary>
        /// Gets the cached object row from object table enum and id.
        /// </summary>
        /// <param name="table">The value indicates object table.</param>
        /// <param name="id">The unique id of the object table.</param>
        /// <param name="objectId">Receives the id of the related object.</param>
        public DataRow GetInputColumnsValue(LcTkTableEnum table, long id, ref long objectId)
        {
            DataRow columnValue = null;
            objectId = GetRelatedObjectID(table, id);
            // Returns null when no cached object row has this id.
            columnValue = m_objectDataTable.Rows.Find(objectId);
            return columnValue;
        }      


        /// <summary>
        /// Gets the cache WBS object from object table enum and id.
        /// </summary>
        /// <param name="table">The value indicates object table.</param>
        /// <param name="id">The unique id of the object table.</param>
        public string GetWBS(LcTkTableEnum table, long id)
        {
            long objectId = GetRelatedObjectID(table, id);
            DataRow row = m_objectDataTable.Rows.Find(objectId);
            // Like GetComment, a missing row yields an empty string.
            if (row == null)
            {
                return string.Empty;
            }
            return row[DocTakeoff.Objects.WBS.Name].ToString();
        }

        /// <summary>
        /// Gets the comment of cache object from object table enum and id.
        /// </summary>
        /// <param name="table">The value indicates object table.</param>
        /// <param name="id">The unique id of the object table.</param>
        public string GetComment(LcTkTableEnum table, long id)
        {
            long objectId = GetRelatedObjectID(table, id);
            DataRow row = m_objectDataTable.Rows.Find(objectId);
            if (row != null)
            {
                // The comment is stored as bytes; a null or non-byte value yields an empty string.
                byte[] commentObject = row[DocTakeoff.Objects.Comment.Name] as byte[];

                if (commentObject != null)
                {
                    return SheetBase.GetComment(commentObject);
                }
            }
            return string.Empty;
        }
    }
}
