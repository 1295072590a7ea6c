using System;
using System.Collections.Generic;
using System.Globalization;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Model;

namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Utility
{
    /// <summary>
    /// Reads takeoff rows into the import/export entities. A row is read with its variables; a null
    /// parent value selects the top-level rows.
    /// </summary>
    public static class DatabaseUtility
    {
        private static DocumentTakeoff DocTakeoff
        {
            // This is read on every access, so it always follows the current main document.
            get { return Application.MainDocument.GetTakeoff(); }
        }

        public static string DoubleToNeutralString(double number)
        {
            // The "R" (round-trip) format with the invariant culture gives text that parses back
            // to the same double on any machine locale. The decimal separator is always '.', so
            // 1.5 is written "1.5" and never "1,5".
            return number.ToString("R", CultureInfo.InvariantCulture);
        }

        /// <summary>The row ids of the table whose column holds the value (IS NULL for null), by row id.</summary>
        public static ICollection<long> SelectIds(string dbTableName, long? value, string columnName)
        {
            var ids = new List<long>();
            using (PelvotorCommand cmd = DocTakeoff.Database.Value.CreateCommand())
            {
                if (value.HasValue)
                {
                    // The value goes in as a parameter. ORDER BY rowid keeps the ids, and so the
                    // export order, stable between runs.
                    cmd.CommandText = "SELECT rowid FROM " + dbTableName + " WHERE " + columnName + " = @value ORDER BY rowid";
                    PelvotorParameter param = cmd.CreateParameter();
                    param.ParameterName = "@value";
                    param.Value = value.Value;
                    cmd.Parameters.Add(param);
                }
                else
                {
                    // A "= @value" comparison never matches NULL, so a null value needs IS NULL.
                    // This is how the top-level rows (null parent) are selected.
                    cmd.CommandText = "SELECT rowid FROM " + dbTableName + " WHERE " + columnName + " IS NULL ORDER BY rowid";
                }
                using (PelvoTorDataReader reader = cmd.ExecuteReader())
                {
                    // Convert.ToInt64 accepts whichever integral type the provider returns for
                    // rowid.
                    while (reader.Read())
                        ids.Add(Convert.ToInt64(reader[0]));
                }
            }
            return ids;
        }

        public static int GetTableCount(string dbTableName)
        {
            using (PelvotorCommand cmd = DocTakeoff.Database.Value.CreateCommand())
            {
                cmd.CommandText = "SELECT COUNT(*) FROM " + dbTableName;
                // Convert.ToInt32 throws OverflowException if the count exceeds int.MaxValue.
                return Convert.ToInt32(cmd.ExecuteScalar());
            }
        }

        public static ItemGroupEntity GetItemGroup(long rowId)
        {
            var table = DocTakeoff.ItemGroups;
            var row = SelectRow(table, rowId);
            return new ItemGroupEntity
            {
                RowId = rowId, Variables = table.SelectVariables(rowId),
                Parent = ToLong(row[table.Parent.Name]), Name = ToText(row[table.Name.Name]),
                Description = ToText(row[table.Description.Name]), WBS = ToText(row[table.WBS.Name]),
                CatalogId = ToGuid(row[table.CatalogId.Name]), Status = ToLong(row[table.Status.Name]),
                Comment = row[table.Comment.Name]
            };
        }

        public static ItemEntity GetItem(long rowId)
        {
            var table = DocTakeoff.Items;
            var row = SelectRow(table, rowId);
            return new ItemEntity
            {
                RowId = rowId, Variables = table.SelectVariables(rowId),
                Parent = ToLong(row[table.Parent.Name]), Name = ToText(row[table.Name.Name]),
                Description = ToText(row[table.Description.Name]), WBS = ToText(row[table.WBS.Name]),
                Transparency = ToDouble(row[table.Transparency.Name]), Color = ToLong(row[table.Color.Name]) ?? 0,
                LineThickness = ToDouble(row[table.LineThickness.Name]),
                CatalogId = ToGuid(row[table.CatalogId.Name]), Status = ToLong(row[table.Status.Name]),
                Comment = row[table.Comment.Name]
            };
        }

        public static StepEntity GetStep(long rowId)
        {
            var table = DocTakeoff.Steps;
            var row = SelectRow(table, rowId);
            return new StepEntity
            {
                RowId = rowId, Variables = table.SelectVariables(rowId),
                ItemId = ToLong(row[table.ItemId.Name]) ?? -1, Name = ToText(row[table.Name.Name]),
                Description = ToText(row[table.Description.Name]), CatalogId = ToGuid(row[table.CatalogId.Name]),
                Comment = row[table.Comment.Name]
            };
        }

        /// <summary>The step resource, with the catalog id of the resource it uses.</summary>
        public static StepResourceEntity GetStepResource(long rowId)
        {
            var table = DocTakeoff.StepResources;
            var row = SelectRow(table, rowId);
            // A null resource id becomes -1, the "no row" marker. A negative id skips the
            // Resources lookup, and ResourceCatalogId is then Guid.Empty.
            long resourceId = ToLong(row[table.ResourceId.Name]) ?? -1;
            var resource = resourceId < 0 ? null : SelectRow(DocTakeoff.Resources, resourceId);
            return new StepResourceEntity
            {
                RowId = rowId, Variables = table.SelectVariables(rowId),
                StepId = ToLong(row[table.StepId.Name]) ?? -1, ResourceId = resourceId,
                Description = ToText(row[table.Description.Name]), CatalogId = ToGuid(row[table.CatalogId.Name]),
                ResourceCatalogId = resource == null ? Guid.Empty : ToGuid(resource[DocTakeoff.Resources.CatalogId.Name]),
                Comment = row[table.Comment.Name]
            };
        }

        public static ResourceGroupEntity GetResourceGroup(long rowId)
        {
            var table = DocTakeoff.ResourceGroups;
            var row = SelectRow(table, rowId);
            return new ResourceGroupEntity
            {
                RowId = rowId, Variables = table.SelectVariables(rowId),
                Parent = ToLong(row[table.Parent.Name]), Name = ToText(row[table.Name.Name]),
                Description = ToText(row[table.Description.Name]), RBS = ToText(row[table.RBS.Name]),
                CatalogId = ToGuid(row[table.CatalogId.Name]), Comment = row[table.Comment.Name]
            };
        }

        public static ResourceEntity GetResource(long rowId)
        {
            var table = DocTakeoff.Resources;
            var row = SelectRow(table, rowId);
            return new ResourceEntity
            {
                RowId = rowId, Variables = table.SelectVariables(rowId),
                Parent = ToLong(row[table.Parent.Name]), Name = ToText(row[table.Name.Name]),
                Description = ToText(row[table.Description.Name]), RBS = ToText(row[table.RBS.Name]),
                CatalogId = ToGuid(row[table.CatalogId.Name]), Comment = row[table.Comment.Name]
            };
        }

        public static ObjectEntity GetObject(long rowId)
        {
            var table = DocTakeoff.Objects;
            var row = SelectRow(table, rowId);
            // An empty or missing Guid column is stored as null on the entity, not as Guid.Empty.
            Guid modelItemId = ToGuid(row[table.ModelItemId.Name]);
            Guid viewpointId = ToGuid(row[table.SavedViewpointId.Name]);
            return new ObjectEntity
            {
                RowId = rowId, Variables = table.SelectVariables(rowId),
                Parent = ToLong(row[table.Parent.Name]) ?? -1, WBS = ToText(row[table.WBS.Name]),
                ModelItemId = modelItemId == Guid.Empty ? (Guid?)null : modelItemId,
                SavedViewpointId = viewpointId == Guid.Empty ? (Guid?)null : viewpointId,
                SheetId = ToLong(row[table.SheetId.Name]), Status = ToLong(row[table.Status.Name]),
                Comment = row[table.Comment.Name]
            };
        }

        public static ObjectStepEntity GetObjectStep(long rowId)
        {
            var table = DocTakeoff.ObjectSteps;
            var row = SelectRow(table, rowId);
            return new ObjectStepEntity
            {
                RowId = rowId, Variables = table.SelectVariables(rowId),
                ObjectId = ToLong(row[table.ObjectId.Name]) ?? -1, StepId = ToLong(row[table.StepId.Name]) ?? -1
            };
        }

        public static ObjectResourceEntity GetObjectResource(long rowId)
        {
            var table = DocTakeoff.ObjectResources;
            var row = SelectRow(table, rowId);
            return new ObjectResourceEntity
            {
                RowId = rowId, Variables = table.SelectVariables(rowId),
                ObjectStepId = ToLong(row[table.ObjectStepId.Name]) ?? -1,
                StepResourceId = ToLong(row[table.StepResourceId.Name]) ?? -1
            };
        }

        private static Dictionary<string, object> SelectRow(TakeoffTable table, long rowId)
        {
            // The comparer ignores case, so the table's column Name matches the reader's column
            // name even if the case differs.
            var row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            using (PelvotorCommand cmd = DocTakeoff.Database.Value.CreateCommand())
            {
                cmd.CommandText = "SELECT * FROM " + table.DbTableName + " WHERE rowid = @rowid";
                PelvotorParameter param = cmd.CreateParameter();
                param.ParameterName = "@rowid";
                param.Value = rowId;
                cmd.Parameters.Add(param);
                using (PelvoTorDataReader reader = cmd.ExecuteReader())
                {
                    // Only the first match is read. An unknown rowid leaves the dictionary empty,
                    // so the callers' first row[...] lookup throws KeyNotFoundException.
                    if (reader.Read())
                    {
                        for (int i = 0; i < reader.FieldCount; i++)
                            row[reader.GetName(i)] = reader[i];
                    }
                }
            }
            return row;
        }

        private static string ToText(object value)
        {
            // Both null and DBNull map to null, so an empty column and a missing key read the
            // same.
            return value == null || value is DBNull ? null : value.ToString();
        }

        private static long? ToLong(object value)
        {
            // The invariant culture matters only when the column holds text. Numeric values
            // convert directly.
            return value == null || value is DBNull ? (long?)null : Convert.ToInt64(value, CultureInfo.InvariantCulture);
        }

        private static double ToDouble(object value)
        {
            return value == null || value is DBNull ? 0.0 : Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        private static Guid ToGuid(object value)
        {
            if (value == null || value is DBNull) return Guid.Empty;
            if (value is Guid) return (Guid)value;
            // new Guid(byte[]) needs exactly 16 bytes and throws ArgumentException otherwise.
            if (value is byte[]) return new Guid((byte[])value);
            Guid guid;
            // Text that is not a Guid yields Guid.Empty instead of throwing.
            return Guid.TryParse(value.ToString(), out guid) ? guid : Guid.Empty;
        }
    }
}
