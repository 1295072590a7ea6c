namespace Autodesk.Pelvotor.Animator
{
using Autodesk.Pelvotor.Animator.Document.Interop;
    public interface IEditWatcher
    {
        /// <summary>
        /// The argument carries the EditState flags that changed.
        /// </summary>
        void Update(EditState.eFlag changed);
    }//End of interface IEditWatcher
}
