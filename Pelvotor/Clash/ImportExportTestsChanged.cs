using Microsoft.Practices.Prism.Events;

namespace Autodesk.Pelvotor.Clash
{
    /// <summary>
    /// A signal used by Prism Event Aggregator to notify subscribing views that
    /// the current Clash tests have been updated, either from loading from a file,
    /// or by manually selecting a new set of tests
    /// </summary>
    public class ImportExportTestsChanged : CompositePresentationEvent<bool> { }
}
