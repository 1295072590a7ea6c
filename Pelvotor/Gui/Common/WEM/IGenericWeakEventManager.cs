/*
 * Pairs a source of a given type with a WPF weak event listener, and undoes that pairing.
 */
using System.Windows;

namespace Autodesk.Pelvotor.Gui.Common.WEM
{
    public interface IGenericWeakEventManager<SourceOfEventType>
    {
        void ConnectSourceToListener(SourceOfEventType source, IWeakEventListener listener);

        void DisconnectSourceFromListener(SourceOfEventType source, IWeakEventListener listener);
    }
}
