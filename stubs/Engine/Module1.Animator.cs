// Engine stand-in: the native animator and scripter functions (012 LcAn* wrappers) behind Module1.
// Animation flags, key frame times, scene end times, camera key frame values, selection key frame
// transforms, the scripting switch and the scripts' activity are kept on the native object (EngineBag) and read back; the
// rest (playback, script actions and events) is the engine's and gives the empty value.
using System;
using Autodesk.Pelvotor.Api;

internal partial class Module1
{
    // Class Initialise / Terminate / IsInitialised.
    public static void agb() { EngineBag.Initialise("LcAnSceneFolder"); }
    public static void aga() { EngineBag.Terminate("LcAnSceneFolder"); }
    public static bool afz() { return EngineBag.IsInitialised("LcAnSceneFolder"); }
    public static void ahv() { EngineBag.Initialise("LcAnCameraKeyFrame"); }
    public static void ahu() { EngineBag.Terminate("LcAnCameraKeyFrame"); }
    public static bool aht() { return EngineBag.IsInitialised("LcAnCameraKeyFrame"); }
    public static void agh() { EngineBag.Initialise("LcAnFolder"); }
    public static void agg() { EngineBag.Terminate("LcAnFolder"); }
    public static bool agf() { return EngineBag.IsInitialised("LcAnFolder"); }
    public static void bkn() { EngineBag.Initialise("LcAnSelectionKeyFrame"); }
    public static void bkm() { EngineBag.Terminate("LcAnSelectionKeyFrame"); }
    public static bool bkl() { return EngineBag.IsInitialised("LcAnSelectionKeyFrame"); }
    public static void agv() { EngineBag.Initialise("LcAnScene"); }
    public static void agu() { EngineBag.Terminate("LcAnScene"); }
    public static bool agt() { return EngineBag.IsInitialised("LcAnScene"); }
    public static void aev() { EngineBag.Initialise("LcAnClipAnim"); }
    public static void aeu() { EngineBag.Terminate("LcAnClipAnim"); }
    public static bool aet() { return EngineBag.IsInitialised("LcAnClipAnim"); }
    public static void aib() { EngineBag.Initialise("LcAnClipKeyFrame"); }
    public static void aia() { EngineBag.Terminate("LcAnClipKeyFrame"); }
    public static bool ahz() { return EngineBag.IsInitialised("LcAnClipKeyFrame"); }
    public static void abw() { EngineBag.Initialise("LcAnRootFolder"); }
    public static void abv() { EngineBag.Terminate("LcAnRootFolder"); }
    public static bool abu() { return EngineBag.IsInitialised("LcAnRootFolder"); }

    // LcAnAnimationGroup: active, looped, ping pong; GetFlags gives them as bits (active 1, looped 2, ping pong 4).
    public static unsafe bool ahd(void* p) { return EngineBag.Get(p, "active", true); }
    public static unsafe bool ahc(void* p) { return EngineBag.Get(p, "looped", false); }
    public static unsafe bool ahb(void* p) { return EngineBag.Get(p, "pingpong", false); }
    public static unsafe void aha(void* p, bool set) { EngineBag.Set(p, "active", set); }
    public static unsafe void agz(void* p, bool set) { EngineBag.Set(p, "looped", set); }
    public static unsafe void agy(void* p, bool set) { EngineBag.Set(p, "pingpong", set); }
    public static unsafe uint agx(void* p) { return (ahd(p) ? 1u : 0u) | (ahc(p) ? 2u : 0u) | (ahb(p) ? 4u : 0u); }

    // LcAnRootFolder.GetLongestTime.
    public static unsafe double abt(void* p) { return 0; }

    // LcAnKeyFrame: time and interpolation.
    public static unsafe double bks(void* p) { return EngineBag.Get(p, "time", 0.0); }
    public static unsafe bool bkr(void* p) { return EngineBag.Get(p, "interpolate", true); }
    public static unsafe void bkq(void* p, double time) { EngineBag.Set(p, "time", time); }
    public static unsafe void bkp(void* p, bool set) { EngineBag.Set(p, "interpolate", set); }

    // LcAnCameraKeyFrame: position, fields of view, roll, focal distance, camera.
    public static unsafe global::LcLPos3f* ahr(void* p) { return CopyOf<global::LcLPos3f, global::LcLPos3f.Values>(EngineBag.Get<IntPtr>(p, "position")); }
    public static unsafe double ahq(void* p) { return EngineBag.Get(p, "vfov", 0.0); }
    public static unsafe double ahp(void* p) { return EngineBag.Get(p, "hfov", 0.0); }
    public static unsafe double aho(void* p) { return EngineBag.Get(p, "roll", 0.0); }
    public static unsafe double ahn(void* p) { return EngineBag.Get(p, "focal", 0.0); }
    public static unsafe bool ahm(void* p) { return EngineBag.Get<object>(p, "focal") != null; }
    public static unsafe void ahl(void* p, void* pos) { EngineBag.Set(p, "position", (IntPtr)CopyOf<global::LcLPos3f, global::LcLPos3f.Values>((IntPtr)pos)); }
    public static unsafe void ahk(void* p, double angle) { EngineBag.Set(p, "vfov", angle); }
    public static unsafe void ahj(void* p, double angle) { EngineBag.Set(p, "hfov", angle); }
    public static unsafe void ahi(void* p, double angle) { EngineBag.Set(p, "roll", angle); }
    public static unsafe void ahh(void* p, double dist) { EngineBag.Set(p, "focal", dist); }
    public static unsafe void ahg(void* p) { EngineBag.Clear(p, "focal"); }
    public static unsafe global::LcNvCamera* ahf(void* p) { return (global::LcNvCamera*)EngineBag.Get<IntPtr>(p, "camera"); }
    public static unsafe void ahe(void* p, void* camera) { EngineBag.Set(p, "camera", (IntPtr)camera); }

    // LcAnFolder children (GetChild / EditChild).
    public static unsafe void* age(void* p, int pos) { return Child(p, pos); }
    public static unsafe void* agd(void* p, int pos) { return Child(p, pos); }

    // LcAnAction and LcAnEvent names.
    public static unsafe sbyte* aeq(void* p) { return EngineBag.Ansi(EngineBag.Get(p, "name", "")); }
    public static unsafe sbyte* aeh(void* p) { return EngineBag.Ansi(EngineBag.Get(p, "name", "")); }

    // LcAnSelectionKeyFrame: the transforms it holds (a value is set until cleared).
    public static unsafe uint bkj(void* p) { return 0; }
    public static unsafe global::LcLVec3f* bki(void* p) { return CopyOf<global::LcLVec3f, global::LcLVec3f.Values>(EngineBag.Get<IntPtr>(p, "translation")); }
    public static unsafe global::LcLRotation3f* bkh(void* p) { return CopyOf<global::LcLRotation3f, global::LcLRotation3f.Values>(EngineBag.Get<IntPtr>(p, "rotation")); }
    public static unsafe global::LcLRotation3f* bkg(void* p) { return CopyOf<global::LcLRotation3f, global::LcLRotation3f.Values>(EngineBag.Get<IntPtr>(p, "rotation_tool")); }
    public static unsafe global::LcLVec3f* bkf(void* p) { return CopyOf<global::LcLVec3f, global::LcLVec3f.Values>(EngineBag.Get<IntPtr>(p, "center")); }
    public static unsafe global::LcAnSelectionScale* bke(void* p) { return (global::LcAnSelectionScale*)EngineBag.Get<IntPtr>(p, "scale"); }
    public static unsafe global::LcLColor3f* bkd(void* p) { return CopyOf<global::LcLColor3f, global::LcLColor3f.Values>(EngineBag.Get<IntPtr>(p, "color")); }
    public static unsafe global::LcLVec3f* bkb(void* p) { return CopyOf<global::LcLVec3f, global::LcLVec3f.Values>(EngineBag.Get<IntPtr>(p, "scale_size")); }
    public static unsafe global::LcLRotation3f* bka(void* p) { return CopyOf<global::LcLRotation3f, global::LcLRotation3f.Values>(EngineBag.Get<IntPtr>(p, "scale_orientation")); }
    public static unsafe void bjz(void* p, void* v) { EngineBag.Set(p, "translation", (IntPtr)CopyOf<global::LcLVec3f, global::LcLVec3f.Values>((IntPtr)v)); }
    public static unsafe void bjy(void* p, void* v) { EngineBag.Set(p, "rotation", (IntPtr)CopyOf<global::LcLRotation3f, global::LcLRotation3f.Values>((IntPtr)v)); }
    public static unsafe void bjx(void* p, void* v) { EngineBag.Set(p, "scale", (IntPtr)v); }
    public static unsafe void bjw(void* p, void* v) { EngineBag.Set(p, "color", (IntPtr)CopyOf<global::LcLColor3f, global::LcLColor3f.Values>((IntPtr)v)); }
    public static unsafe void bjv(void* p, double value) { EngineBag.Set(p, "opacity", value); }
    public static unsafe void bju(void* p) { EngineBag.Clear(p, "translation"); }
    public static unsafe void bjt(void* p) { EngineBag.Clear(p, "rotation"); }
    public static unsafe void bjs(void* p) { EngineBag.Clear(p, "rotation_tool"); }
    public static unsafe void bjr(void* p) { EngineBag.Clear(p, "center"); }
    public static unsafe void bjq(void* p) { EngineBag.Clear(p, "scale"); }
    public static unsafe void bjp(void* p) { EngineBag.Clear(p, "color"); }
    public static unsafe void bjo(void* p) { EngineBag.Clear(p, "opacity"); }
    public static unsafe void bjn(void* p, void* v) { EngineBag.Set(p, "rotation_tool", (IntPtr)CopyOf<global::LcLRotation3f, global::LcLRotation3f.Values>((IntPtr)v)); }
    public static unsafe void bjm(void* p, void* v) { EngineBag.Set(p, "center", (IntPtr)CopyOf<global::LcLVec3f, global::LcLVec3f.Values>((IntPtr)v)); }
    public static unsafe void bjl(void* p, void* v) { EngineBag.Set(p, "scale_size", (IntPtr)CopyOf<global::LcLVec3f, global::LcLVec3f.Values>((IntPtr)v)); }
    public static unsafe void bjk(void* p, void* v) { EngineBag.Set(p, "scale_orientation", (IntPtr)CopyOf<global::LcLRotation3f, global::LcLRotation3f.Values>((IntPtr)v)); }

    // LcAnSavedViewPlayer (saved viewpoint animation playback: the engine's).
    public static unsafe bool ach(void* p, void* notify) { EngineBag.Set(p, "notify", (IntPtr)notify); return true; }
    public static unsafe bool acg(void* p, void* anim) { EngineBag.Set(p, "animation", (IntPtr)anim); return true; }
    public static unsafe void* acf(void* p) { return (void*)EngineBag.Get<IntPtr>(p, "animation"); }
    public static unsafe double ace(void* p) { return EngineBag.Get(p, "position", 0.0); }
    public static unsafe double acd(void* p) { return 0; }
    public static unsafe bool acc(void* p, double pos) { EngineBag.Set(p, "position", pos); return true; }
    public static unsafe void acb(void* p) { }
    public static unsafe void aca(void* p) { }
    public static unsafe void abz(void* p, double currentPos) { EngineBag.Set(p, "position", currentPos); }
    public static unsafe global::LcAnSavedViewPlayer* aby() { return EngineBag.Singleton<global::LcAnSavedViewPlayer>("LcAnSavedViewPlayer"); }

    // LcAnScript: its actions and events (the scripter engine's, ScripterSide.cs).
    public static unsafe int aep(void* p) { return ScripterSide.Count(p, "actions"); }
    public static unsafe void* aeo(void* p, int index) { return ScripterSide.At(p, "actions", index); }
    public static unsafe int aen(void* p) { return ScripterSide.Count(p, "events"); }
    public static unsafe void* aem(void* p, int index) { return ScripterSide.At(p, "events", index); }

    // LcAnScriptGUI: notify, root folder, scripting switch; editing scripts goes to the scripter engine (ScripterSide.cs).
    public static unsafe bool aec(void* p, void* notify) { EngineBag.Set(p, "notify", (IntPtr)notify); return true; }
    public static unsafe void aeb(void* p, void* notify) { EngineBag.Clear(p, "notify"); }
    public static unsafe void* aea(void* p) { return ScripterSide.Root(p); }
    public static unsafe bool adz(void* p) { return EngineBag.Get(p, "scripting", false); }
    public static unsafe void ady(void* p) { EngineBag.Set(p, "scripting", !adz(p)); }
    public static unsafe bool adu(void* p, bool notify, void* item) { return ScripterSide.Delete(item); }
    public static unsafe bool adt(void* p, bool notify, void* item, void* parent, int index) { return false; }
    public static unsafe global::LcAnScriptGUI.FolderStatus ads(void* p, void* item) { return ScripterSide.Status(item); }
    public static unsafe bool adr(void* p, bool notify, void* item, bool active) { return ScripterSide.SetActive(item, active); }
    public static unsafe bool adp(void* p, bool notify, void* item, int index, int movement) { return ScripterSide.Move(item, "actions", index, movement); }
    public static unsafe bool ado(void* p, bool notify, void* item, int index) { return ScripterSide.Remove(item, "actions", index); }
    public static unsafe void adn(void* p, void* item, int index) { }
    public static unsafe bool adm(void* p, void* item, int index) { return false; }
    public static unsafe void adl(void* p, void* item, int index) { }
    public static unsafe bool adk(void* p, bool notify, void* item) { return ScripterSide.Add<global::LcAnAction>(item, "actions", "Play Animation"); }
    public static unsafe bool adj(void* p, bool notify, void* item) { return ScripterSide.Add<global::LcAnAction>(item, "actions", "Stop Animation"); }
    public static unsafe bool adi(void* p, bool notify, void* item) { return ScripterSide.Add<global::LcAnAction>(item, "actions", "Show Viewpoint"); }
    public static unsafe bool adh(void* p, bool notify, void* item) { return ScripterSide.Add<global::LcAnAction>(item, "actions", "Pause"); }
    public static unsafe bool adg(void* p, bool notify, void* item) { return ScripterSide.Add<global::LcAnAction>(item, "actions", "Send Message"); }
    public static unsafe bool adf(void* p, bool notify, void* item) { return ScripterSide.Add<global::LcAnAction>(item, "actions", "Set Variable"); }
    public static unsafe bool ade(void* p, bool notify, void* item) { return ScripterSide.Add<global::LcAnAction>(item, "actions", "Store Property"); }
    public static unsafe bool adc(void* p, bool notify, void* item) { return ScripterSide.Add<global::LcAnAction>(item, "actions", "Load Model"); }
    public static unsafe bool adb(void* p, bool notify, void* item, int index, void* line) { return ScripterSide.SetLine(item, index, line); }
    public static unsafe bool acz(void* p, bool notify, void* item, int index, int movement) { return ScripterSide.Move(item, "events", index, movement); }
    public static unsafe bool acy(void* p, bool notify, void* item, int index) { return ScripterSide.Remove(item, "events", index); }
    public static unsafe bool acx(void* p, bool notify, void* item) { return ScripterSide.Add<global::LcAnEvent>(item, "events", "On Start"); }
    public static unsafe bool acw(void* p, bool notify, void* item) { return ScripterSide.Add<global::LcAnEvent>(item, "events", "On Timer"); }
    public static unsafe bool acv(void* p, bool notify, void* item) { return ScripterSide.Add<global::LcAnEvent>(item, "events", "On Key Press"); }
    public static unsafe bool acu(void* p, bool notify, void* item) { return ScripterSide.Add<global::LcAnEvent>(item, "events", "On Collision"); }
    public static unsafe bool act(void* p, bool notify, void* item) { return ScripterSide.Add<global::LcAnEvent>(item, "events", "On Hotspot"); }
    public static unsafe bool acs(void* p, bool notify, void* item) { return ScripterSide.Add<global::LcAnEvent>(item, "events", "On Variable"); }
    public static unsafe bool acr(void* p, bool notify, void* item) { return ScripterSide.Add<global::LcAnEvent>(item, "events", "On Animation"); }
    public static unsafe bool acq(void* p, bool notify, void* item) { return ScripterSide.Add<global::LcAnEvent>(item, "events", "On Script"); }
    public static unsafe global::LcAnScriptGUI* acp() { return EngineBag.Singleton<global::LcAnScriptGUI>("LcAnScriptGUI"); }

    // LcAnScene: end time, infinite; the final key frame and what may be added.
    public static unsafe bool ags(void* p) { return EngineBag.Get<object>(p, "end") != null; }
    public static unsafe double agr(void* p) { return EngineBag.Get(p, "end", 0.0); }
    public static unsafe bool agq(void* p) { return EngineBag.Get(p, "infinite", false); }
    public static unsafe void agp(void* p, double time) { EngineBag.Set(p, "end", time); }
    public static unsafe void ago(void* p) { EngineBag.Clear(p, "end"); }
    public static unsafe void agn(void* p, bool set) { EngineBag.Set(p, "infinite", set); }
    public static unsafe void* agm(void* p) { return null; }
    public static unsafe bool agl(void* p) { return true; }
    public static unsafe bool agk(void* p) { return true; }

    // LcAnClipKeyFrame planes.
    public static unsafe void* ahy(void* p) { return (void*)EngineBag.Get<IntPtr>(p, "planes"); }
    public static unsafe void* ahx(void* p) { return (void*)EngineBag.Get<IntPtr>(p, "planes"); }
    public static unsafe void ahw(void* p, void* planes) { EngineBag.Set(p, "planes", (IntPtr)planes); }

    // Notifications (LcAnSavedViewPlayerNotify, LcAnScriptGUINotify): the engine's observers.
    public static unsafe void ack(void* p) { }
    public static unsafe void acj(void* p) { }
    public static unsafe void aci(void* p) { }
    public static unsafe void bcj(void* p) { }
    public static unsafe void bci(void* p) { }
    public static unsafe void bch(void* p) { }
    public static unsafe void bcg(void* p) { }

    // LcAnPlayer.SetAnimation.
    public static unsafe bool acn(void* p, void* scene, void* active, double duration) { return true; }

    private static unsafe void* Child(void* p, int pos)
    {
        var children = SavedItem.StateOf((IntPtr)p).Children;
        return pos >= 0 && pos < children.Count ? children[pos].ToPointer() : null;
    }

    // A new value block holding a copy of another's values (a null block gives the zero value).
    private static unsafe T* CopyOf<T, TValues>(IntPtr from) where T : unmanaged where TValues : class, new()
    {
        T* to = NativeObjects.New<T>();
        if (from != IntPtr.Zero)
        {
            TValues source = NativeObjects.State<TValues>(from.ToPointer());
            TValues target = NativeObjects.State<TValues>(to);
            foreach (var field in typeof(TValues).GetFields())
            {
                object value = field.GetValue(source);
                var array = value as double[];
                field.SetValue(target, array != null ? array.Clone() : value);
            }
        }
        return to;
    }
}
