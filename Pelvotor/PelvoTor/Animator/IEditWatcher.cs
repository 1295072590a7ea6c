/*
 * Receives the EditState flags that changed after an edit.
 */
namespace PelvoTor.Animator
{
    public interface IEditWatcher
    {
        void Update( EditState.eFlag changed );
    }
}
