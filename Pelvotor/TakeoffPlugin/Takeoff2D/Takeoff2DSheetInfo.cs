using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
    /// <summary>
    /// A class for 2D sheet info.
    /// </summary>
    public class Takeoff2DSheetInfo
    {
        /// <summary>
        /// The base units of the model
        /// </summary>
        public Units SheetUnits { get; set; }
        /// <summary>
        /// Indicates whether the model is visible
        /// </summary>
        public bool Visible { get; private set; }
        /// <summary>
        /// The transform for the model
        /// </summary>
        public Transform3D Transform { get; private set; }
        /// <summary>
        /// GUID of the model this sheet info is for
        /// </summary>
        public Guid ModelGuid { get; private set; }
        /// <summary>
        /// A collection of the viewports on the sheet
        /// </summary>
        public ICollection<Takeoff2DViewport> Viewports { get; private set; }

        /// <summary>
        /// Constructor for Takeoff2DSheetInfo
        /// </summary>
        /// <param name="model">Active Model</param>
        public Takeoff2DSheetInfo(Model model)
        {
            SheetUnits = model.Units;
            // Visibility is read from the main document at construction, so it is a snapshot;
            // later hide or show changes are only seen by building a new info and comparing.
            Visible = !Autodesk.Pelvotor.Api.Application.MainDocument.Models.IsHidden(new List<ModelItem> { model.RootItem });
            Transform = model.Transform;
            ModelGuid = model.Guid;
        }

        /// <summary>
        /// Get the viewports for the sheet
        /// </summary>
        /// <param name="model">model to get the viewports for</param>
        public void SetViewports(Model model)
        {
            // A null model keeps any earlier viewports rather than clearing them.
            if (model != null)
            {
                Viewports = Takeoff2DMarkupUtility.GetViewports(model);
            }
            // Viewports is never left null after this call, so callers can enumerate it without a
            // check.
            if (Viewports == null)
            {
                Viewports = new List<Takeoff2DViewport>();
            }
        }
        /// <summary>
        /// Does all the checks to as if the sheet info is the same
        /// </summary>
        /// <param name="sheetInfo">Sheetinfo to compare</param>
        /// <returns>True sheet infos are the same</returns>
        public bool Equals(Takeoff2DSheetInfo sheetInfo)
        {
            if (sheetInfo == null)
                return false;

            // Viewports are not compared, so two infos with different viewports still count as
            // equal. The transform uses a tolerant compare so tiny floating-point drift does not
            // count as a change.
            return SheetUnits == sheetInfo.SheetUnits &&
                   Visible == sheetInfo.Visible &&
                   Transform.TolerantEquals(sheetInfo.Transform) &&
                   ModelGuid == sheetInfo.ModelGuid;
        }
        /// <summary>
        /// Check just some of the infos that would change the visual result.
        /// </summary>
        /// <param name="sheetInfo">Sheetinfo to compare</param>
        /// <returns>True sheet infos are the units and transform are the same</returns>
        public bool UnitsAndTransfromEquals(Takeoff2DSheetInfo sheetInfo)
        {
            if (sheetInfo == null)
                return false;

            // Visibility and model GUID are ignored here; only units and transform change the
            // drawn geometry.
            return SheetUnits == sheetInfo.SheetUnits &&
                   Transform.TolerantEquals(sheetInfo.Transform);
        }
        /// <summary>
        /// Get the model to use for Takeoff 2d markup
        /// </summary>
        /// <returns>Model to use for Takeoff 2d markup</returns>
        public static Model GetModel()
        {
            var selection = Pelvotor.Api.Application.MainDocument.CurrentSelection;
            // With nothing selected, the first model of the document is used.
            if (selection.IsEmpty)
                return Pelvotor.Api.Application.MainDocument.Models.First;

            Model foundModel = null;
            var modelGuid = Guid.Empty;
            foreach (var item in selection.SelectedItems)
            {
                // The first selected item fixes the candidate model; every later item must belong
                // to the same model.
                if (foundModel == null)
                {
                    foundModel = item.Model;
                    if (foundModel != null)
                        modelGuid = foundModel.Guid;
                }
                else if (item.Model == null || modelGuid != item.Model.Guid)
                    return Pelvotor.Api.Application.MainDocument.Models.First;
            }

            // Reached when the selected items have no model.
            if (foundModel == null)
                return Pelvotor.Api.Application.MainDocument.Models.First;

            return foundModel;
        }
    }
}
