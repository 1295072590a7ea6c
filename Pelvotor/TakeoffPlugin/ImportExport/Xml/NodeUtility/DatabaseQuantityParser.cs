/*
 * Extends the catalog parser so the tree also holds quantity rows: objects under items, object
 * steps under steps, and object resources under step resources. ParseDatabase and the base Parse
 * methods call the virtual methods, so overriding ParseItem, ParseStep and ParseStepResource adds
 * these children at every level. Each override first lets the base build the usual children and
 * then adds its own. GetNodeCount adds the three extra tables so the progress total covers these
 * extra nodes.
 */
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Node;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Utility;

namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.NodeUtility
{
    public class DatabaseQuantityParser : DatabaseCatalogParser
    {
        public override ItemNode ParseItem(long rowId)
        {
            // The base call has already built the steps, through this class's ParseStep, and has
            // counted the item. Its objects are therefore counted after the item rather than
            // before it.
            var itemNode = base.ParseItem(rowId);

            ICollection<long> itemIds = DatabaseUtility.SelectIds(DocTakeoff.Objects.DbTableName, rowId,
                                                                 DocTakeoff.Objects.Parent.Name);

            // The list is typed as NodeBase so the existing step nodes can be appended after the
            // objects.
            var objectNodes = new List<NodeBase>();
            foreach (var objectId in itemIds)
            {
                ObjectNode node = this.ParseObject(objectId);
                objectNodes.Add(node);
                // Objects are linked through Parent here. They reach Children only through the
                // reorder below.
                node.Parent = itemNode;
            }

            // Items expect all the objects before the steps,
            // so create a new list in the order we expect and use that for the children
            if (objectNodes.Count != 0)
            {
                // For example, children [S1, S2] with objects [O1, O2] become [O1, O2, S1, S2].
                // With no objects, the children are left exactly as the base built them.
                objectNodes.AddRange(itemNode.Children);
                itemNode.Children.Clear();
                itemNode.Children.AddRange(objectNodes);
            }

            return itemNode;
        }

        public override StepNode ParseStep(long rowId)
        {
            var stepNode = base.ParseStep(rowId);

            ICollection<long> objectStepIds = DatabaseUtility.SelectIds(DocTakeoff.ObjectSteps.DbTableName, rowId,
                                                                        DocTakeoff.ObjectSteps.StepId.Name);

            var objectStepNodes = new List<NodeBase>();
            foreach (var objectStepId in objectStepIds)
            {
                ObjectStepNode node = this.ParseObjectStep(objectStepId);
                // ParseObjectStep is this class's override, so the node is never null here.
                node.Step = stepNode;
                objectStepNodes.Add(node);
            }

            // Steps expect all the object steps before the step resources,
            // so create a new list in the order we expect and use that for the children
            if (objectStepNodes.Count != 0)
            {
                // For example, step resources [R1] with object steps [OS1] become [OS1, R1].
                objectStepNodes.AddRange(stepNode.Children);
                stepNode.Children.Clear();
                stepNode.Children.AddRange(objectStepNodes);
            }

            return stepNode;
        }

        public override StepResourceNode ParseStepResource(long rowId)
        {
            var stepResourceNode = base.ParseStepResource(rowId);

            var objectResourceIds = DatabaseUtility.SelectIds(DocTakeoff.ObjectResources.DbTableName, rowId,
                                                             DocTakeoff.ObjectResources.StepResourceId.Name);

            // The base step resource adds no children, so the object resources become its only
            // children, in selection order.
            foreach (var objectResourceId in objectResourceIds)
            {
                var objectResourceNode = this.ParseObjectResource(objectResourceId);
                objectResourceNode.StepResource = stepResourceNode;
                stepResourceNode.Children.Add(objectResourceNode);
            }

            return stepResourceNode;
        }


        /// <summary>
        /// Objects are leaves: only the entity is loaded and counted, and no child rows are
        /// selected.
        /// </summary>
        public override ObjectNode ParseObject(long rowId)
        {
            ObjectNode objectNode = new ObjectNode();

            var @object = DatabaseUtility.GetObject(rowId);
            objectNode.Entity = @object;

            this.IncrementAndUpdateProgress();

            return objectNode;
        }

        public override ObjectStepNode ParseObjectStep(long rowId)
        {
            ObjectStepNode objectStepNode = new ObjectStepNode();

            var objectStep = DatabaseUtility.GetObjectStep(rowId);
            objectStepNode.Entity = objectStep;

            this.IncrementAndUpdateProgress();

            return objectStepNode;
        }

        public override ObjectResourceNode ParseObjectResource(long rowId)
        {
            ObjectResourceNode objectResourceNode = new ObjectResourceNode();

            var objectResource = DatabaseUtility.GetObjectResource(rowId);
            objectResourceNode.Entity = objectResource;

            this.IncrementAndUpdateProgress();

            return objectResourceNode;
        }

        /// <summary>
        /// Adds the three quantity tables to the catalog total. This matches the extra
        /// IncrementAndUpdateProgress calls in the three leaf overrides in this class.
        /// </summary>
        protected override int GetNodeCount()
        {
            // Get the base count for the catalog tables
            int count = base.GetNodeCount();

            count += DatabaseUtility.GetTableCount(DocTakeoff.Objects.DbTableName);
            count += DatabaseUtility.GetTableCount(DocTakeoff.ObjectSteps.DbTableName);
            count += DatabaseUtility.GetTableCount(DocTakeoff.ObjectResources.DbTableName);

            return count;
        }
    }
}
