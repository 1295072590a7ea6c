// Engine stand-in: the native animator functions (012 LcAn* wrappers) behind NativeMethods. An
// animation's key frames are its children in the saved items tree (SavedItem.State): adding a core
// key frame puts a key frame of the animation's kind at the captured key frame's time (a selection key
// frame with the captured transform and colour), replacing one within the stomp tolerance; the look-ups and the ordered list read them back by time. New
// animator items (scenes, folders, animations) are native items of the wrapper's kind.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Pelvotor.Api;
using Interop = Autodesk.Pelvotor.Api.Interop;

internal static unsafe partial class NativeMethods
{
    // New animator items.
    public static global::LcAnScene* LcAnSceneNew() { return (global::LcAnScene*)SavedItem.NewNative<global::LcAnScene>(typeof(Interop.LcAnScene)); }
    public static global::LcAnSceneFolder* LcAnSceneFolderNew() { return (global::LcAnSceneFolder*)SavedItem.NewNative<global::LcAnSceneFolder>(typeof(Interop.LcAnSceneFolder)); }
    public static global::LcAnFolder* LcAnFolderNew() { return (global::LcAnFolder*)SavedItem.NewNative<global::LcAnFolder>(typeof(Interop.LcAnFolder)); }
    public static global::LcAnCameraAnim* LcAnCameraAnimNew() { return (global::LcAnCameraAnim*)SavedItem.NewNative<global::LcAnCameraAnim>(typeof(Interop.LcAnCameraAnim)); }
    public static global::LcAnSelectionAnim* LcAnSelectionAnimNew() { return (global::LcAnSelectionAnim*)SavedItem.NewNative<global::LcAnSelectionAnim>(typeof(Interop.LcAnSelectionAnim)); }
    public static global::LcAnClipAnim* LcAnClipAnimNew() { return (global::LcAnClipAnim*)SavedItem.NewNative<global::LcAnClipAnim>(typeof(Interop.LcAnClipAnim)); }

    // Key frames of an animation.
    public static double KeyFrameTimeEpsilon() { return 1e-6; }

    public static bool AnimationAddCoreKeyFrame(global::LcAnAnimation* anim, global::LcOpKeyFrame* keyframe, global::LcOpState* state, double stompTimeTollerance, bool valid_center)
    {
        if (anim == null || keyframe == null)
            return false;
        double time = keyframe->m_tick;
        var item = SavedItem.StateOf((IntPtr)anim);
        item.Children.RemoveAll(k => Math.Abs(EngineBag.Get(k.ToPointer(), "time", 0.0) - time) <= stompTimeTollerance);
        IntPtr frame = SavedItem.NewNative<global::LcAnKeyFrame>(KeyFrameKind(item.Kind));
        EngineBag.Set(frame.ToPointer(), "time", time);
        EngineBag.Set(frame.ToPointer(), "interpolate", keyframe->m_interpolate != 0);
        SavedItem.StateOf(frame).Parent = (IntPtr)anim;
        // A selection key frame keeps the edited items' transform and colour.
        var edited = KeyFrameKind(item.Kind) == typeof(Interop.LcAnSelectionKeyFrame) ? (Interop.LcAnSelectionKeyFrame)SavedItem.Wrap(frame, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.NotOwned, null, typeof(Interop.LcAnSelectionKeyFrame)) : null;
        var transform = EngineBag.Get<Transform3D>(keyframe, "edit_transform");
        var color = EngineBag.Get<Color>(keyframe, "edit_color");
        if (edited != null && transform != null)
        {
            Transform3DComponents parts = transform.Factor();
            edited.SetTranslation(parts.Translation);
            edited.SetRotation(parts.Rotation);
        }
        if (edited != null && color != null)
            edited.SetColor(color);
        int index = item.Children.FindIndex(k => EngineBag.Get(k.ToPointer(), "time", 0.0) > time);
        item.Children.Insert(index < 0 ? item.Children.Count : index, frame);
        return true;
    }

    public static global::LcAnKeyFrame* AnimationKeyFrameAt(global::LcAnAnimation* anim, double time, double epsilon)
    {
        foreach (IntPtr k in Ordered(anim))
            if (Math.Abs(EngineBag.Get(k.ToPointer(), "time", 0.0) - time) <= epsilon)
                return (global::LcAnKeyFrame*)k;
        return null;
    }

    public static global::LcAnKeyFrame* AnimationKeyFrameNearest(global::LcAnAnimation* anim, double time)
    {
        var frames = Ordered(anim);
        if (frames.Count == 0)
            return null;
        return (global::LcAnKeyFrame*)frames.OrderBy(k => Math.Abs(EngineBag.Get(k.ToPointer(), "time", 0.0) - time)).First();
    }

    // The last key frame at or before the time and the first one after it.
    public static void AnimationFindKeyframesAround(global::LcAnAnimation* anim, double time, global::KeyFrameVector* surrounding)
    {
        if (surrounding == null)
            return;
        var into = NativeObjects.State<List<IntPtr>>(surrounding);
        into.Clear();
        var frames = Ordered(anim);
        IntPtr before = frames.LastOrDefault(k => EngineBag.Get(k.ToPointer(), "time", 0.0) <= time);
        IntPtr after = frames.FirstOrDefault(k => EngineBag.Get(k.ToPointer(), "time", 0.0) > time);
        if (before != IntPtr.Zero) into.Add(before);
        if (after != IntPtr.Zero) into.Add(after);
    }

    public static void AnimationGetOrderedKeyFrames(global::LcAnAnimation* anim, global::KeyFrameVector* into)
    {
        if (into == null)
            return;
        var list = NativeObjects.State<List<IntPtr>>(into);
        list.Clear();
        list.AddRange(Ordered(anim));
    }

    public static global::KeyFrameVector* KeyFrameVecNew() { return NativeObjects.New<global::KeyFrameVector>(); }
    public static int KeyFrameVecSize(global::KeyFrameVector* v) { return v == null ? 0 : NativeObjects.State<List<IntPtr>>(v).Count; }
    public static global::LcAnKeyFrame* KeyFrameVecItemAt(global::KeyFrameVector* v, int n)
    {
        var list = NativeObjects.State<List<IntPtr>>(v);
        return n >= 0 && n < list.Count ? (global::LcAnKeyFrame*)list[n] : null;
    }

    // Class switches.
    public static void CameraAnimInitialise() { EngineBag.Initialise("LcAnCameraAnim"); }
    public static void CameraAnimTerminate() { EngineBag.Terminate("LcAnCameraAnim"); }
    public static bool CameraAnimIsInitialised() { return EngineBag.IsInitialised("LcAnCameraAnim"); }
    public static void SelectionAnimInitialise() { EngineBag.Initialise("LcAnSelectionAnim"); }
    public static void SelectionAnimTerminate() { EngineBag.Terminate("LcAnSelectionAnim"); }
    public static bool SelectionAnimIsInitialised() { return EngineBag.IsInitialised("LcAnSelectionAnim"); }
    public static void SavedAnimationsElementInitialise() { EngineBag.Initialise("LcAnSavedAnimationsElement"); }
    public static void SavedAnimationsElementTerminate() { EngineBag.Terminate("LcAnSavedAnimationsElement"); }
    public static bool SavedAnimationsElementIsInitialised() { return EngineBag.IsInitialised("LcAnSavedAnimationsElement"); }

    // LcAnSelectionAnim: the animated selection.
    public static global::LcOpFindSelection* SelectionAnimGetSelection(global::LcAnSelectionAnim* anim) { return (global::LcOpFindSelection*)EngineBag.Get<IntPtr>(anim, "selection"); }
    public static void SelectionAnimSetSelection(global::LcAnSelectionAnim* anim, global::LcOpFindSelection* selection) { EngineBag.Set(anim, "selection", (IntPtr)selection); }
    public static void SelectionAnimPropogateImplicitCenter(global::LcAnSelectionAnim* anim, global::LcOpState* state) { }

    // The saved animations and scripts elements of a document: a root folder each (a saved views
    // element's is the kernel's saved views, Clr/LcOpSavedViewsElement.cs).
    public static global::LcOpElementClass* ScriptElementGetClass() { return EngineBag.Singleton<global::LcOpElementClass>("LcAnScriptElement.class"); }
    public static global::LcOpElementClass* SavedAnimationsElementGetClass() { return EngineBag.Singleton<global::LcOpElementClass>("LcAnSavedAnimationsElement.class"); }
    public static int SavedItemsElementGetNum(global::LcOpSavedItemsElement* element) { return SavedItem.StateOf((IntPtr)Root(element)).Children.Count; }
    public static global::LcOpSavedItem* SavedItemsElementGet(global::LcOpSavedItemsElement* element) { return Root(element); }

    // A path names its element and the item's child index at each level below the element's root (no
    // indexes: no item).
    public static void SavedItemsElementMakePath(global::LcOpSavedItemsElement* element, global::LcOpSavedItem* item, global::LcOpElementItemPath* path)
    {
        List<int> indexes = null;
        IntPtr root = (IntPtr)Root(element);
        for (IntPtr at = (IntPtr)item; at != IntPtr.Zero && at != root; at = SavedItem.StateOf(at).Parent)
        {
            IntPtr parent = SavedItem.StateOf(at).Parent;
            (indexes = indexes ?? new List<int>()).Insert(0, parent == IntPtr.Zero ? -1 : SavedItem.StateOf(parent).Children.IndexOf(at));
        }
        EngineBag.Set(path, "element", (IntPtr)element);
        EngineBag.Set(path, "indexes", indexes);
    }

    public static global::LcOpSavedItemsElement* ElementItemPathElement(global::LcOpElementItemPath* path) { return (global::LcOpSavedItemsElement*)EngineBag.Get<IntPtr>(path, "element"); }

    public static global::LcOpSavedItem* SavedItemsElementGet(global::LcOpSavedItemsElement* element, global::LcOpElementItemPath* path)
    {
        var indexes = EngineBag.Get<List<int>>(path, "indexes");
        if (indexes == null || EngineBag.Get<IntPtr>(path, "element") != (IntPtr)element)
            return null;
        IntPtr item = (IntPtr)Root(element);
        foreach (int index in indexes)
        {
            var children = SavedItem.StateOf(item).Children;
            if (index < 0 || index >= children.Count)
                return null;
            item = children[index];
        }
        return (global::LcOpSavedItem*)item;
    }

    public static global::LcOpSavedItem* SavedAnimationsElementGet(global::LcAnSavedAnimationsElement* element, global::LcOpElementItemPath* path) { return SavedItemsElementGet((global::LcOpSavedItemsElement*)element, path); }
    public static global::LcOpSavedItem* SavedAnimationsElementGet(global::LcAnSavedAnimationsElement* element, int index)
    {
        var children = SavedItem.StateOf((IntPtr)Root(element)).Children;
        return index >= 0 && index < children.Count ? (global::LcOpSavedItem*)children[index] : null;
    }
    public static global::LcOpSavedItem* SavedAnimationsElementGet(global::LcAnSavedAnimationsElement* element) { return Root(element); }
    public static global::LcOpSavedItem* SavedAnimationsElementEdit(global::LcAnSavedAnimationsElement* element) { return Root(element); }

    private static global::LcOpSavedItem* Root(void* element)
    {
        IntPtr root = EngineBag.Get<IntPtr>(element, "root");
        if (root == IntPtr.Zero)
            EngineBag.Set(element, "root", root = SavedItem.NewNative<global::LcOpSavedItem>(typeof(Interop.LcAnRootFolder)));
        return (global::LcOpSavedItem*)root;
    }

    private static List<IntPtr> Ordered(void* anim)
    {
        if (anim == null)
            return new List<IntPtr>();
        return SavedItem.StateOf((IntPtr)anim).Children.OrderBy(k => EngineBag.Get(k.ToPointer(), "time", 0.0)).ToList();
    }

    private static Type KeyFrameKind(Type animation)
    {
        if (animation == typeof(Interop.LcAnCameraAnim)) return typeof(Interop.LcAnCameraKeyFrame);
        if (animation == typeof(Interop.LcAnSelectionAnim)) return typeof(Interop.LcAnSelectionKeyFrame);
        if (animation == typeof(Interop.LcAnClipAnim)) return typeof(Interop.LcAnClipKeyFrame);
        return typeof(Interop.LcAnKeyFrame);
    }
}
