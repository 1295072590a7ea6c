/*
 * Collects the row ids of visited catalog entities into one TakeoffSelection and records whether
 * item-side or resource-side ids were added. The Entity overload checks the runtime type and
 * passes the entity to one of six typed overloads. Each typed overload skips an entity whose RowId
 * is -1; otherwise it appends the id to the matching list and sets one flag. Item groups, items,
 * steps and step resources set the item flag, while resource groups and resources set the resource
 * flag.
 */
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Common;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Model;

namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Utility
{
    public sealed class DatabaseCatalogImporterRecorder : IImporterVisitor
    {
        public TakeoffSelection Selection = new TakeoffSelection();
        /// <summary>
        /// Set by the four item-side overloads and never cleared, so it reports whether any
        /// item-side id was added since construction.
        /// </summary>
        private bool m_item_selection_updated = false;
        private bool m_resource_selection_updated = false;

        /// <summary>
        /// Tests the types in order and takes the first match; an entity of any other type returns
        /// false and changes nothing.
        /// </summary>
        public bool Visit(Entity entity)
        {
            bool update = false;
            if (entity is ItemGroupEntity)
                update = Visit(entity as ItemGroupEntity);
            else if (entity is ItemEntity)
                update = Visit(entity as ItemEntity);
            else if (entity is StepEntity)
                update = Visit(entity as StepEntity);
            else if (entity is StepResourceEntity)
                update = Visit(entity as StepResourceEntity);

            else if (entity is ResourceGroupEntity)
                update = Visit(entity as ResourceGroupEntity);
            else if (entity is ResourceEntity)
                update = Visit(entity as ResourceEntity);

            return update;
        }

        public bool Visit(ItemGroupEntity entity)
        {
            if (entity.RowId == -1) return false;
            Selection.ItemGroups.Add(entity.RowId);
            m_item_selection_updated = true;
            return true;
        }

        public bool Visit(ItemEntity entity)
        {
            if (entity.RowId == -1) return false;
            Selection.Items.Add(entity.RowId);
            m_item_selection_updated = true;
            return true;
        }

        public bool Visit(StepEntity entity)
        {
            if (entity.RowId == -1) return false;
            Selection.Steps.Add(entity.RowId);
            m_item_selection_updated = true;
            return true;
        }

        public bool Visit(StepResourceEntity entity)
        {
            if (entity.RowId == -1) return false;
            Selection.StepResources.Add(entity.RowId);
            m_item_selection_updated = true;
            return true;
        }

        public bool Visit(ResourceGroupEntity entity)
        {
            if (entity.RowId == -1) return false;
            Selection.ResourceGroups.Add(entity.RowId);
            m_resource_selection_updated = true;
            return true;
        }

        public bool Visit(ResourceEntity entity)
        {
            if (entity.RowId == -1) return false;
            Selection.Resources.Add(entity.RowId);
            m_resource_selection_updated = true;
            return true;
        }

        // Properties:
        public bool ItemSelectionUpdated { get { return m_item_selection_updated; } }
        /// <summary>
        /// Callers read these after visiting to learn which half of Selection gained ids; both stay
        /// false if every visited entity had a RowId of -1.
        /// </summary>
        public bool ResourceSelectionUpdated { get { return m_resource_selection_updated; } }
    }
}
