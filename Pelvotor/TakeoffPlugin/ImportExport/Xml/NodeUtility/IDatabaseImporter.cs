using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Common;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Node;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Utility;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using System.Windows.Forms;
using System;

namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.NodeUtility
{
    /// <summary>
    /// Each Import overload takes one node type together with the ids of the parents already in the
    /// database. ItemGroup, Item, ResourceGroup and Resource take a nullable parent id, so they may
    /// sit at the top level. Object and Step need the id of an existing item. ObjectStep needs both
    /// an object id and a step id. StepResource needs a step id and a resource id. ObjectResource
    /// needs an object step id and a step resource id. A parent must therefore be imported and
    /// given its id before any of its children. For example, the order is item, then step and
    /// object, then object step, then object resource. Visitors passed to AddVisitor are run for
    /// each imported node.
    /// </summary>
    public interface IDatabaseImporter
    {
        /// <summary>
        /// Checks that the import document contains the same takeoff application as the document, if not ask if the user wants to continue
        /// </summary>
        /// <param name="root">The root takeoff node of the import document</param>
        /// <returns>true if the file contains the same TAKEOFF application</returns>
        bool ContainsValidImport(TakeoffNode root);

        /// <summary>
        /// Import Entity to the Takeoff application
        /// </summary>
        /// <param name="root">The takeoff node to be imported</param>
        /// <param name="progress">The progress of the import</param>
        void Import(TakeoffNode root, Progress progress);

        /// <summary>
        /// Import itemGroup to the Takeoff application
        /// </summary>
        /// <param name="itemGroup">The itemGroup node to be imported</param>
        /// <param name="parentId">The identifier for the parent item group object</param>
        void Import(ItemGroupNode itemGroup, long? parentId);

        /// <summary>
        /// Import item to the Takeoff application
        /// </summary>
        /// <param name="item">The item node to be imported</param>
        /// <param name="parentId">The identifier for the parent item group object</param>
        void Import(ItemNode item, long? parentId);

        /// <summary>
        /// Import object to the Takeoff application
        /// </summary>
        /// <param name="objectNode">The object node to be imported</param>
        /// <param name="parentId">The identifier for the parent item object</param>
        void Import(ObjectNode objectNode, long parentId);

        /// <summary>
        /// Import step to the Takeoff application
        /// </summary>
        /// <param name="step">The step node to be imported</param>
        /// <param name="ItemId">The identifier for the parent item object</param>
        void Import(StepNode step, long ItemId);

        /// <summary>
        /// Import object step to the Takeoff application
        /// </summary>
        /// <param name="objectStep">The object step node to be imported</param>
        /// <param name="objectId">The identifier for the parent object object</param>
        /// <param name="stepId">The identifier for the parent step object</param>
        void Import(ObjectStepNode objectStep, long objectId, long stepId);

        /// <summary>
        /// Import resource group to the Takeoff application
        /// </summary>
        /// <param name="resourceGroup">The resource group node to be imported</param>
        /// <param name="parentId">The identifier for the parent resource group object</param>
        void Import(ResourceGroupNode resourceGroup, long? parentId);

        /// <summary>
        /// Import resource to the Takeoff application
        /// </summary>
        /// <param name="resource">The resource node to be imported</param>
        /// <param name="parentId">The identifier for the parent resource group object</param>
        void Import(ResourceNode resource, long? parentId);

        /// <summary>
        /// Import step resource to the Takeoff application
        /// </summary>
        /// <param name="stepResource">The step resource node to be imported</param>
        /// <param name="stepId">The identifier for the parent step object</param>
        /// <param name="resourceId">The identifier for the parent resource object</param>   
        void Import(StepResourceNode stepResource, long stepId, long resourceId);

        /// <summary>
        /// Import object resource to the Takeoff application
        /// </summary>
        /// <param name="objectResource">The object resource node to be imported</param>
        /// <param name="objectStepId">The identifier for the parent object step object</param>
        /// <param name="stepResourceId">The identifier for the parent step resource object</param>          
        void Import(ObjectResourceNode objectResource, long objectStepId, long stepResourceId);

        /// <summary>
        /// Function for adding a visitor that should be called for each node that is imported
        /// </summary>
        /// <param name="visitor">The visitor that should be added</param>
        void AddVisitor(IImporterVisitor visitor);
    }
}
