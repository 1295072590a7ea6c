/*
 * Contract for an animation edit bar that wraps an EntryControlBar and is kept in step with
 * EditState.
 */
using PelvoTor.CommonGUI;
using PelvoTorAPI = Autodesk.Pelvotor.Api.Plugins;
using PelvoTor.clr;


namespace PelvoTor.Animator
{
    public interface IAnimEditBar
    {
        EntryControlBar Bar { get; }        //read-only
        void UpdateBar();

        void IdleUpdate();

        void SetState( EditState state );
    }
}
