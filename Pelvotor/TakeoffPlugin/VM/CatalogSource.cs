namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    /// <summary>
    /// A source of catalogs the project setup wizard can offer besides its listed catalog files;
    /// ProjectSetupUtilities.LoadCatalogSources adds none.
    /// </summary>
    public class CatalogSource
    {
    }
}
