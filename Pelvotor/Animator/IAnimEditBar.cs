

/*
 * Declares what an animator edit bar provides: the EntryControlBar it wraps, plus calls to update
 * it when idle, refresh it, or apply a new EditState.
 */
namespace Autodesk.Pelvotor.Animator
{
using PelvoTor.clr;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Interop;
using Autodesk.Pelvotor.Gui.Interop.ComApi;
using Autodesk.Pelvotor.Gui.Interop.Roamer;
using Autodesk.Pelvotor.Gui.Roamer;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Animator.Plugin;
using Nwg = Autodesk.Pelvotor.Gui;
    public interface IAnimEditBar
    {
        void IdleUpdate();

        /// <summary>
        /// Callers pass the edit state that the bar should reflect.
        /// </summary>
        void SetState(EditState state);

        void UpdateBar();

        EntryControlBar Bar { get;}
    }//End of interface IAnimEditBar

}
