// Engine stand-in: Autodesk.Pelvotor.OdViewDll.MakeFrameModal, which makes the native main frame modal while a
// plug-in shows its own dialog (until disposed). There is no native frame here.
using System;

namespace Autodesk.Pelvotor.OdViewDll
{
    public sealed class MakeFrameModal : IDisposable
    {
        public void Dispose()
        {
        }
    }
}
