/*
 * Produces a WPF data object on request for its caller to use.
 */
using System.Windows;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    public interface IDataObjectProvider
    {
        IDataObject ProvideDataObject();
    }
}
