// Host API stand-in: DocumentModels.First (the first model, or null) and the change events the BIM 360
// views pane watches (materials and properties of the models' items; the stand-in engine changes
// neither, so they are not raised by it).
using System;
using System.Linq;

namespace Autodesk.Pelvotor.Api.DocumentParts
{
    public partial class DocumentModels
    {
        public Model First { get { return m_models.FirstOrDefault(); } }

        public event EventHandler<EventArgs> ModelGeometryMaterialChanged;

        public event EventHandler<EventArgs> ModelItemPropertiesChanged;

        internal void OnModelGeometryMaterialChanged() { ModelGeometryMaterialChanged?.Invoke(m_document, EventArgs.Empty); }

        internal void OnModelItemPropertiesChanged() { ModelItemPropertiesChanged?.Invoke(m_document, EventArgs.Empty); }
    }
}
