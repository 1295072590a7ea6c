// Engine stand-in: Autodesk.Pelvotor.OdViewDll.ITooltipCB, through which the native bars show their
// tooltips in the managed dock windows. No part holds it.
using System.Windows.Forms;

namespace Autodesk.Pelvotor.OdViewDll
{
    public interface ITooltipCB
    {
        void Trigger(string text, Control owner);

        void Clear();
    }
}
