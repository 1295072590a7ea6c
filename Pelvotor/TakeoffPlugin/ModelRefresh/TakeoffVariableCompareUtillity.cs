/*
 * Loads a takeoff row's variables and rebuilds the matching model-side variables for comparison. A
 * row's model item is found by the guid stored in its ModelItemId column. Default input variables
 * are created and filled by mapping that item's properties under the row's takeoff item. When no
 * model item has the guid, the single-variable compare comes back null and the collection compare
 * reports Deleted.
 */
using System.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;

namespace Autodesk.Pelvotor.TakeoffPlugin.ModelRefresh
{
    public class TakeoffVariableCompareUtillity
    {
        public static TakeoffVariableCollection GetTakeoffVariableCollection(long rowId)
        {
            return DocumentExtensions.GetTakeoff(Application.MainDocument).Objects.SelectVariables(rowId);
        }
        /// <summary>
        /// The index from Find is passed straight to GetItem.
        /// </summary>
        public static TakeoffVariable GetTakeoffVariable(TakeoffVariableCollection variableCollection, string variableName)
        {
            var columnIndex = variableCollection.Find(variableName);
            return variableCollection.GetItem(columnIndex);
        }
        /// <summary>
        /// Returns null when the model item can no longer be found; UpdateChangeCell treats that as
        /// nothing to update.
        /// </summary>
        public static TakeoffVariableCompare GetTakeoffVariableCompare(long rowId , string variableName , TakeoffVariable variable)
        {
            var itemGuid = DatabaseUtilities.SelectGuid(Autodesk.Pelvotor.Api.Interop.LcTkTableEnum.eOBJECTS, rowId, DocumentExtensions.GetTakeoff(Application.MainDocument).Objects.ModelItemId.Name);
            var takeoffItemId = TakeoffUtilities.GetItemIDbyObjectID(rowId);
            var variableCollection = RetrieveTakeoffVariableCollectionByGuid(takeoffItemId, itemGuid);
            if(null == variableCollection)
            {
                return null;
            }
            // Looked up by name, so this path does not depend on the two collections sharing an
            // order.
            var modelObjectVariable = variableCollection.GetItem(variableCollection.Find(variableName));
            return new TakeoffVariableCompare(variable, modelObjectVariable);
        }
        /// <summary>
        /// A null model collection is passed through unchanged, and the collection compare then
        /// reports Deleted.
        /// </summary>
        public static TakeoffVariableCollectionCompare GetTakeoffVariableCollectionCompare(long rowId,TakeoffVariableCollection variableCollection)
        {
            var itemGuid = DatabaseUtilities.SelectGuid(Autodesk.Pelvotor.Api.Interop.LcTkTableEnum.eOBJECTS, rowId, DocumentExtensions.GetTakeoff(Application.MainDocument).Objects.ModelItemId.Name);
            var takeoffItemId = TakeoffUtilities.GetItemIDbyObjectID(rowId);
            var modelObjectVariableCollection = RetrieveTakeoffVariableCollectionByGuid(takeoffItemId, itemGuid);
            return new TakeoffVariableCollectionCompare(variableCollection, modelObjectVariableCollection);
        }
        /// <summary>
        /// Searches every model root item and its descendants for the instance guid. When several
        /// items match, the first one is used.
        /// </summary>
        public static TakeoffVariableCollection RetrieveTakeoffVariableCollectionByGuid(long takeoffItemId, System.Guid modelItemId)
        {
            var modelItem = Application.MainDocument.Models.RootItemDescendantsAndSelf.WhereInstanceGuid(modelItemId).ToList();
            if (modelItem.Count == 0)
            {
                return null;
            }
            // Starts from default input variables so that the property mapping has a full set of
            // inputs to fill.
            var modelObjectVariableCollection = DocumentExtensions.GetTakeoff(Application.MainDocument).Objects.CreateDefaultInputVariables();
            DocumentExtensions.GetTakeoff(Application.MainDocument).Objects.MapModelItemPropertiesToInputVariables(takeoffItemId, modelItem[0], modelObjectVariableCollection);
            return modelObjectVariableCollection;
        }

        public static DocumentTakeoff DocTakeoff
        {
            get
            {
                return DocumentExtensions.GetTakeoff(Application.MainDocument);
            }
        }
    }
}
