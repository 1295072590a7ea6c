// Engine stand-in: Autodesk.Pelvotor.OdViewDll.DialogHandle, a native dialog bar the main window hosts in a
// dock window. No part holds it. The stand-in has no native dialogs: GetById finds none.
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.OdViewDll
{
    public class DialogHandle
    {
        private DialogHandle()
        {
        }

        public static DialogHandle GetById(ToolbarEnum id)
        {
            return null;
        }

        public Size MinSize { get { return Size.Empty; } }

        public void Create(Control parent)
        {
        }

        public void ShowWindow(bool show)
        {
        }

        public void Activate()
        {
        }
    }
}
