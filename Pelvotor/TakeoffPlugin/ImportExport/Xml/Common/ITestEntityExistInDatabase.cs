/*
 * Reports whether an entity already exists in the database, returning its id through out.
 */
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Model;
namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Common
{
    public interface ITestEntityExistInDatabase
    {
        bool Test(Entity entity, out long id);
    }
}
