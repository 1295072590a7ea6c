// Engine stand-in: PelvoTor.clr.LcOpState (partial) as the newer render and lights code calls it:
// an undoable edit on the document (BeginEdit/EndEdit, the kernel's edit scope) and the document's
// viewer. The stand-in has no 3D view: its viewer draws nothing.
namespace PelvoTor.clr
{
    using System;
    using System.Collections.Generic;
    using Autodesk.Pelvotor.Internal.ApiImplementation;

    public partial class LcOpState
    {

        /// <summary>Opens an edit of the document (the kernel's edit scope; other states have none).</summary>
        public void BeginEdit(string userDesc)
        {
            (this as LcOpKernel)?.BeginEdit(userDesc);
        }

        public void EndEdit()
        {
            (this as LcOpKernel)?.EndEdit();
        }
    }
}
