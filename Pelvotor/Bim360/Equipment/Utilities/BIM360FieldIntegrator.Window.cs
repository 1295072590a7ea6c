// The program's own missing part of BIM360FieldIntegrator (the rest stands in BIM360FieldIntegrator.cs):
// how one equipment record joins the model item it names, written from its callers. The record's
// properties and attachments become the item's "BIM 360" tab in the properties window, through the
// COM API state as the vector helpers beside it expect.
using Autodesk.Pelvotor.Api.ComApi;
using Autodesk.Pelvotor.Api.Interop.ComApi;
using Autodesk.Pelvotor.Bim360.Equipment.Entities;

namespace Autodesk.Pelvotor.Bim360.Equipment.Utilities
{
    public partial class BIM360FieldIntegrator
    {
        private void AddBIM360PropertiesToModelPropertiesWindow(field_properties_response field, int modelIndex, string modelItemPathId)
        {
            InwOpState10 state = ComApiBridge.State;
            InwOaPropertyVec propertyVector = (InwOaPropertyVec)state.ObjectFactory(nwEObjectType.eObjectType_nwOaPropertyVec, null, null);
            field_property[] fieldProperties = field.properties;
            field_attachment[] fieldAttachments = field.attachments;
            AddPropertiesToPropertyVector(ref fieldProperties, ref propertyVector, ref state);
            AddAttachmentsToPropertyVector(ref fieldAttachments, ref propertyVector, ref state);
            state.SetUserDefined(modelIndex, modelItemPathId, _BIM360PropertiesTabName, propertyVector);
        }
    }
}
