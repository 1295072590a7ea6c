// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcTkTableUtility, how takeoff tables refer to each other
// (the column of a child table that holds its parent's row id) and moving or copying a row under another
// parent.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Takeoff;

namespace Autodesk.Pelvotor.Api.Interop
{
    public static partial class LcTkTableUtility
    {
        private static DocumentTakeoff DocTakeoff { get { return Application.MainDocument.GetTakeoff(); } }

        /// <summary>The column of childTable that holds a row id of parentTable, or null.</summary>
        public static string GetReferenceColumnName(LcTkTableEnum parentTable, LcTkTableEnum childTable)
        {
            switch (childTable)
            {
                case LcTkTableEnum.eITEM_GROUPS:
                case LcTkTableEnum.eITEMS:
                    return parentTable == LcTkTableEnum.eITEM_GROUPS ? "Parent" : null;
                case LcTkTableEnum.eRESOURCE_GROUPS:
                case LcTkTableEnum.eRESOURCES:
                    return parentTable == LcTkTableEnum.eRESOURCE_GROUPS ? "Parent" : null;
                case LcTkTableEnum.LcTkTableStep:
                    return parentTable == LcTkTableEnum.eITEMS ? "ItemId" : null;
                case LcTkTableEnum.StepResource:
                    return parentTable == LcTkTableEnum.LcTkTableStep ? "StepId" : parentTable == LcTkTableEnum.eRESOURCES ? "ResourceId" : null;
                case LcTkTableEnum.eOBJECTS:
                    return parentTable == LcTkTableEnum.eITEMS ? "Parent" : null;
                case LcTkTableEnum.LCTKTABLE_OBJECT_STEP:
                    return parentTable == LcTkTableEnum.eOBJECTS ? "ObjectId" : parentTable == LcTkTableEnum.LcTkTableStep ? "StepId" : null;
                case LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE:
                    return parentTable == LcTkTableEnum.LCTKTABLE_OBJECT_STEP ? "ObjectStepId" : parentTable == LcTkTableEnum.StepResource ? "StepResourceId" : null;
            }
            return null;
        }

        /// <summary>Puts the row under the parent (or at the top when isRoot).</summary>
        public static void Move(PelvotorConnection connection, LcTkTableEnum entityTable, long id, LcTkTableEnum parentTable, long parentId, bool isRoot)
        {
            string column = GetReferenceColumnName(parentTable, entityTable);
            if (column == null)
                return;
            using (var cmd = connection.CreateCommand())
            {
                cmd.CommandText = "UPDATE " + DocTakeoff.ConvertTableEnumToDBTableName(entityTable) + " SET " + column + " = @parent WHERE rowid = @id";
                Add(cmd, "@parent", isRoot ? (object)DBNull.Value : parentId);
                Add(cmd, "@id", id);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>Copies the row, with the rows below it, under the parent (or at the top); the copy's row id.</summary>
        public static long Copy(PelvotorConnection connection, LcTkTableEnum entityTable, long id, LcTkTableEnum parentTable, long parentId, bool isRoot)
        {
            long copy = CopyRow(connection, entityTable, id, GetReferenceColumnName(parentTable, entityTable), isRoot ? (object)DBNull.Value : parentId);
            foreach (var child in new[] { LcTkTableEnum.eITEM_GROUPS, LcTkTableEnum.eITEMS, LcTkTableEnum.LcTkTableStep, LcTkTableEnum.StepResource, LcTkTableEnum.eRESOURCE_GROUPS, LcTkTableEnum.eRESOURCES })
            {
                string column = GetReferenceColumnName(entityTable, child);
                if (column == null || (child == LcTkTableEnum.StepResource && entityTable == LcTkTableEnum.eRESOURCES))
                    continue;
                var ids = new List<long>();
                using (var cmd = connection.CreateCommand())
                {
                    cmd.CommandText = "SELECT rowid FROM " + DocTakeoff.ConvertTableEnumToDBTableName(child) + " WHERE " + column + " = @id";
                    Add(cmd, "@id", id);
                    using (var reader = cmd.ExecuteReader())
                        while (reader.Read())
                            ids.Add(Convert.ToInt64(reader[0]));
                }
                foreach (long childId in ids)
                    Copy(connection, child, childId, entityTable, copy, false);
            }
            return copy;
        }

        private static long CopyRow(PelvotorConnection connection, LcTkTableEnum table, long id, string parentColumn, object parentId)
        {
            string name = DocTakeoff.ConvertTableEnumToDBTableName(table);
            var columns = new List<string>();
            using (var cmd = connection.CreateCommand())
            {
                cmd.CommandText = "SELECT * FROM " + name + " WHERE rowid = @id";
                Add(cmd, "@id", id);
                using (var reader = cmd.ExecuteReader())
                    for (int i = 0; i < reader.FieldCount; i++)
                        if (!string.Equals(reader.GetName(i), "ID", StringComparison.OrdinalIgnoreCase))
                            columns.Add(reader.GetName(i));
            }
            string list = string.Join(", ", columns);
            string select = string.Join(", ", columns.Select(c => c == parentColumn ? "@parent" : c == "CatalogId" ? "NULL" : c));
            using (var cmd = connection.CreateCommand())
            {
                cmd.CommandText = "INSERT INTO " + name + " (" + list + ") SELECT " + select + " FROM " + name + " WHERE rowid = @id; SELECT last_insert_rowid()";
                Add(cmd, "@id", id);
                Add(cmd, "@parent", parentId);
                return Convert.ToInt64(cmd.ExecuteScalar());
            }
        }

        internal static void Add(PelvotorCommand cmd, string name, object value)
        {
            var p = cmd.CreateParameter();
            p.ParameterName = name;
            p.Value = value;
            cmd.Parameters.Add(p);
        }
    }
}
