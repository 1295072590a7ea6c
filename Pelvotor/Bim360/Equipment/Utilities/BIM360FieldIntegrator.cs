/*
 * Downloads the field properties of a model version in pages and attaches them to the matching
 * items in the loaded document. GetProperties sends several page requests per round in parallel
 * and appends the results to the properties field until a round comes back short, while a progress
 * bar runs and the HTTP connection limit is raised to the thread count. AddBIM360PropertiesToModel
 * copies that field and picks a target: for a single model the last model in the document, for a
 * merged model the last SubModelsCount models, indexed by the number before the first separator of
 * each location. Location strings use ':' between items and are rewritten with '/' before being
 * handed to AddBIM360PropertiesToModelPropertiesWindow.
 */
using System;
using System.Collections.Generic;
using Autodesk.Bim360.Glue.Entities.V3;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Bim360;
using Autodesk.Pelvotor.Api.Interop.ComApi;
using Autodesk.Pelvotor.Bim360.Equipment.Entities;
using Autodesk.Pelvotor.Bim360.Equipment.Rest;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Interface;
using System.Linq;
using System.Net;

namespace Autodesk.Pelvotor.Bim360.Equipment.Utilities
{
    public partial class BIM360FieldIntegrator
    {
        private readonly string _BIM360PropertiesTabName = "BIM 360";
        private readonly string _pathItemsSeparator = "/";
        /// <summary>
        /// Service locations separate path items with ':'; the document side uses '/', and the
        /// merged-model code accepts either after the leading submodel number.
        /// </summary>
        private readonly string _inputPathItemsSeparator = ":";

        /// <summary>
        /// Accumulates pages across GetProperties calls on the same instance, since results are
        /// only ever appended to it.
        /// </summary>
        List<field_properties_response> properties = new List<field_properties_response>();

        private void GetProperties(AccountInfo accountInfo, Guid modelId, Guid modelVersionId)
        {
       // Each round sends requestThreads requests of defaultLimit items, so one round covers
       // requestThreads * defaultLimit items, 250 with the defaults of 5 and 50.
       int requestThreads = Options.NumThreads;
       int defaultLimit = Options.PageSize;
       // k is both the starting progress fraction and the share of the remaining distance added
       // each round: 0.2, 0.36, 0.488 and so on, approaching 1 without reaching it.
       const double k = 0.2;
       // The process-wide connection limit is saved so it can be put back after paging; raising it
       // to requestThreads lets that many requests to one host be open at once.
       int defaultConnectionLimit = ServicePointManager.DefaultConnectionLimit;
            // See https://docs.microsoft.com/en-us/dotnet/api/system.net.servicepointmanager.defaultconnectionlimit
            ServicePointManager.DefaultConnectionLimit = requestThreads;
            bool failed = false;

            string caption = Application.Resources.GetStringSafe("Bim360Equipment_Caption");
            Progress progress = Application.BeginProgress(caption, Application.Resources.GetStringSafe("Bim360Equipment_Properties_Downloading"));
            double progress_percentage = k;
            try
            {
                // Offsets advance by a whole round, so with the defaults rounds start at 0, 250,
                // 500; the loop has no condition and ends only through the breaks below.
                for (int offset = 0; ; offset += (defaultLimit * requestThreads))
                {
                    // ForceParallelism makes PLINQ run the requests concurrently even for this
                    // small range; request i asks for the page at offset + defaultLimit * i.
                    // Without AsOrdered, pages are not guaranteed to join in offset order.
                    Tuple<IList<field_properties_response>, IList<Exception>> query_result = Enumerable.Range(0, requestThreads)
                         .AsParallel().WithExecutionMode(ParallelExecutionMode.ForceParallelism)
                         .Select(threadId => RestUtility.GetFieldProperties(accountInfo, modelId, modelVersionId, defaultLimit, offset + (defaultLimit * threadId)))
                         .Aggregate(
                             new Tuple<IList<field_properties_response>, IList<Exception>>(new List<field_properties_response>(), new List<Exception>()),
                             (acc, cur) =>
                             {
                                 // Each step builds new lists instead of changing the accumulator:
                                 // a success appends the page's items, a failure prepends its
                                 // exception, so Item1 ends with all items of the round and Item2
                                 // with all its errors.
                                 if (cur.isOk)
                                 {
                                     return new Tuple<IList<field_properties_response>, IList<Exception>>(
                                         new List<field_properties_response>(acc.Item1.Concat(cur.Ok)),
                                         acc.Item2
                                     );
                                 }
                                 else
                                 {
                                     var newErrors = new List<Exception>(new List<Exception>() { cur.Error }.Concat(acc.Item2));
                                     return new Tuple<IList<field_properties_response>, IList<Exception>>(acc.Item1, newErrors);
                                 }
                             },
                             x => x
                         );

                    // Successful pages are kept even when other pages in the same round failed.
                    properties.AddRange(query_result.Item1);

                    // Once any round has an error, failed stays true; it only decides whether the
                    // message box appears after paging.
                    failed |= query_result.Item2.Count() > 0;

                    // Only successful pages count toward the expected size. Example: with 5
                    // threads, 50 per page and 1 failed page, 200 items are expected, so 180 means
                    // the end was reached. A round in which every page failed ends it too.
                    if (query_result.Item2.Count() >= requestThreads || query_result.Item1.Count() < (requestThreads - query_result.Item2.Count()) * defaultLimit)
                    {
                        // The last request gave less results than defaultLimit requests * amount of threads, I.e. the last page
                        break;
                    }
                    // Update returning false stops paging and is reported as a failure, keeping
                    // the pages already fetched.
                    if (!progress.Update(progress_percentage))
                    {
                        failed = true;
                        break;
                    }
                    progress_percentage += (1 - progress_percentage) * k;
                }
            }
            finally
            {
                // The progress bar is closed on every exit from the loop, including an exception.
                Application.EndProgress();
            }
            // The saved connection limit goes back after the progress bar closes; the message box
            // below appears once, however many pages failed.
            ServicePointManager.DefaultConnectionLimit = defaultConnectionLimit;
            if (failed)
            {
                string caption2 = Application.Resources.GetStringSafe("Bim360Equipment_Caption");
                NWMessageBox.Show(Application.Resources.GetStringSafe("Bim360Equipment_Workflow_Fail_Message"), caption2, DialogButtons.OK, NWMessageBox.Icon.Information);
            }
        }

        public void AddBIM360PropertiesToModel(AccountInfo accountInfo, Entities.Model model)
        {
            // Does nothing when either argument is null. VersionId and ID must hold GUID text:
            // Guid.Parse throws FormatException otherwise, and these calls sit outside the try.
            if (accountInfo != null && model != null)
            {
                Guid modelVersionId = Guid.Parse(model.VersionId);
                Guid modelId = Guid.Parse(model.ID);

                List<field_properties_response> properties = null;
                try
                {
                    // Arguments go in the order (modelVersionId, modelId), so GetProperties
                    // receives the GUID parsed from VersionId as its modelId and the one from ID
                    // as its modelVersionId; with ModelConvertor's mapping these are model_id and
                    // model_version_id.
                    GetProperties(accountInfo, modelVersionId, modelId);
                }
                catch (Exception)
                {
                    // Execution falls through after the message, so pages that reached the field
                    // before the exception are still attached below.
                    string caption = Application.Resources.GetStringSafe("Bim360Equipment_Caption");
                    NWMessageBox.Show(Application.Resources.GetStringSafe("Bim360Equipment_Workflow_Fail_Message"), caption, DialogButtons.OK, NWMessageBox.Icon.Information);
                }

                properties = new List<field_properties_response>();
                // The local list shadows the field, so this.properties names the field; the copy
                // is what gets passed by ref to the attach methods.
                properties.AddRange(this.properties);

                // Only merged models with more than one submodel use the merged mapping; a merged
                // model with 0 or 1 submodels, such as one built by the base-info overload of
                // ModelConvertor, is handled as a single model.
                if (model.IsMerged && model.SubModelsCount > 1)
                {
                    AddBIM360PropertiesToMergedModel(ref properties, model.SubModelsCount);
                }
                else
                {
                    AddBIM360PropertiesToSingleModel(ref properties);
                }
            }
        }

        private void AddBIM360PropertiesToSingleModel(ref List<field_properties_response> fieldProperties)
        {
            if (fieldProperties != null)
            {
                // The target is the last model in the active document, so the model must have been
                // loaded last; with no models loaded the index is 0, fails the check below and
                // nothing is attached.
                int modelsIndex = GetSingleModelIndex();
                int modelsCount = Application.ActiveDocument.Models.Count;
                if (modelsIndex < modelsCount)
                {
                    foreach (var field in fieldProperties)
                    {
                        foreach (var location in field.model_locations)
                        {
                            // Every ':' becomes '/', so "a:b:c" gives "a/b/c"; null or empty
                            // locations are skipped.
                            string modelItemPathId = GetModelItemPathIdInCorrectFormat(location);
                            if (!string.IsNullOrEmpty(modelItemPathId))
                            {
                                AddBIM360PropertiesToModelPropertiesWindow(field, modelsIndex, modelItemPathId);
                            }
                        }
                    }
                }
            }
        }

        private void AddBIM360PropertiesToMergedModel(ref List<field_properties_response> fieldProperties, int modelsInMergedModelCount)
        {
            if (fieldProperties != null)
            {
                // The submodels must be the last modelsInMergedModelCount models of the document,
                // so the first one's index is computed once for all fields.
                int firstModelInMergedModelIndex = GetFirstModelInMergedModelIndex(modelsInMergedModelCount);
                foreach (field_properties_response fieldProperty in fieldProperties)
                {
                    int modelsCount = Application.ActiveDocument.Models.Count;
                    foreach (string modelLocation in fieldProperty.model_locations)
                    {
                        // Each location starts with its submodel number: with 6 models and 3
                        // submodels the first index is 3, and "1:a:b" maps to model 4 with path
                        // "a/b".
                        int modelInvertorIndex = GetModelInMergedModelIndex(modelLocation, firstModelInMergedModelIndex);
                        string modelItemPathId = GetModelItemPathIdForMergedModel(modelLocation);
                        // Locations whose computed index is past the last model, or that yield no
                        // path, are skipped.
                        if ((modelInvertorIndex < modelsCount) && !string.IsNullOrEmpty(modelItemPathId))
                        {
                            AddBIM360PropertiesToModelPropertiesWindow(fieldProperty, modelInvertorIndex, modelItemPathId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns each named field property into an InwOaProperty made by the state's object
        /// factory, setting its UserName and using "" for a null value, and appends it to
        /// propertyVector; nameless entries are skipped, and a null argument skips everything.
        /// </summary>
        private void AddPropertiesToPropertyVector(ref field_property[] properties, ref InwOaPropertyVec propertyVector, ref InwOpState10 state)
        {
            if (properties != null && propertyVector != null && state != null)
            {
                foreach (var property in properties)  
                {
                    string propertyName = property.name;
                    if (!string.IsNullOrEmpty(propertyName))
                    {
                        string propertyValue = string.Empty;
                        if (property.value != null)
                        {
                            propertyValue = property.value;
                        }

                        var newProperty = (InwOaProperty)state.ObjectFactory(nwEObjectType.eObjectType_nwOaProperty, null, null);
                        newProperty.UserName = propertyName;
                        newProperty.value = propertyValue;
                        propertyVector.Properties().Add(newProperty);
                    }
                }
            }
        }
        /// <summary>
        /// Works like AddPropertiesToPropertyVector for attachments, except the attachment name
        /// goes into name rather than UserName and the link becomes the value, "" when null.
        /// </summary>
        private void AddAttachmentsToPropertyVector(ref field_attachment[] attachments, ref InwOaPropertyVec propertyVector, ref InwOpState10 state)
        {
            if (attachments != null && propertyVector != null && state != null)
            {
                foreach (var attachment in attachments)
                {
                    string attachmentName = attachment.name;
                    if (!string.IsNullOrEmpty(attachmentName))
                    {
                        string attachmentValue = string.Empty;
                        if (attachment.link != null)
                        {
                            attachmentValue = attachment.link;
                        }

                        var newProperty = (InwOaProperty)state.ObjectFactory(nwEObjectType.eObjectType_nwOaProperty, null, null);
                        newProperty.name = attachmentName;
                        newProperty.value = attachmentValue;
                        propertyVector.Properties().Add(newProperty);
                    }
                }
            }
        }

        /// <summary>
        /// Index of the last model in the active document, or 0 when there are none; callers must
        /// still compare it with the model count.
        /// </summary>
        private int GetSingleModelIndex()
        {
            int modelIndex = 0;
            int modelsCount = Application.ActiveDocument.Models.Count;
            if (modelsCount > 0)
            {
                modelIndex = modelsCount - 1;
            }

            return modelIndex;
        }

        /// <summary>
        /// Index where the last modelsInMergedModelCount models begin, so 7 models with 3 submodels
        /// give 4; when the document holds fewer models than that, the result is 0.
        /// </summary>
        private int GetFirstModelInMergedModelIndex(int modelsInMergedModelCount)
        {
            int firstModelIndex = 0;
            int modelsCount = Application.ActiveDocument.Models.Count;
            if (modelsCount >= modelsInMergedModelCount)
            {
                firstModelIndex = modelsCount - modelsInMergedModelCount;
            }

            return firstModelIndex;
        }

        /// <summary>
        /// Adds the number before the first separator to firstModelInMergedModelIndex, looking for
        /// ':' before '/'. With no separator, or text that is not a number, the offset is 0; an
        /// empty or null path returns 0 rather than the first index.
        /// </summary>
        private int GetModelInMergedModelIndex(string inputItemPath, int firstModelInMergedModelIndex)
        {
            int modelIndex = 0;
            if (!string.IsNullOrEmpty(inputItemPath))
            {
                int firstSeparatorIndex = 0;
                if (inputItemPath.Contains(_inputPathItemsSeparator))
                {
                    firstSeparatorIndex = inputItemPath.IndexOf(_inputPathItemsSeparator);
                }
                else if (inputItemPath.Contains(_pathItemsSeparator))
                {
                    firstSeparatorIndex = inputItemPath.IndexOf(_pathItemsSeparator);
                }
                string modelInMergedModelIndex = inputItemPath.Substring(0, firstSeparatorIndex);
                int modelInMergedModelIntIndex = 0;
                if (!string.IsNullOrEmpty(modelInMergedModelIndex))
                {
                    int.TryParse(modelInMergedModelIndex, out modelInMergedModelIntIndex);
                }
                modelIndex = firstModelInMergedModelIndex + modelInMergedModelIntIndex;
            }

            return modelIndex;
        }

        /// <summary>
        /// Drops the leading submodel number: "1:a:b" becomes "a/b" through
        /// GetModelItemPathIdInCorrectFormat, and "1/a/b" becomes "a/b" as is; input with neither
        /// separator, or empty input, gives an empty string, which callers skip.
        /// </summary>
        private string GetModelItemPathIdForMergedModel(string inputItemPath)
        {
            string modelItemPathId = string.Empty;
            if (!string.IsNullOrEmpty(inputItemPath))
            {
                if (inputItemPath.Contains(_inputPathItemsSeparator))
                {
                    int firstSeparatorIndex = inputItemPath.IndexOf(_inputPathItemsSeparator);
                    string inputModelPathId = inputItemPath.Substring(firstSeparatorIndex + 1);
                    modelItemPathId = GetModelItemPathIdInCorrectFormat(inputModelPathId);
                }
                else if (inputItemPath.Contains(_pathItemsSeparator))
                {
                    int firstSeparatorIndex = inputItemPath.IndexOf(_pathItemsSeparator);
                    modelItemPathId = inputItemPath.Substring(firstSeparatorIndex + 1);
                }
            }
            return modelItemPathId;
        }

        /// <summary>
        /// Replaces every ':' with '/'; input without ':' is returned unchanged, null included.
        /// </summary>
        private string GetModelItemPathIdInCorrectFormat(string inputPath)
        {
            string modelItemPathId = string.Empty;
            if (!string.IsNullOrEmpty(inputPath) && inputPath.Contains(_inputPathItemsSeparator))
            {
                modelItemPathId = inputPath.Replace(_inputPathItemsSeparator, _pathItemsSeparator);
            }
            else
            {
                modelItemPathId = inputPath;
            }
            return modelItemPathId;
        }
    }
}
