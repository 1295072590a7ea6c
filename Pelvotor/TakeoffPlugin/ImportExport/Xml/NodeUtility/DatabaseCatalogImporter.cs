using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Common;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Model;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Node;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Utility;

namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.NodeUtility
{
    /// <summary>
    /// Writes a parsed catalog (TakeoffNode tree) into the takeoff database, inside the caller's
    /// transaction: resource groups and resources first, so that step resources find the resource
    /// their ResourceCatalogId names, then item groups, items, steps and step resources. A row whose
    /// catalog id the database already holds (or, for a row with none, one with none under the same parent
    /// with the same name) is not written again; its children go under the row that is there. When that row
    /// has other values, the Resolver settles it: replace its values, keep it, or cancel the import. Each
    /// written entity gets its row id and is shown to the visitors.
    /// </summary>
    public class DatabaseCatalogImporter : IDatabaseImporter
    {
        /// <summary>
        /// Each visitor is shown every inserted row and every row replaced through the Resolver.
        /// </summary>
        private readonly List<IImporterVisitor> m_visitors = new List<IImporterVisitor>();
        /// <summary>
        /// First match for an imported row: an existing row with the same catalog id.
        /// </summary>
        private readonly ITestEntityExistInDatabase m_exist_test = new TestEntityExistInDatabaseByCatalogId();
        private Progress m_progress;
        /// <summary>
        /// m_total counts every node in the tree and m_done the rows written or matched. Progress
        /// is m_done / m_total.
        /// </summary>
        private int m_total;
        private int m_done;

        private static DocumentTakeoff DocTakeoff
        {
            get { return Application.MainDocument.GetTakeoff(); }
        }

        /// <summary>Settles an imported row that the database holds with other values; a message box by default.</summary>
        public IResolveCatalogItemConflict Resolver { get; set; } = new ResolveCatalogItemConflict();

        public bool ContainsValidImport(TakeoffNode root)
        {
            // A null root, or one with no root nodes, holds nothing to import.
            return root != null && root.RootNodes.Count > 0;
        }

        public void AddVisitor(IImporterVisitor visitor)
        {
            m_visitors.Add(visitor);
        }

        public void Import(TakeoffNode root, Progress progress)
        {
            m_progress = progress;
            m_done = 0;
            // Example: one item group holding two items, each with one step, counts 1 + 2 × (1 +
            // 1) = 5.
            m_total = root.RootNodes.Sum(n => Count(n));
            // Resources must be written before items, because each step resource looks its
            // resource up by catalog id in the database. Root nodes of any other type are skipped.
            foreach (var node in root.RootNodes.OfType<ResourceGroupNode>()) Import(node, (long?)null);
            foreach (var node in root.RootNodes.OfType<ResourceNode>()) Import(node, (long?)null);
            foreach (var node in root.RootNodes.OfType<ItemGroupNode>()) Import(node, (long?)null);
            foreach (var node in root.RootNodes.OfType<ItemNode>()) Import(node, (long?)null);
        }

        public void Import(ItemGroupNode itemGroup, long? parentId)
        {
            var entity = (ItemGroupEntity)itemGroup.Entity;
            var table = DocTakeoff.ItemGroups;
            // The parent is set on the entity before Write, so it matches the row's Parent value
            // and visitors see it.
            entity.Parent = parentId;
            long id = Write(entity, table.Parent.Name, table.Name.Name, new Dictionary<string, object>
            {
                { table.Parent.Name, parentId }, { table.Name.Name, entity.Name }, { table.Description.Name, entity.Description },
                { table.WBS.Name, entity.WBS }, { table.CatalogId.Name, entity.CatalogId }
            });
            // Child groups are written before the group's items.
            foreach (var child in itemGroup.Children.OfType<ItemGroupNode>()) Import(child, (long?)id);
            foreach (var child in itemGroup.Children.OfType<ItemNode>()) Import(child, (long?)id);
        }

        public void Import(ItemNode item, long? parentId)
        {
            var entity = (ItemEntity)item.Entity;
            var table = DocTakeoff.Items;
            entity.Parent = parentId;
            long id = Write(entity, table.Parent.Name, table.Name.Name, new Dictionary<string, object>
            {
                { table.Parent.Name, parentId }, { table.Name.Name, entity.Name }, { table.Description.Name, entity.Description },
                { table.WBS.Name, entity.WBS }, { table.Transparency.Name, entity.Transparency }, { table.Color.Name, entity.Color },
                { table.LineThickness.Name, entity.LineThickness }, { table.CatalogId.Name, entity.CatalogId }
            });
            foreach (var child in item.Children.OfType<StepNode>()) Import(child, id);
            foreach (var child in item.Children.OfType<ObjectNode>()) Import(child, id);
        }

        /// <summary>
        /// Objects always go to Insert and are never matched against existing rows.
        /// </summary>
        public void Import(ObjectNode objectNode, long parentId)
        {
            var entity = (ObjectEntity)objectNode.Entity;
            var table = DocTakeoff.Objects;
            entity.Parent = parentId;
            Insert(entity, new Dictionary<string, object>
            {
                { table.Parent.Name, parentId }, { table.WBS.Name, entity.WBS }, { table.ModelItemId.Name, entity.ModelItemId },
                { table.SavedViewpointId.Name, entity.SavedViewpointId }, { table.SheetId.Name, entity.SheetId }, { table.Status.Name, entity.Status }
            });
        }

        public void Import(StepNode step, long ItemId)
        {
            var entity = (StepEntity)step.Entity;
            var table = DocTakeoff.Steps;
            entity.ItemId = ItemId;
            long id = Write(entity, table.ItemId.Name, table.Name.Name, new Dictionary<string, object>
            {
                { table.ItemId.Name, ItemId }, { table.Name.Name, entity.Name }, { table.Description.Name, entity.Description },
                { table.CatalogId.Name, entity.CatalogId }
            });
            // A step resource whose ResourceCatalogId matches no resource row is skipped and adds
            // no progress.
            foreach (var child in step.Children.OfType<StepResourceNode>())
            {
                long resourceId;
                var resource = ((StepResourceEntity)child.Entity).ResourceCatalogId;
                if (TestCatalogIdExistInDatabase.Default.TestIfIdExistInDatabase(DocTakeoff.Resources.DbTableName, DocTakeoff.Resources.CatalogId.Name, resource, out resourceId))
                    Import(child, id, resourceId);
            }
        }

        public void Import(ObjectStepNode objectStep, long objectId, long stepId)
        {
        }

        public void Import(ResourceGroupNode resourceGroup, long? parentId)
        {
            var entity = (ResourceGroupEntity)resourceGroup.Entity;
            var table = DocTakeoff.ResourceGroups;
            entity.Parent = parentId;
            long id = Write(entity, table.Parent.Name, table.Name.Name, new Dictionary<string, object>
            {
                { table.Parent.Name, parentId }, { table.Name.Name, entity.Name }, { table.Description.Name, entity.Description },
                { table.RBS.Name, entity.RBS }, { table.CatalogId.Name, entity.CatalogId }
            });
            foreach (var child in resourceGroup.Children.OfType<ResourceGroupNode>()) Import(child, (long?)id);
            foreach (var child in resourceGroup.Children.OfType<ResourceNode>()) Import(child, (long?)id);
        }

        public void Import(ResourceNode resource, long? parentId)
        {
            var entity = (ResourceEntity)resource.Entity;
            var table = DocTakeoff.Resources;
            entity.Parent = parentId;
            Write(entity, table.Parent.Name, table.Name.Name, new Dictionary<string, object>
            {
                { table.Parent.Name, parentId }, { table.Name.Name, entity.Name }, { table.Description.Name, entity.Description },
                { table.RBS.Name, entity.RBS }, { table.CatalogId.Name, entity.CatalogId }
            });
        }

        public void Import(StepResourceNode stepResource, long stepId, long resourceId)
        {
            var entity = (StepResourceEntity)stepResource.Entity;
            var table = DocTakeoff.StepResources;
            entity.StepId = stepId;
            entity.ResourceId = resourceId;
            // Step resources are keyed by step id and resource id in place of parent and name when
            // no catalog id matches.
            Write(entity, table.StepId.Name, table.ResourceId.Name, new Dictionary<string, object>
            {
                { table.StepId.Name, stepId }, { table.ResourceId.Name, resourceId }, { table.Description.Name, entity.Description },
                { table.CatalogId.Name, entity.CatalogId }
            });
        }

        public void Import(ObjectResourceNode objectResource, long objectStepId, long stepResourceId)
        {
        }

        /// <summary>
        /// The row that stands for the entity (found by its catalog id, or for an entity with none, a row with
        /// none and the same key values: its parent and name), its values settled by the Resolver when they
        /// differ; else a new row.
        /// </summary>
        private long Write(Entity entity, string parentColumn, string nameColumn, Dictionary<string, object> values)
        {
            long id;
            // Catalog id is tried first, then the match for rows without a catalog id.
            if (m_exist_test.Test(entity, out id) || FindWithoutCatalogId(entity, values, parentColumn, nameColumn, out id))
            {
                // The entity takes the existing row's id, so Differs and Update address that row
                // and the children are attached to it.
                entity.RowId = id;
                if (Differs(entity, values))
                {
                    object name;
                    // Column names come from the Items table for every table. A row with no Name
                    // value, such as a step resource, is named by its Description.
                    if (!values.TryGetValue(DocTakeoff.Items.Name.Name, out name))
                        name = values[DocTakeoff.Items.Description.Name];
                    // Without the resource string, the message is just the name.
                    string message = string.Format(Application.Resources.TryGetString("TakeoffPlugin_Catalog_Import_Conflict") ?? "{0}", name);
                    // Any result other than Replace or Cancel keeps the stored row unchanged.
                    // Cancel throws, ending the whole import inside the caller's transaction.
                    switch (Resolver.ResolveConflict(message, Application.Resources.TryGetString("TakeoffPlugin_Catalog_Import_Catalog_Caption")))
                    {
                        case CatalogItemConflictResult.Replace:
                            Update(entity, values);
                            break;
                        case CatalogItemConflictResult.Cancel:
                            throw new CatalogConflictCancelException(Convert.ToString(name));
                    }
                }
                // A matched row counts toward progress. Visitors see it only if Replace updated
                // it.
                Progressed();
                return id;
            }
            return Insert(entity, values);
        }

        /// <summary>For an entity with no catalog id: the row with none (null or empty) and the entity's parent and name.</summary>
        private static bool FindWithoutCatalogId(Entity entity, Dictionary<string, object> values, string parentColumn, string nameColumn, out long id)
        {
            // id is -1 whenever no row is found.
            id = -1;
            string catalogId = DocTakeoff.Items.CatalogId.Name;
            // Only a boxed Guid.Empty counts as having no catalog id; any other value, null
            // included, returns false here.
            if (!Guid.Empty.Equals(values[catalogId]))
                return false;
            using (PelvotorCommand cmd = DocTakeoff.Database.Value.CreateCommand())
            {
                // IS treats NULL as equal to NULL, so a root row with a NULL parent matches a null
                // parentId.
                cmd.CommandText = "SELECT ID FROM " + entity.GetTakeoffTable().DbTableName + " WHERE (" + catalogId + " IS NULL OR " + catalogId + " = @empty) AND "
                    + parentColumn + " IS @parent AND " + nameColumn + " IS @name";
                // A stored catalog id counts as missing when it is either NULL or Guid.Empty.
                AddParameter(cmd, "@empty", Guid.Empty);
                AddParameter(cmd, "@parent", values[parentColumn]);
                AddParameter(cmd, "@name", values[nameColumn]);
                object row = cmd.ExecuteScalar();
                if (row == null || row is DBNull)
                    return false;
                id = Convert.ToInt64(row);
                return true;
            }
        }

        /// <summary>Whether the entity's row holds other values (its catalog id aside) or other variable formulas or units.</summary>
        private static bool Differs(Entity entity, Dictionary<string, object> values)
        {
            TakeoffTable table = entity.GetTakeoffTable();
            // The catalog id is left out: a catalog id match has it equal anyway, and a match
            // without one may hold NULL against Guid.Empty.
            var names = values.Keys.Where(n => n != DocTakeoff.Items.CatalogId.Name).ToList();
            using (PelvotorCommand cmd = DocTakeoff.Database.Value.CreateCommand())
            {
                cmd.CommandText = "SELECT " + string.Join(", ", names) + " FROM " + table.DbTableName + " WHERE ID = @id";
                AddParameter(cmd, "@id", entity.RowId);
                using (PelvoTorDataReader reader = cmd.ExecuteReader())
                {
                    // The row exists, because its id was just found.
                    reader.Read();
                    // Values are compared as text, so types that differ but print the same are
                    // equal: long 5 and int 5 both give "5". NULL and DBNull both give null.
                    if (names.Where((n, i) => Text(reader[i]) != Text(values[n])).Any())
                        return true;
                }
            }
            if (entity.Variables == null)
                return false;
            TakeoffVariableCollection stored = table.SelectVariables(entity.RowId);
            // Zip pairs variables by position and stops at the shorter list, so extra variables on
            // either side are not compared.
            return entity.Variables.Zip(stored, (a, b) => a.Formula != b.Formula || a.IsUnitsNull != b.IsUnitsNull || a.Units != b.Units).Any(d => d);
        }

        private static string Text(object value)
        {
            // Invariant culture, so 0.5 reads "0.5" whatever the current culture.
            return value == null || value is DBNull ? null : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>Writes the entity's values (and variables) over its row.</summary>
        private void Update(Entity entity, Dictionary<string, object> values)
        {
            TakeoffTable table = entity.GetTakeoffTable();
            var names = values.Keys.ToList();
            using (PelvotorCommand cmd = DocTakeoff.Database.Value.CreateCommand())
            {
                // Parameters are numbered in key order: keys Parent and Name give "SET Parent =
                // @p0, Name = @p1".
                cmd.CommandText = "UPDATE " + table.DbTableName + " SET " + string.Join(", ", names.Select((n, i) => n + " = @p" + i)) + " WHERE ID = @id";
                for (int i = 0; i < names.Count; i++)
                    AddParameter(cmd, "@p" + i, values[names[i]]);
                AddParameter(cmd, "@id", entity.RowId);
                cmd.ExecuteNonQuery();
            }
            if (entity.Variables != null)
                table.UpdateVariables(entity.RowId, entity.Variables);
            foreach (var visitor in m_visitors)
                visitor.Visit(entity);
        }

        private static void AddParameter(PelvotorCommand cmd, string name, object value)
        {
            PelvotorParameter param = cmd.CreateParameter();
            param.ParameterName = name;
            // ADO.NET parameters need DBNull.Value to write SQL NULL.
            param.Value = value ?? DBNull.Value;
            cmd.Parameters.Add(param);
        }

        private long Insert(Entity entity, Dictionary<string, object> fields)
        {
            TakeoffTable table = entity.GetTakeoffTable();
            using (PelvotorCommand cmd = DocTakeoff.Database.Value.CreateCommand())
            {
                var names = fields.Keys.ToList();
                // last_insert_rowid() in the same command returns the new row's ID as the scalar
                // result.
                cmd.CommandText = "INSERT INTO " + table.DbTableName + " (" + string.Join(", ", names) + ") VALUES ("
                    + string.Join(", ", names.Select((n, i) => "@p" + i)) + "); SELECT last_insert_rowid()";
                for (int i = 0; i < names.Count; i++)
                    AddParameter(cmd, "@p" + i, fields[names[i]]);
                entity.RowId = Convert.ToInt64(cmd.ExecuteScalar());
            }
            // Variables are written only after the row id is known.
            if (entity.Variables != null)
                table.UpdateVariables(entity.RowId, entity.Variables);
            foreach (var visitor in m_visitors)
                visitor.Visit(entity);
            // Progress is counted after the row and its visitors, so a cancel here throws with the
            // row already written.
            Progressed();
            return entity.RowId;
        }

        private void Progressed()
        {
            m_done++;
            // Without a progress object, or with m_total at 0, there is no division and no cancel
            // check.
            if (m_progress != null && m_total > 0)
            {
                m_progress.Update((double)m_done / m_total);
                if (m_progress.IsCanceled)
                    throw new ActionCancelled(string.Empty);
            }
        }

        private static int Count(NodeBase node)
        {
            // A node counts itself and all its descendants.
            return 1 + node.Children.Sum(c => Count(c));
        }
    }
}
