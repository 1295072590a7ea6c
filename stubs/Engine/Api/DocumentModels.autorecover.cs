// Host API stand-in: the first model of a document (Autodesk.Pelvotor.Api.DocumentParts.DocumentModels.First),
// null when there is none.
namespace Autodesk.Pelvotor.Api.DocumentParts
{
    public partial class DocumentModels
    {
        public Model First
        {
            get { return m_models.Count > 0 ? m_models[0] : null; }
        }
    }
}
