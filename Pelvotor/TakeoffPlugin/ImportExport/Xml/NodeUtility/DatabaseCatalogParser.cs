/*
 * Builds an in-memory node tree from the main document's takeoff tables. ParseDatabase resets the
 * progress state, then starts one subtree from each top-level item group, item, resource group and
 * resource. Each Parse method loads its row's entity, recurses into the child rows selected by a
 * parent or foreign-key column, links each child back to its parent, and then bumps the shared
 * progress counter. All Parse methods are virtual, so a derived parser can extend any level of the
 * tree. Cancelling the progress aborts the whole recursion by throwing ActionCancelled.
 */
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Common;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Node;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Utility;

namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.NodeUtility
{
    public class DatabaseCatalogParser : IDatabaseParser
    {
        /// <summary>
        /// Holds the number of nodes parsed so far in the current run. Every Parse method shares it
        /// through IncrementAndUpdateProgress, and only ParseDatabase resets it.
        /// </summary>
        protected int m_current_node_count;

        public virtual TakeoffNode ParseDatabase(Progress progress)
        {
            // Progress state is set before any Parse call because each Parse method reports
            // through it. Calling Parse methods directly, without ParseDatabase, leaves
            // ShowProgress null and keeps the count from the previous run.
            this.ShowProgress = progress;
            this.m_current_node_count = 0;
            // The total is computed up front from table row counts so that each parsed node can
            // report a fraction of the whole.
            this.TotalNodeCount       = this.GetNodeCount();

            TakeoffNode takeoffRootNode = new TakeoffNode();

            // A null parent id asks for rows without a parent, so only top-level item groups start
            // a subtree here. Nested groups are reached by recursion in ParseItemgroup.
            ICollection<long> rowIds =
                DatabaseUtility.SelectIds(DocTakeoff.ItemGroups.DbTableName, null,
                                          DocTakeoff.ItemGroups.Parent.Name);

            foreach (long rowId in rowIds)
            {
                takeoffRootNode.RootNodes.Add(this.ParseItemgroup(rowId));
            }

            // Items whose parent is null sit directly under the root. Grouped items are reached
            // through their group instead.
            rowIds = DatabaseUtility.SelectIds(DocTakeoff.Items.DbTableName, null, DocTakeoff.Items.Parent.Name);

            foreach (long rowId in rowIds)
            {
                takeoffRootNode.RootNodes.Add(this.ParseItem(rowId));
            }

            // Resource groups and resources follow the same root-then-recurse pattern as item
            // groups and items. They come after them in RootNodes.
            rowIds = DatabaseUtility.SelectIds(DocTakeoff.ResourceGroups.DbTableName, null,
                                               DocTakeoff.ResourceGroups.Parent.Name);

            foreach (long rowId in rowIds)
            {
                takeoffRootNode.RootNodes.Add(this.ParseResourceGroup(rowId));
            }

            rowIds = DatabaseUtility.SelectIds(DocTakeoff.Resources.DbTableName, null,
                                               DocTakeoff.Resources.Parent.Name);

            foreach (long rowId in rowIds)
            {
                takeoffRootNode.RootNodes.Add(this.ParseResource(rowId));
            }

            return takeoffRootNode;
        }

        /// <summary>
        /// Builds the tree depth first. Sub-groups are added before items, so a group's Children
        /// list holds all nested groups first and then its items.
        /// </summary>
        public virtual ItemGroupNode ParseItemgroup(long rowId)
        {
            ItemGroupNode itemGroupNode = new ItemGroupNode();
            var           itemGroup     = DatabaseUtility.GetItemGroup(rowId);
            itemGroupNode.Entity = itemGroup;

            var itemGroupTable = itemGroup.GetTakeoffTable() as ItemGroupTable;

            ICollection<long> subitemgroup_rowIds = DatabaseUtility.SelectIds(
                itemGroupTable.DbTableName,
                rowId, itemGroupTable.Parent.Name);

            foreach (long rowId_item in subitemgroup_rowIds)
            {
                ItemGroupNode node = this.ParseItemgroup(rowId_item);
                itemGroupNode.Children.Add(node);
                // The back-link is set only after the child is fully built, so nothing inside the
                // child's own parsing can rely on its Parent.
                node.Parent = itemGroupNode;
            }

            ICollection<long> item_rowIds = DatabaseUtility.SelectIds(DocTakeoff.Items.DbTableName,
                                                                      rowId,
                                                                      DocTakeoff.Items.Parent.Name);
            foreach (long rowId_item in item_rowIds)
            {
                ItemNode node = this.ParseItem(rowId_item);
                itemGroupNode.Children.Add(node);
                node.Parent = itemGroupNode;
            }

            // A node is counted only after all its descendants, so the progress counter advances
            // in post-order.
            this.IncrementAndUpdateProgress();

            return itemGroupNode;
        }

        /// <summary>
        /// Steps are selected by the item id column rather than a parent column. ParseStep is
        /// virtual, so a derived parser can extend every step built here.
        /// </summary>
        public virtual ItemNode ParseItem(long rowId)
        {
            ItemNode itemNode = new ItemNode();
            var      item     = DatabaseUtility.GetItem(rowId);
            itemNode.Entity = item;

            var step_rowIds = DatabaseUtility.SelectIds(DocTakeoff.Steps.DbTableName, rowId,
                                                        DocTakeoff.Steps.ItemId.Name);

            foreach (long id in step_rowIds)
            {
                StepNode node = this.ParseStep(id);
                itemNode.Children.Add(node);
                node.Item = itemNode;
            }

            this.IncrementAndUpdateProgress();

            return itemNode;
        }

        /// <summary>
        /// The base class never calls this and returns null. Object nodes appear only when a
        /// derived parser overrides it and calls it.
        /// </summary>
        public virtual ObjectNode ParseObject(long rowId)
        {
            return null;
        }

        public virtual StepNode ParseStep(long rowId)
        {
            var stepNode = new StepNode();

            var step = DatabaseUtility.GetStep(rowId);
            stepNode.Entity = step;

            // Step resources are selected by their step id column.
            ICollection<long> rowIds = DatabaseUtility.SelectIds(DocTakeoff.StepResources.DbTableName, rowId,
                                                                 DocTakeoff.StepResources.StepId.Name);

            foreach (var itemId in rowIds)
            {
                StepResourceNode node = this.ParseStepResource(itemId);
                stepNode.Children.Add(node);
                node.Step = stepNode;
            }

            this.IncrementAndUpdateProgress();

            return stepNode;
        }

        /// <summary>
        /// Returns null here. Nothing in the base class calls it.
        /// </summary>
        public virtual ObjectStepNode ParseObjectStep(long rowId)
        {
            return null;
        }

        public virtual ResourceGroupNode ParseResourceGroup(long rowId)
        {
            ResourceGroupNode  resourceGroupNode = new ResourceGroupNode();
            var                resourceGroup     = DatabaseUtility.GetResourceGroup(rowId);
            resourceGroupNode.Entity = resourceGroup;

            ICollection<long> rowIds_resourceGroup = DatabaseUtility.SelectIds(
                DocTakeoff.ResourceGroups.DbTableName,
                rowId, DocTakeoff.ResourceGroups.Parent.Name);

            foreach (long rowId_resourceGroup in rowIds_resourceGroup)
            {
                ResourceGroupNode node = this.ParseResourceGroup(rowId_resourceGroup);
                resourceGroupNode.Children.Add(node);
                node.Parent = resourceGroupNode;
            }

            ICollection<long> rowIds_resource = DatabaseUtility.SelectIds(DocTakeoff.Resources.DbTableName,
                                                                          rowId,
                                                                          DocTakeoff.Resources.Parent.Name);

            foreach (long rowId_resource in rowIds_resource)
            {
                ResourceNode node = this.ParseResource(rowId_resource);
                resourceGroupNode.Children.Add(node);
                node.Parent = resourceGroupNode;
            }
            this.IncrementAndUpdateProgress();

            return resourceGroupNode;
        }

        /// <summary>
        /// Resources are leaves: no child rows are selected, so the entity is only loaded and
        /// counted.
        /// </summary>
        public virtual ResourceNode ParseResource(long rowId)
        {
            ResourceNode resourceNode = new ResourceNode();
            var          resource     = DatabaseUtility.GetResource(rowId);
            resourceNode.Entity = resource;

            this.IncrementAndUpdateProgress();

            return resourceNode;
        }

        public virtual StepResourceNode ParseStepResource(long rowId)
        {
            var stepResourceNode = new StepResourceNode();

            var stepResource = DatabaseUtility.GetStepResource(rowId);
            stepResourceNode.Entity = stepResource;

            this.IncrementAndUpdateProgress();

            return stepResourceNode;
        }

        /// <summary>
        /// Returns null here. Nothing in the base class calls it.
        /// </summary>
        public virtual ObjectResourceNode ParseObjectResource(long rowId)
        {
            return null;
        }


        /// <summary>
        /// Resolved from Application.MainDocument on every access, so the parser reads whichever
        /// document is main at that moment.
        /// </summary>
        public static DocumentTakeoff DocTakeoff
        {
            get { return Application.MainDocument.GetTakeoff(); }
        }

        /// <summary>
        /// When this is null, progress is not reported and cancellation cannot be detected.
        /// </summary>
        protected Progress ShowProgress { get; private set; }

        protected int TotalNodeCount { get; set; }


        protected void IncrementAndUpdateProgress()
        {
            this.m_current_node_count++;

            this.UpdateProgress();
        }

        /// <summary>
        /// The casts avoid integer division. For example, with 10 nodes parsed out of a
        /// TotalNodeCount of 40, Update receives 0.25 instead of 0.
        /// </summary>
        protected void UpdateProgress()
        {
            if (this.ShowProgress != null)
            {
                this.ShowProgress.Update((double)this.m_current_node_count / (double)this.TotalNodeCount);
                // Cancellation is polled only here, right after a node is counted, so a cancel
                // takes effect at the next completed node.
                if (this.ShowProgress.IsCanceled)
                {
                    // Note: throwing exception is the currently safest way to ensure everything
                    //       aborts since multiple levels will need to abort and transactions
                    //       rolled back, etc.
                    throw new ActionCancelled(string.Empty);
                }
            }
        }

        /// <summary>
        /// Sums the row counts of the six catalog tables. The final fraction reaches 1 only if
        /// every counted row is reachable from a root and therefore parsed.
        /// </summary>
        protected virtual int GetNodeCount()
        {
            int count = 0;

            count += DatabaseUtility.GetTableCount(DocTakeoff.ItemGroups.DbTableName);
            count += DatabaseUtility.GetTableCount(DocTakeoff.Items.DbTableName);
            count += DatabaseUtility.GetTableCount(DocTakeoff.Steps.DbTableName);
            count += DatabaseUtility.GetTableCount(DocTakeoff.StepResources.DbTableName);
            count += DatabaseUtility.GetTableCount(DocTakeoff.ResourceGroups.DbTableName);
            count += DatabaseUtility.GetTableCount(DocTakeoff.Resources.DbTableName);

            return count;
        }

    }

}
