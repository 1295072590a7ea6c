// The program's own missing classes: the bodies of the BIM 360 Field "properties" call that
// FieldExtensions.v3_get_field_properties reads (one equipment record: where it stands in the model,
// its properties and its attachments), written from their callers (BIM360FieldIntegrator).
namespace Autodesk.Pelvotor.Bim360.Equipment.Entities
{
    public class field_properties_response
    {
        public string[] model_locations { get; set; }
        public field_property[] properties { get; set; }
        public field_attachment[] attachments { get; set; }
    }

    public class field_property
    {
        public string name { get; set; }
        public string value { get; set; }
    }

    public class field_attachment
    {
        public string name { get; set; }
        public string link { get; set; }
    }
}
