// Engine stand-in: the element class of the fragment transform element (global LcOpShadFragTransformElement,
// partial), as the newer GUI's state watchers name it (the newer code reaches the native name).
public partial struct LcOpShadFragTransformElement
{
    public static PelvoTor.clr.LcOpElementClass GetClass()
    {
        return Autodesk.Pelvotor.Api.Interop.RenderDocumentElements.ClassOf<LcOpShadFragTransformElement>();
    }
}
