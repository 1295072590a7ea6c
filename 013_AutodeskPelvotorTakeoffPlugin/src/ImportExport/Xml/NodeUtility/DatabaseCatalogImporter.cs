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
    /// catalog id the database already holds is not written again; its children go under the row that
    /// is there. Each written entity gets its row id and is shown to the visitors.
    /// </summary>
    public class DatabaseCatalogImporter : IDatabaseImporter
    {
        private readonly List<IImporterVisitor> m_visitors = new List<IImporterVisitor>();
        private readonly ITestEntityExistInDatabase m_exist_test = new TestEntityExistInDatabaseByCatalogId();
        private Progress m_progress;
        private int m_total;
        private int m_done;

        private static DocumentTakeoff DocTakeoff
        {
            get { return Application.MainDocument.GetTakeoff(); }
        }

        public bool ContainsValidImport(TakeoffNode root)
        {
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
            m_total = root.RootNodes.Sum(n => Count(n));
            foreach (var node in root.RootNodes.OfType<ResourceGroupNode>()) Import(node, (long?)null);
            foreach (var node in root.RootNodes.OfType<ResourceNode>()) Import(node, (long?)null);
            foreach (var node in root.RootNodes.OfType<ItemGroupNode>()) Import(node, (long?)null);
            foreach (var node in root.RootNodes.OfType<ItemNode>()) Import(node, (long?)null);
        }

        public void Import(ItemGroupNode itemGroup, long? parentId)
        {
            var entity = (ItemGroupEntity)itemGroup.Entity;
            var table = DocTakeoff.ItemGroups;
            entity.Parent = parentId;
            long id = Write(entity, () => new Dictionary<string, object>
            {
                { table.Parent.Name, parentId }, { table.Name.Name, entity.Name }, { table.Description.Name, entity.Description },
                { table.WBS.Name, entity.WBS }, { table.CatalogId.Name, entity.CatalogId }
            });
            foreach (var child in itemGroup.Children.OfType<ItemGroupNode>()) Import(child, (long?)id);
            foreach (var child in itemGroup.Children.OfType<ItemNode>()) Import(child, (long?)id);
        }

        public void Import(ItemNode item, long? parentId)
        {
            var entity = (ItemEntity)item.Entity;
            var table = DocTakeoff.Items;
            entity.Parent = parentId;
            long id = Write(entity, () => new Dictionary<string, object>
            {
                { table.Parent.Name, parentId }, { table.Name.Name, entity.Name }, { table.Description.Name, entity.Description },
                { table.WBS.Name, entity.WBS }, { table.Transparency.Name, entity.Transparency }, { table.Color.Name, entity.Color },
                { table.LineThickness.Name, entity.LineThickness }, { table.CatalogId.Name, entity.CatalogId }
            });
            foreach (var child in item.Children.OfType<StepNode>()) Import(child, id);
            foreach (var child in item.Children.OfType<ObjectNode>()) Import(child, id);
        }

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
            long id = Write(entity, () => new Dictionary<string, object>
            {
                { table.ItemId.Name, ItemId }, { table.Name.Name, entity.Name }, { table.Description.Name, entity.Description },
                { table.CatalogId.Name, entity.CatalogId }
            });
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
            long id = Write(entity, () => new Dictionary<string, object>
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
            Write(entity, () => new Dictionary<string, object>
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
            Write(entity, () => new Dictionary<string, object>
            {
                { table.StepId.Name, stepId }, { table.ResourceId.Name, resourceId }, { table.Description.Name, entity.Description },
                { table.CatalogId.Name, entity.CatalogId }
            });
        }

        public void Import(ObjectResourceNode objectResource, long objectStepId, long stepResourceId)
        {
        }

        /// <summary>The row of the entity's catalog id when the database holds it, else a new row.</summary>
        private long Write(Entity entity, Func<Dictionary<string, object>> fields)
        {
            long id;
            if (m_exist_test.Test(entity, out id))
            {
                entity.RowId = id;
                Progressed();
                return id;
            }
            return Insert(entity, fields());
        }

        private long Insert(Entity entity, Dictionary<string, object> fields)
        {
            TakeoffTable table = entity.GetTakeoffTable();
            using (PelvotorCommand cmd = DocTakeoff.Database.Value.CreateCommand())
            {
                var names = fields.Keys.ToList();
                cmd.CommandText = "INSERT INTO " + table.DbTableName + " (" + string.Join(", ", names) + ") VALUES ("
                    + string.Join(", ", names.Select((n, i) => "@p" + i)) + "); SELECT last_insert_rowid()";
                for (int i = 0; i < names.Count; i++)
                {
                    PelvotorParameter param = cmd.CreateParameter();
                    param.ParameterName = "@p" + i;
                    param.Value = fields[names[i]] ?? DBNull.Value;
                    cmd.Parameters.Add(param);
                }
                entity.RowId = Convert.ToInt64(cmd.ExecuteScalar());
            }
            if (entity.Variables != null)
                table.UpdateVariables(entity.RowId, entity.Variables);
            foreach (var visitor in m_visitors)
                visitor.Visit(entity);
            Progressed();
            return entity.RowId;
        }

        private void Progressed()
        {
            m_done++;
            if (m_progress != null && m_total > 0)
            {
                m_progress.Update((double)m_done / m_total);
                if (m_progress.IsCanceled)
                    throw new ActionCancelled(string.Empty);
            }
        }

        private static int Count(NodeBase node)
        {
            return 1 + node.Children.Sum(c => Count(c));
        }
    }
}
