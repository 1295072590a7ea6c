/*
 * Converts between the host application's live view state (camera, clipping planes, selection,
 * hidden, transparent and colored items) and a BIM 360 model-view representation, in both
 * directions. ConvertView captures the current view into a Bim360View holding ModelItem
 * collections, and Bim360ViewData then turns those items into sets keyed by model id and path id.
 * ConvertModelViewNode2Bim360View goes the other way, resolving ids back to items, and Apply
 * pushes the result into the document inside one transaction. Bim360DocumentInfo supplies the
 * document and the dictionaries between model index and model id. JSON parse and serialization
 * failures are swallowed, leaving that part of the view unset.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.Bim360.Glue.Entities;
using Autodesk.Bim360.Glue.Rest.Client;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Api.Plugins;

using Bim360ModelDocument = Autodesk.Bim360.Glue.Entities.document;
using Bim360ModelViewInfo = Autodesk.Bim360.Glue.Entities.model_view_info_pelvotor;
using Bim360ModelHiddenSet = Autodesk.Bim360.Glue.Entities.model_hidden_set;
using Bim360ModelClipPlaneSet = Autodesk.Bim360.Glue.Entities.model_clip_plane_set;
using Bim360ModelTransparentSet = Autodesk.Bim360.Glue.Entities.model_transparent_set;
using Bim360ModelColorObjectSet = Autodesk.Bim360.Glue.Entities.model_color_object_set;
using Bim360ModelSelectionSet = Autodesk.Bim360.Glue.Entities.model_selection_set;

using Bim360ModelNode = Autodesk.Bim360.Glue.Entities.model_view_node_pelvotor;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using RAPI = Autodesk.Bim360.Glue.Rest.Client.RestClient;
using RestClient = Autodesk.Bim360.Glue.Rest.Client.RestClient;
using System.Security.Cryptography;

namespace Autodesk.Pelvotor.Bim360.Views
{
    /// <summary>
    /// Outgoing BIM 360 view payload built from a Bim360View. Every property stays null when its
    /// source is empty, fails to parse, or none of its items could be mapped to a model id.
    /// </summary>
    class Bim360ViewData
    {
        /// <summary>
        /// The four item blocks share one pattern: create the set, map each item to its model index
        /// and path id, turn the index into a model id through Index2IdDict, then drop the set
        /// again if nothing was added.
        /// </summary>
        public Bim360ViewData(Bim360DocumentInfo documentInfo, Bim360View view)
        {
            if (!string.IsNullOrEmpty(view.Camera))
            {
                try
                {
                    // If the camera JSON fails to parse, the exception is swallowed and
                    // view_object stays null.
                    this.view_object = JsonConvert.DeserializeObject<Bim360ModelViewInfo>(view.Camera, Utils.GetJsonSerializerSettings());
                }
                catch (Exception)
                {
                }
            }
            if (view.HiddenItems.Any())
            {
                hidden_set = new Bim360ModelHiddenSet();
                hidden_set.hidden_objects = new Collection<view_model_path_id>();
                foreach (ModelItem item in view.HiddenItems)
                {
                    ModelItemPathId itemPathId = documentInfo.Document.Models.CreatePathId(item);
                    // Items whose path id has a negative model index are skipped, so they never
                    // reach the Index2IdDict lookup.
                    if (itemPathId.ModelIndex < 0)
                        continue;
                    hidden_set.hidden_objects.Add(new view_model_path_id());
                    hidden_set.hidden_objects.Last().model_id = documentInfo.Index2IdDict[itemPathId.ModelIndex].ToString();
                    hidden_set.hidden_objects.Last().path_id = itemPathId.PathId;
                }
                // Setting the set back to null means an empty hidden set is never emitted when
                // every item was skipped.
                if (!hidden_set.hidden_objects.Any())
                    hidden_set = null;
            }
            if (view.TransparentItems.Any())
            {
                transparent_set = new Bim360ModelTransparentSet();
                transparent_set.transparent_objects = new Collection<view_model_path_id>();
                transparent_set.isolated_objects = new Collection<view_model_path_id>();
                foreach (ModelItem item in view.TransparentItems)
                {
                    ModelItemPathId itemPathId = documentInfo.Document.Models.CreatePathId(item);
                    if (itemPathId.ModelIndex < 0)
                        continue;
                    transparent_set.transparent_objects.Add(new view_model_path_id());
                    transparent_set.transparent_objects.Last().model_id = documentInfo.Index2IdDict[itemPathId.ModelIndex].ToString();
                    transparent_set.transparent_objects.Last().path_id = itemPathId.PathId;
                }
                // Same rule as the hidden set: no transparent set is emitted if every item was
                // skipped.
                if (!transparent_set.transparent_objects.Any())
                    transparent_set = null;
            }
            if (view.ColorOverrides.Any())
            {
                color_object_set = new Bim360ModelColorObjectSet();
                color_object_set.color_objects = new Collection<color_object>();
                foreach (Bim360ColorOverride coi in view.ColorOverrides)
                {
                    // Each override carries its own item, so the path id comes from coi.ModelItem
                    // rather than from a collection.
                    ModelItemPathId itemPathId = documentInfo.Document.Models.CreatePathId(coi.ModelItem);
                    if (itemPathId.ModelIndex < 0)
                        continue;
                    color_object_set.color_objects.Add(new color_object());
                    color_object_set.color_objects.Last().model_path_id = new view_model_path_id();
                    color_object_set.color_objects.Last().model_path_id.model_id = documentInfo.Index2IdDict[itemPathId.ModelIndex].ToString();
                    color_object_set.color_objects.Last().model_path_id.path_id = itemPathId.PathId;
                    // Only the red, green and blue channels are copied from the override color.
                    color_object_set.color_objects.Last().red = coi.Color.R;
                    color_object_set.color_objects.Last().green = coi.Color.G;
                    color_object_set.color_objects.Last().blue = coi.Color.B;
                }
                if (!color_object_set.color_objects.Any())
                    color_object_set = null;
            }
            if (view.SelectedItems.Any())
            {
                selection_set = new Bim360ModelSelectionSet();
                selection_set.selected_objects = new Collection<view_model_path_id>();
                foreach (ModelItem item in view.SelectedItems)
                {
                    ModelItemPathId itemPathId = documentInfo.Document.Models.CreatePathId(item);
                    if (itemPathId.ModelIndex < 0)
                        continue;
                    selection_set.selected_objects.Add(new view_model_path_id());
                    selection_set.selected_objects.Last().model_id = documentInfo.Index2IdDict[itemPathId.ModelIndex].ToString();
                    selection_set.selected_objects.Last().path_id = itemPathId.PathId;
                }
                // An empty selection set is dropped just like the other sets.
                if (!selection_set.selected_objects.Any())
                    selection_set = null;
            }
            if (view.ClippingPlanes != null)
            {
                // Clip planes are stored only when their JSON has Enabled set to true. An empty,
                // unparsable or disabled string leaves clip_plane_set null.
                if (Bim360View.GetClipPlanesEnabled(view.ClippingPlanes))
                {
                    try
                    {
                        // A deserialization failure is swallowed, leaving clip_plane_set null even
                        // though the planes were enabled.
                        clip_plane_set = JsonConvert.DeserializeObject<Bim360ModelClipPlaneSet>(view.ClippingPlanes, Utils.GetJsonSerializerSettings());
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
        public model_view_info_pelvotor view_object { get; private set; }
        public model_hidden_set hidden_set { get; private set; }
        public model_color_object_set color_object_set { get; private set; }
        public model_transparent_set transparent_set { get; private set; }
        public model_selection_set selection_set { get; private set; }
        public model_clip_plane_set clip_plane_set { get; private set; }
    }

    /// <summary>
    /// Pairs a single model item with the color applied to it. A color shared by several items is
    /// stored once per item.
    /// </summary>
    class Bim360ColorOverride
    {
        public ModelItem ModelItem { get; set; }
        public Color Color { get; set; }
    }

    /// <summary>
    /// Intermediate view state shared by both conversion directions. Camera and clipping planes are
    /// kept as JSON strings, and the item sets as collections of the open document.
    /// </summary>
    class Bim360View
    {
        /// <summary>
        /// Every string starts empty and every collection is created from the document's models, so
        /// no member is null before a converter fills it.
        /// </summary>
        private Bim360View(Document document)
        {
            Camera = string.Empty;
            ClippingPlanes = string.Empty;
            ColorOverrides = new Collection<Bim360ColorOverride>();
            SelectedItems = document.Models.CreateCollection();
            HiddenItems = document.Models.CreateCollection();
            TransparentItems = document.Models.CreateCollection();
            IsolatedItems = document.Models.CreateCollection();
        }
        public string Camera { get; private set; }
        public string ClippingPlanes { get; private set; }
        public ModelItemCollection SelectedItems { get; private set; }
        public ModelItemCollection TransparentItems { get; private set; }
        public ModelItemCollection IsolatedItems { get; private set; }
        public ModelItemCollection HiddenItems { get; private set; }
        /// <summary>
        /// Unlike the other members, ColorOverrides has a public setter and can be replaced from
        /// outside.
        /// </summary>
        public Collection<Bim360ColorOverride> ColorOverrides { get; set; }

        // Sometimes the minimisation algorithm goes too far replacing a collection from a single parentless item at the root of a tree with just the root itself
        // This should never be desirable behaviour - We detect this when we see it and revert the collection to the root items instead 

        private static bool IsOverZealouslyMinimised(Bim360DocumentInfo documentInfo, ModelItemCollection items)
        {
            // Any count other than one, or a single item that has a parent, is never treated as
            // over-minimised.
            if (1 != items.Count || null != items[0].Parent)
                return false;

            ModelItemCollection rootNodes = documentInfo.Document.Models.CreateCollectionFromRootItems();

            // A parentless item that is one of the real root items is a valid result. Only a
            // parentless item missing from the root list returns true.
            foreach (ModelItem rootNode in rootNodes)
            {
                if (rootNode == items[0])
                    return false;
            }

            return true;
        }

        /// <summary>
        /// The order of steps matters. Selection and hidden state are reset and reapplied, and both
        /// material resets run before the color and transparency overrides so overrides left by a
        /// previous view are cleared first. The method always returns true.
        /// </summary>
        public bool Apply(Document document, Autodesk.Pelvotor.Api.View view)
        {
            Bim360DocumentInfo documentInfo = new Bim360DocumentInfo(document);

            // All changes are made inside one transaction and committed together at the end.
            using (Transaction T = document.BeginTransaction(""))
            {
                ApplyCamera(view);
                ApplyClippingPlanes(view);
                ApplySelection(document);
                ApplyVisibilityOverrides(document);
                document.Models.ResetAllPermanentMaterials();
                document.Models.ResetAllTemporaryMaterials();
                ApplyColorOverrides(document);
                ApplyTransparencyOverrides(document);
                T.Commit();
            }

            return true;
        }

        /// <summary>
        /// Captures the current view into a Bim360View. Each item set is minimised, corrected when
        /// over-minimised, and filtered against items hidden at model state. The whole item payload
        /// is dropped if it grows too large.
        /// </summary>
        public static Bim360View ConvertCurrentView2Bim360View(Bim360DocumentInfo documentInfo, Autodesk.Pelvotor.Api.View view)
        {
            Bim360View bim360View = new Bim360View(documentInfo.Document);

            // The runtime overrides are captured into a saved viewpoint so hidden items and
            // material overrides can be read from it.
            SavedViewpoint sv = documentInfo.Document.SavedViewpoints.CaptureRuntimeOverrides();

            // Items in this collection are excluded from every exported set below.
            ModelItemCollection hiddenAtModelState = documentInfo.Document.Models.GetAllHiddenAtModelState();

            // Get data of current view

            Viewpoint vp = view.CreateViewpointCopy();
            string camera = vp.GetCamera();

            bim360View.Camera = camera;
            bim360View.ClippingPlanes = view.GetClippingPlanes();
            bim360View.SelectedItems.Clear();
            ModelItemCollection srcItems = documentInfo.Document.Models.CreateCollection();
            // The selection is copied into a new collection, so minimising it does not change the
            // document's current selection.
            documentInfo.Document.CurrentSelection.SelectedItems.CopyTo(srcItems);
            srcItems.Minimize();
            // When minimising collapses the selection to a stray parentless item, all root items
            // are used instead.
            if (IsOverZealouslyMinimised(documentInfo, srcItems))
            {
                srcItems.Clear();
                srcItems.CopyFrom(documentInfo.Document.Models.CreateCollectionFromRootItems());
            }
            foreach (ModelItem modelItem in srcItems)
            {
                // Don't export something that is already at Model State to the Selection Set
                if (!hiddenAtModelState.IsContained(modelItem))
                {
                    bim360View.SelectedItems.Add(modelItem);
                }
            }
            bim360View.HiddenItems.Clear();
            // Hidden items are read only when the captured viewpoint has visibility overrides.
            // Otherwise HiddenItems stays empty.
            if (sv.ContainsVisibilityOverrides)
            {
                ModelItemCollection hiddenSrcItems = documentInfo.Document.Models.CreateCollection();
                sv.GetVisibilityOverrides().Hidden.CopyTo(hiddenSrcItems);
                hiddenSrcItems.Minimize();
                if (IsOverZealouslyMinimised(documentInfo, hiddenSrcItems))
                {
                    hiddenSrcItems.Clear();
                    hiddenSrcItems.CopyFrom(documentInfo.Document.Models.CreateCollectionFromRootItems());
                }
                foreach (ModelItem modelItem in hiddenSrcItems)
                {
                    // Don't export something that is already at Model State to the Hidden Set
                    if (!hiddenAtModelState.IsContained(modelItem))
                    {
                        bim360View.HiddenItems.Add(modelItem);
                    }
                }
            }
            bim360View.TransparentItems.Clear();
            bim360View.ColorOverrides.Clear();
            if (sv.ContainsAppearanceOverrides)
            {
                ModelItemCollection transparentSrcItems = documentInfo.Document.Models.CreateCollection();
                Dictionary<Color, ModelItemCollection> colorOverrides = new Dictionary<Color, ModelItemCollection>();
                // A single material override can add its item to the transparent set, to a color
                // group, or to both.
                foreach (MaterialOverride materialOverride in sv.GetAppearanceOverrides().MaterialOverrides)
                {
                    // Transparency that is null or zero does not count, so only overrides above
                    // zero make an item transparent.
                    if (materialOverride.Transparency != null && materialOverride.Transparency > 0)
                    {
                        transparentSrcItems.Add(materialOverride.Item);
                    }
                    if (null != materialOverride.Color)
                    {
                        // Items are grouped by color using Color as the dictionary key. For
                        // example, three items overridden red and two overridden blue give two
                        // collections, and each one is minimised separately.
                        if (!colorOverrides.TryGetValue(materialOverride.Color, out ModelItemCollection items))
                        {
                            items = documentInfo.Document.Models.CreateCollection();
                            colorOverrides.Add(materialOverride.Color, items);
                        }
                        items.Add(materialOverride.Item);
                    }
                }
                transparentSrcItems.Minimize();
                if (IsOverZealouslyMinimised(documentInfo, transparentSrcItems))
                {
                    transparentSrcItems.Clear();
                    transparentSrcItems.CopyFrom(documentInfo.Document.Models.CreateCollectionFromRootItems());
                }
                foreach (ModelItem modelItem in transparentSrcItems)
                {
                    // Don't export something that is already at Model State to the Transparent Set
                    if (!hiddenAtModelState.IsContained(modelItem))
                    {
                        bim360View.TransparentItems.Add(modelItem);
                    }
                }
                // Each color group goes through the same minimise, root fallback and model-state
                // filter as the other sets before it is expanded into one override per item.
                foreach (KeyValuePair<Color, ModelItemCollection> colorGroup in colorOverrides)
                {
                    colorGroup.Value.Minimize();
                    if (IsOverZealouslyMinimised(documentInfo, colorGroup.Value))
                    {
                        colorGroup.Value.Clear();
                        colorGroup.Value.CopyFrom(documentInfo.Document.Models.CreateCollectionFromRootItems());
                    }
                    foreach (ModelItem modelItem in colorGroup.Value)
                    {
                        // Don't export something that is already at Model State to the Color Object Set
                        if (!hiddenAtModelState.IsContained(modelItem))
                        {
                            Bim360ColorOverride coi = new Bim360ColorOverride();
                            coi.Color = colorGroup.Key;
                            coi.ModelItem = modelItem;
                            bim360View.ColorOverrides.Add(coi);
                        }
                    }
                }
            }

            // If the four sets together hold more than 100000 entries, all of them are emptied and
            // only the camera and clipping planes are kept. For example, 60000 selected plus 50000
            // hidden items give 110000 and everything is cleared, while exactly 100000 is kept.
            if (bim360View.SelectedItems.Count + bim360View.ColorOverrides.Count + bim360View.TransparentItems.Count + bim360View.HiddenItems.Count > 100000)
            {
                bim360View.SelectedItems.Clear();
                bim360View.ColorOverrides.Clear();
                bim360View.TransparentItems.Clear();
                bim360View.HiddenItems.Clear();
            }

            return bim360View;
        }

        /// <summary>
        /// An empty camera leaves the view as it is.
        /// </summary>
        private void ApplyCamera(Autodesk.Pelvotor.Api.View view)
        {
            if (!string.IsNullOrEmpty(this.Camera))
            {
                Viewpoint v = view.CreateViewpointCopy();
                // The camera is set on a copy, and the copy is written back only if TrySetCamera
                // accepts it, so a rejected camera leaves the view unchanged.
                if (v.TrySetCamera(this.Camera))
                {
                    view.CopyViewpointFrom(v);
                }
            }
        }

        private void ApplyClippingPlanes(Autodesk.Pelvotor.Api.View view)
        {
            // A stored clipping-plane string is applied as is, and the result of
            // TrySetClippingPlanes is ignored.
            if (!string.IsNullOrEmpty(this.ClippingPlanes))
            {
                view.TrySetClippingPlanes(this.ClippingPlanes);
            }
            else
            {
                // With no stored planes, a clip-plane set with Enabled false is built and applied,
                // which turns off any clipping left by a previous view.
                JObject defaultClipPlanes = new JObject();
                defaultClipPlanes.Add(new JProperty("Type", "ClipPlaneSet"));
                defaultClipPlanes.Add(new JProperty("Version", 1));
                defaultClipPlanes.Add(new JProperty("Enabled", false));
                string json = string.Empty;
                try
                {
                    json = JsonConvert.SerializeObject(defaultClipPlanes, Utils.GetJsonSerializerSettings());
                }
                catch (Exception)
                {
                }
                // If serialization failed, json is still empty here and that empty string is
                // passed on.
                view.TrySetClippingPlanes(json);
            }
        }

        private void ApplySelection(Document document)
        {
            // The current selection is replaced entirely, or cleared when this view selects
            // nothing.
            if (this.SelectedItems.Any())
            {
                document.CurrentSelection.CopyFrom(this.SelectedItems);
            }
            else
            {
                document.CurrentSelection.Clear();
            }
        }

        private void ApplyVisibilityOverrides(Document document)
        {
            // Hidden state is reset to the model state first, so items hidden by a previous view
            // become visible again before this view's hidden set is applied.
            document.Models.ResetAllHiddenToModelState();
            if (this.HiddenItems.Any())
            {
                document.Models.SetHidden(this.HiddenItems, true);
            }
        }

        private void ApplyColorOverrides(Document document)
        {
            if (this.ColorOverrides.Any())
            {
                // Colors are applied one item at a time because each item can carry a different
                // color.
                foreach (Bim360ColorOverride coi in this.ColorOverrides)
                {
                    document.Models.OverrideTemporaryColor(Utils.AsEnumerable(coi.ModelItem), coi.Color);
                }
            }
        }

        private void ApplyTransparencyOverrides(Document document)
        {
            if (this.TransparentItems.Any())
            {
                // Transparent items get 0.75 and isolated items get 0.0. The isolated set is
                // applied second.
                document.Models.OverrideTemporaryTransparency(this.TransparentItems, 0.75);
            }
            if (this.IsolatedItems.Any())
            {
                document.Models.OverrideTemporaryTransparency(this.IsolatedItems, 0.0);
            }
        }

        /// <summary>
        /// Builds a collection from BIM 360 path ids. Entries that cannot be resolved are dropped
        /// without notice, so the result can be shorter than the input.
        /// </summary>
        private static ModelItemCollection GetNwItems(Bim360DocumentInfo bim360DocumentInfo, Collection<view_model_path_id> bim360Items)
        {
            ModelItemCollection mic = bim360DocumentInfo.Document.Models.CreateCollection();
            foreach (view_model_path_id vmpi in bim360Items)
            {
                ModelItem mi = GetNwItem(bim360DocumentInfo, vmpi);
                if (null != mi)
                {
                    mic.Add(mi);
                }
            }
            return mic;
        }

        private static ModelItem GetNwItem(Bim360DocumentInfo bim360DocumentInfo, view_model_path_id bim360Item)
        {
            Guid modelUrnGuid;

            // Returns null when model_id is not a GUID, when that GUID is not a known model, or
            // when the path id is empty or whitespace. Otherwise it returns whatever ResolvePathId
            // gives, which callers check for null.
            if (Guid.TryParse(bim360Item.model_id, out modelUrnGuid) && bim360DocumentInfo.Id2IndexDict.Keys.Contains(modelUrnGuid))
            {
                ModelItemPathId itemPathId = new ModelItemPathId();
                itemPathId.ModelIndex = bim360DocumentInfo.Id2IndexDict[modelUrnGuid];
                itemPathId.PathId = bim360Item.path_id;
                if (!string.IsNullOrWhiteSpace(itemPathId.PathId))
                {
                    return bim360DocumentInfo.Document.Models.ResolvePathId(itemPathId);
                }
            }
            return null;
        }

        /// <summary>
        /// Reverse of ConvertCurrentView2Bim360View. Builds a Bim360View from a BIM 360 model-view
        /// node by turning camera and clip data back into JSON strings and resolving each stored
        /// path id to an item in the open document.
        /// </summary>
        public static Bim360View ConvertModelViewNode2Bim360View(Bim360DocumentInfo documentInfo, Bim360ModelNode modelViewNode)
        {
            Bim360View bim360View = new Bim360View(documentInfo.Document);
            if (null != modelViewNode.view_info)
            {
                try
                {
                    // view_info is serialized and parsed again to get an editable JObject. Empty
                    // string values for the distance types and ImageFit are removed before the
                    // camera string is built.
                    JObject viewJson = JsonConvert.DeserializeObject(JsonConvert.SerializeObject(modelViewNode.view_info, Utils.GetJsonSerializerSettings())) as JObject;
                    // An empty FarDistanceType removes its distance as well. For example,
                    // FarDistanceType "" with FarDistance 0 leaves neither key. A missing key
                    // casts to null, does not equal "", and is left alone.
                    if ("" == (string)viewJson["FarDistanceType"])
                    {
                        viewJson.Remove("FarDistanceType");
                        viewJson.Remove("FarDistance");
                    }
                    if ("" == (string)viewJson["NearDistanceType"])
                    {
                        viewJson.Remove("NearDistanceType");
                        viewJson.Remove("NearDistance");
                    }
                    if ("" == (string)viewJson["ImageFit"])
                    {
                        viewJson.Remove("ImageFit");
                    }
                    bim360View.Camera = JsonConvert.SerializeObject(viewJson, Utils.GetJsonSerializerSettings());
                }
                catch (Exception)
                {
                }
            }
            if (null != modelViewNode.clip_plane_set)
            {
                try
                {
                    // If this fails, ClippingPlanes stays empty and ApplyClippingPlanes applies a
                    // disabled clip-plane set instead.
                    bim360View.ClippingPlanes = JsonConvert.SerializeObject(modelViewNode.clip_plane_set, Utils.GetJsonSerializerSettings());
                }
                catch (Exception)
                {
                }
            }
            // Each set is read only when both the set and its item list are present.
            if (null != modelViewNode.selection_set && null != modelViewNode.selection_set.selected_objects)
            {
                bim360View.SelectedItems.CopyFrom(GetNwItems(documentInfo, modelViewNode.selection_set.selected_objects));
            }
            if (null != modelViewNode.hidden_set && null != modelViewNode.hidden_set.hidden_objects)
            {
                bim360View.HiddenItems.CopyFrom(GetNwItems(documentInfo, modelViewNode.hidden_set.hidden_objects));
            }
            if (null != modelViewNode.transparent_set && null != modelViewNode.transparent_set.transparent_objects)
            {
                bim360View.TransparentItems.CopyFrom(GetNwItems(documentInfo, modelViewNode.transparent_set.transparent_objects));
            }
            // Isolated items come from the transparent set's isolated list, and
            // ApplyTransparencyOverrides later gives them 0.0 transparency.
            if (null != modelViewNode.transparent_set && null != modelViewNode.transparent_set.isolated_objects)
            {
                bim360View.IsolatedItems.CopyFrom(GetNwItems(documentInfo, modelViewNode.transparent_set.isolated_objects));
            }
            if (null != modelViewNode.color_object_set && null != modelViewNode.color_object_set.color_objects)
            {
                bim360View.ColorOverrides.Clear();
                foreach (color_object ci in modelViewNode.color_object_set.color_objects)
                {
                    // Color entries whose path id cannot be resolved are skipped without notice.
                    ModelItem mi = GetNwItem(documentInfo, ci.model_path_id);
                    if (null != mi)
                    {
                        Bim360ColorOverride coi = new Bim360ColorOverride();
                        coi.ModelItem = mi;
                        coi.Color = new Color(ci.red, ci.green, ci.blue);
                        bim360View.ColorOverrides.Add(coi);
                    }
                }
            }
            return bim360View;
        }

        /// <summary>
        /// Runs the export path: captures the current view, then builds the payload from it.
        /// </summary>
        public static Bim360ViewData ConvertView(Bim360DocumentInfo documentInfo, Autodesk.Pelvotor.Api.View view)
        {
            Bim360View bim360View = ConvertCurrentView2Bim360View(documentInfo, view);
            Bim360ViewData viewData = new Bim360ViewData(documentInfo, bim360View);
            return viewData;
        }

        /// <summary>
        /// Returns true only when the string parses to a JSON object whose Enabled value reads as
        /// true. For example, an object with Enabled true gives true. Unparsable input, a
        /// non-object result or a missing Enabled gives false.
        /// </summary>
        public static bool GetClipPlanesEnabled(string clipPlanesJson)
        {
            JObject clipPlanes = null;
            try
            {
                clipPlanes = JsonConvert.DeserializeObject(clipPlanesJson) as JObject;
            }
            catch (Exception)
            {
            }
            if (null != clipPlanes)
            {
                JToken enabled = clipPlanes.GetValue("Enabled");
                return null != enabled ? enabled.Value<bool>() : false;
            }
            return false;
        }

    }
}
