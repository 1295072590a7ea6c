using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Model;
namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Common
{
    /// <summary>
    /// Generalization of specific entity visitors.
    /// </summary>
    public interface IImporterVisitor
    {
        /// <summary>
        /// Visitor for importer. Each entity is responsible for implementing its own visitation method.
        /// </summary>
        /// <param name="entity">The entity to import.</param>
        bool Visit(Entity entity);
    }
}
