// Engine stand-in: the module functions and globals that the 029 Roamer.Interop classes and the
// 037 Api.Interop LcRm* wrappers call through Module1: the C++ runtime's start-up and exit
// globals and allocation helpers, the viewpoint tags, measure tools, selection inspector,
// animation observer, link attachment points, track-back, navigation and object manipulation
// calls. There is no viewer or window here: queries give the empty value, and only what a caller
// stores is kept (current tag, attachment points, the edit-default-viewpoint command, initialised
// flags, the current material's transparency); the current transform is the selection's.
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Gui.Interface;

internal unsafe partial class Module1
{
    // ---- C++ runtime: start-up state, exit lists, the module lock --------------------------

    internal static uint __scrt_native_dllmain_reason = uint.MaxValue;
    internal static __scrt_native_startup_state __scrt_current_native_startup_state;
    // __onexitbegin_app_domain, __onexitend_app_domain, __exit_list_size_app_domain,
    // _app_exit_callback, _exit_callback and _cexit: one copy, in Module1.Utilities.cs.

    internal static bool xk;
    internal static bool xq;
    internal static bool xn;
    internal static bool xo;
    internal static bool xi;
    internal static int xl;
    internal static int xm;
    internal static int xd;
    internal static c.Progress xp;
    internal static c.Progress xf;
    internal static c.Progress xr;
    internal static c.Progress xh;
    internal static void* ye;
    internal static int yf;
    internal static delegate*<void>* yc;
    internal static delegate*<void>* yg;
    internal static ulong yd;

    // Start-up runs inside the managed host here, never under the native loader.
    internal static bool agx() { return false; }
    internal static bool agy() { return false; }
    internal static void ahs() { }
    internal static void ahb() { }
    internal static void ahp(c.LanguageSupport* support) { }

    internal static void* EncodePointer(void* pointer)
    {
        return pointer;
    }

    // The module lock object is held through a GC handle kept in ye.
    internal static void aie(object value)
    {
        ye = (void*)GCHandle.ToIntPtr(GCHandle.Alloc(value));
    }

    internal static object aif()
    {
        return ye == null ? null : GCHandle.FromIntPtr((IntPtr)ye).Target;
    }

    internal static void aig()
    {
        if (ye != null)
            GCHandle.FromIntPtr((IntPtr)ye).Free();
        ye = null;
    }

    // ---- C++ runtime: memory ------------------------------------------------------------

    internal static void* yt(ulong bytes)
    {
        return (void*)Marshal.AllocHGlobal((IntPtr)(long)bytes);
    }

    internal static void* @new(ulong bytes)
    {
        return (void*)Marshal.AllocHGlobal((IntPtr)(long)bytes);
    }

    internal static void yo()
    {
        throw new OutOfMemoryException("string too long");
    }

    internal static void aju(void* block, ulong bytes)
    {
        if (block != null)
            Marshal.FreeHGlobal((IntPtr)block);
    }

    internal static void yr(std.ej* block, ulong bytes)
    {
        aju(block, bytes);
    }

    internal static void aem(ulong block)
    {
        aju((void*)block, 0ul);
    }

    // Native containers and strings hold nothing in this engine, so releasing them frees nothing.
    internal static void ali(ae* entry) { }
    internal static void alp(LcOpNotify* notify) { }
    internal static void abq(std.dl* self) { }
    internal static void abr(std.dm* self) { }
    internal static void abn(std.du* self, std.dw* other) { }
    internal static void abx(std.dj* self) { }
    internal static void air(LcUWideString* text) { }
    internal static void ayf(LcUExOptionSet* options) { }
    internal static void ajr(LcUData* data) { }
    internal static void ayl(LcLPos3f* position) { }
    internal static void arf(LcOpModificationState* state) { }
    internal static void afk(std.NativePointerBox* box) { }

    internal static void* adb(std.dw* self)
    {
        return null;
    }

    internal static std.dk* aeh(std.dk* location, a.bo* source, std.df* allocator) { return location; }
    internal static std.dk* aei(std.dk* location, a.aa* source, std.df* allocator) { return location; }
    internal static std.dk* aej(std.dk* location, a.x* source, std.df* allocator) { return location; }

    internal static std.dt* afc(std.dw* self, long head, std.di* value)
    {
        return null;
    }

    internal static void brk(std.NativeBuffer32* target, std.NativeBuffer32* source)
    {
        Buffer.MemoryCopy(source, target, 32, 32);
    }

    internal static void brl(LcUData* target, LcUData* source)
    {
        Buffer.MemoryCopy(source, target, 16, 16);
    }

    // ---- Win32 ------------------------------------------------------------------------------

    internal static int InvalidateRect(HWND__* window, long rect, int erase) { return 0; }
    internal static HWND__* SetFocus(HWND__* window) { return null; }

    // ---- Viewpoints: the edit-default-viewpoint command --------------------------------------

    internal static void afx(IExecuteCommand edit_default_vp_cmd)
    {
        Cmd.s_edit_default_vp_cmd = edit_default_vp_cmd;
    }

    // ---- Viewpoint comment tags (LcRmViewpointComments) ---------------------------------------

    private static ulong s_current_tag_id;

    // There are no tagged comments, so the first and last tag are both 0.
    internal static void bfv() { s_current_tag_id = 0ul; }
    internal static ulong bfu() { return 0ul; }
    internal static ulong bft() { return 0ul; }
    internal static void bfs(ulong id) { s_current_tag_id = id; }
    internal static ulong bfr() { return s_current_tag_id; }
    internal static void bfq() { }
    internal static void bfp() { }
    internal static void bfo() { }
    internal static void bfn() { s_current_tag_id = bft(); }
    internal static void bfm() { s_current_tag_id = bfu(); }

    // ---- Link attachment points (LcRmLinks.AddAttachPoint) ------------------------------------

    // Picking a point needs a viewer; the point is recorded on the item itself.
    internal static void bfc(HWND__* capture_wnd, LcOmWin32KernelEx* state, LcOaModelItem* item, LcOaURLDef* link)
    {
        NativeObjects.State<Autodesk.Pelvotor.Api.Hyperlink.LinkState>(link).AttachmentPoints.Add(Autodesk.Pelvotor.Api.ModelItem.InternalCustomCreator((IntPtr)item, null));
    }

    // ---- Initialise / Terminate pairs --------------------------------------------------------

    private static bool s_measure_tools;
    private static bool s_full_measure_tools;
    private static bool s_selection_inspector;
    private static bool s_track_back;
    private static bool s_auto_cam;

    internal static void bez() { s_measure_tools = true; }
    internal static void bey() { s_measure_tools = false; }
    internal static bool bex() { return s_measure_tools; }
    internal static void ane() { s_full_measure_tools = true; }
    internal static void anc() { s_full_measure_tools = false; }
    internal static bool anb() { return s_full_measure_tools; }
    internal static void bee() { s_selection_inspector = true; }
    internal static void bed() { s_selection_inspector = false; }
    internal static bool bec() { return s_selection_inspector; }
    internal static void anu() { s_track_back = true; }
    internal static void ant() { s_track_back = false; }
    internal static bool ans() { return s_track_back; }
    internal static void yl() { s_auto_cam = true; }
    internal static void yk() { s_auto_cam = false; }
    internal static int yj() { return s_auto_cam ? 1 : 0; }

    // ---- Rules, animation observer, selection inspector --------------------------------------

    // The engine's rule plug-ins: NativeModule.rules.cs.
    internal static LcOpRulePlugin* bej(int plugin_idx) { return NativeModule.GetRulePluginAt(plugin_idx); }

    internal class ObserverState
    {
        public LcRmAnimationListener* Listener;
    }

    internal static void bfy(LcRmAnimationObserver* observer, LcRmAnimationListener* listener)
    {
        NativeObjects.State<ObserverState>(observer).Listener = listener;
    }

    internal static LcUWeakReferenceHandle* ajt(LcUWeakReferenceTarget* target) { return null; }

    // The inspector's collection (bdx, bdy, bdw, bef, beg): Module1.SelectionInspector.cs.
    internal static LcOaModelItem* azn(LcOaPathLinkHandle* path) { return (LcOaModelItem*)path; }

    // ---- Track-back, section picks, framework interface --------------------------------------

    internal static LcOaModelItem* alw(LcOaPathLinkHandle* path) { return (LcOaModelItem*)path; }

    // No authoring tool is connected to send an item back to.
    internal static bool anq(LcOaModelItem* item) { return false; }

    internal static void* alz(LcRmSectionPickReturn* pick) { return null; }
    internal static void* amb(LcRmSectionPickReturn* pick) { return null; }

    internal static LcRmFrameworkInterfaceNative* yq() { return null; }

    // ---- Navigation (LcRmAutoCAM): no viewer, so nothing to open or show; zoom selected (xj) moves
    // the current view (NativeMethods.RoamerInterop.cs) -----------------------------------------------------

    internal static void yb() { }
    internal static void xz(LcRmToolImpl type) { }
    internal static int xx() { return 0; }
    internal static void xw() { }
    internal static void xu() { }
    internal static void xt() { }
    internal static void xs() { }
    internal static void xj() { NativeMethods.LcRmAutoCAM_OnZoomSelected(); }
    internal static int xb(LcRmAutoCAMNavBarToolGroupImpl group) { return 0; }
    internal static int xa(int tag) { return 0; }
    internal static void wz(LcRmAutoCAMNavBarToolGroupImpl group, bool enable) { }
    internal static bool wy(LcRmAutoCAMNavBarToolGroupImpl group) { return false; }
    internal static void wx() { }
    internal static bool ww() { return false; }
    internal static bool wv() { return false; }
    internal static void wu() { }
    internal static void wt(LcRmToolImpl type) { }
    internal static bool ws() { return false; }

    // ---- Object manipulation ------------------------------------------------------------------

    private static double s_current_transparency;
    private static LcLColor* s_current_diffuse;

    // The current transform: none with nothing selected, else the first selected item's that has one
    // (the identity when none has).
    internal static LcLTransform3f* aox()
    {
        Autodesk.Pelvotor.Api.ModelItemCollection selected = Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection.SelectedItems;
        if (selected.IsEmpty)
            return null;
        // The block's state is that item's transform (Value makes a new one); without one it reads the identity.
        Autodesk.Pelvotor.Api.ModelItem item = selected.FirstOrDefault(i => i.HasTransform);
        return NativeObjects.New<LcLTransform3f>(item == null ? null : item.Transform.Value.Matrix);
    }
    internal static double wr() { return s_current_transparency; }
    internal static void wq(double transparency) { s_current_transparency = transparency; }

    internal static LcLColor* wp()
    {
        if (s_current_diffuse == null)
            s_current_diffuse = NativeObjects.New<LcLColor>();
        return s_current_diffuse;
    }
}

internal enum __scrt_native_startup_state
{
    uninitialized,
    initializing,
    initialized
}
