/*
 * Pairs a display string with the interop UV-direction value it labels; both are plain settable
 * properties with no validation.
 */
using Autodesk.Pelvotor.Api.Interop;


namespace Autodesk.Pelvotor.RenderPlugin.VM
{
    public class UVDirectionEachFace
    {
        public string UVDisplay
        {
            get;
            set;
        }

        public Autodesk.Pelvotor.Api.Interop.LcOpTextureSpaceUVDirectionEachFace UVID
        {
            get;
            set;
        }
    }
}
