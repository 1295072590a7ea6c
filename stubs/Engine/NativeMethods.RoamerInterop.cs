// Engine stand-in: the native functions behind the 029 Roamer.Interop wrappers (hyperlinks,
// animation listeners, rules, selection tree, comment dialog and search, file options) and the
// 037 LcRmAutoCAM navigation calls. What a caller stores through a wrapper (a link's name, URL,
// category and attachment points; a rule's plug-in) is kept; link categories are the engine's two
// and those the document's links use; the rest has no engine behind it
// (no viewer, no window, no animation) and gives the empty value.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Pelvotor.Api;

internal static unsafe partial class NativeMethods
{
    // ---- Hyperlinks (LcRmLinks) ----------------------------------------------------------

    private static Hyperlink.LinkState LinkState(LcOaURLDef* link)
    {
        return NativeObjects.State<Hyperlink.LinkState>(link);
    }

    // No link is under the cursor: there is no viewer to hover over.
    internal static LcOaModelItem* LcRmLinks_GetCurrentHyperlinkItem(LcOmWin32KernelEx* state)
    {
        return null;
    }

    internal static LcOaURLDef* LcRmLinks_GetCurrentHyperlink(LcOmWin32KernelEx* state)
    {
        return null;
    }

    // Following a link starts another program, which this engine does not do.
    internal static void LcRmLinks_ShellExecute(LcOaURLDef* link, LcOmWin32KernelEx* state, LcOaModelItem* item)
    {
    }

    internal static LcOaURLDef* LcRmLinks_Copy(LcOaURLDef* link)
    {
        if (link == null)
            return null;
        Hyperlink.LinkState source = LinkState(link);
        Hyperlink.LinkState copy = new Hyperlink.LinkState();
        copy.Name = source.Name;
        copy.Url = source.Url;
        copy.Category = source.Category;
        copy.AttachmentPoints = new List<ModelItem>(source.AttachmentPoints);
        return NativeObjects.New<LcOaURLDef>(copy);
    }

    internal static void LcRmLinks_Update(LcOaURLDef* link, string name, string url, NamedConstant category)
    {
        Hyperlink.LinkState state = LinkState(link);
        state.Name = name ?? string.Empty;
        state.Url = url ?? string.Empty;
        state.Category = category;
    }

    internal static int LcRmLinks_GetNumAttachmentPoints(LcOaURLDef* link)
    {
        return LinkState(link).AttachmentPoints.Count;
    }

    internal static void LcRmLinks_ClearAttachmentPoints(LcOaURLDef* link)
    {
        LinkState(link).AttachmentPoints.Clear();
    }

    internal static NamedConstant LcRmLinks_GetCategory(LcOaURLDef* link)
    {
        return LinkState(link).Category;
    }

    // The engine's own link categories, then those of the links already on the document's items.
    internal static NamedConstantCollection LcRmLinks_GetCategories(LcOmWin32KernelEx* state, LcOaModelItem* item, bool initial_build)
    {
        var categories = new NamedConstantCollection { new NamedConstant("Hyperlink"), new NamedConstant("Label") };
        foreach (Hyperlink link in Application.MainDocument.Hyperlinks.All)
        {
            NamedConstant category = link.State.Category;
            if (category != null && !categories.Any(c => c.DisplayName == category.DisplayName))
                categories.Add(category);
        }
        return categories;
    }

    internal static string LcRmLinks_BuildBrowseFilter()
    {
        return "All Files (*.*)|*.*";
    }

    // ---- Animation -----------------------------------------------------------------------

    internal static LcRmAnimationListener* LcRmAnimationListener_New()
    {
        return NativeObjects.New<LcRmAnimationListener>();
    }

    internal static LcRmAnimationObserver* LcRmAnimationObserver_New(LcOpKernelEx* kernel)
    {
        return NativeObjects.New<LcRmAnimationObserver>();
    }

    internal static void LcRmAnimation_SetCurrentKeyFrame(LcOpKernelEx* kernel, LcOpSavedItem* anim, LcOpSavedItem* frame_view, int frame_idx)
    {
    }

    // ---- Rules ---------------------------------------------------------------------------

    internal static LcOpRule* LcRmRules_CreateRule(LcOpKernelEx* kernel, LcOpRulePlugin* plugin)
    {
        NativeModule.RuleState rule = new NativeModule.RuleState();
        rule.Plugin = plugin;
        return NativeObjects.New<LcOpRule>(rule);
    }

    // ---- Found comments, comment dialog and comment search -------------------------------

    internal class FoundCommentNotifyState
    {
        public object Target;
    }

    internal static LcRmSelectionSetsFoundCommentNotify* LcRmSelectionSetsFoundCommentNotify_New()
    {
        return NativeObjects.New<LcRmSelectionSetsFoundCommentNotify>();
    }

    internal static void LcRmSelectionSetsFoundCommentNotify_SetTarget(LcRmSelectionSetsFoundCommentNotify* notify, object target)
    {
        NativeObjects.State<FoundCommentNotifyState>(notify).Target = target;
    }

    internal static CommentDialogListener* CommentDialogListener_New(LcOpKernelEx* kernel)
    {
        return NativeObjects.New<CommentDialogListener>();
    }

    internal static void CommentDialogListener_Delete(CommentDialogListener* listener)
    {
        NativeObjects.Delete(listener);
    }

    internal static void CommentSearch_FreeNotifyList(NativeNotifyList* list)
    {
        NativeObjects.Delete(list);
    }

    internal static void CommentSearch_FreeCommentList(NativeCommentList* list)
    {
        NativeObjects.Delete(list);
    }

    // ---- Selection tree ------------------------------------------------------------------

    internal class KernelTreeState
    {
        public LcRmSelectionTreeManager* Manager;
    }

    // One selection tree manager per kernel.
    internal static LcRmSelectionTreeManager* LcRmSelectionTreeManager_Get(LcOpKernelEx* kernel)
    {
        KernelTreeState state = SideState<KernelTreeState>.Of(kernel);
        if (state.Manager == null)
            state.Manager = NativeObjects.New<LcRmSelectionTreeManager>();
        return state.Manager;
    }

    internal class TreeListenerState
    {
        public EventHandler<EventArgs> ModelsChanged;
    }

    // The listener is told the tree interfaces changed when the main document's models change (the
    // standard page then has children or none).
    internal static SelectionTreeListener* SelectionTreeListener_New(LcRmSelectionTreeManager* manager)
    {
        var state = new TreeListenerState();
        SelectionTreeListener* listener = NativeObjects.New<SelectionTreeListener>(state);
        IntPtr block = (IntPtr)listener;
        state.ModelsChanged = (sender, e) => Module1.GetSelectionTreeListener((ex*)block)?.OnTreeInterfacesChanged();
        Application.MainDocument.Models.CollectionChanged += state.ModelsChanged;
        return listener;
    }

    internal static void SelectionTreeListener_Delete(SelectionTreeListener* listener)
    {
        Application.MainDocument.Models.CollectionChanged -= NativeObjects.State<TreeListenerState>(listener).ModelsChanged;
        NativeObjects.Delete(listener);
    }

    // The tree draws nothing here, so it has no window.
    internal static void* LcRmSelectionTree_GetWindowHandle(LcRmSelectionTree* tree)
    {
        return null;
    }

    internal static void LcRmSelectionTree_CollapseAll(LcRmSelectionTree* tree)
    {
    }

    internal static void LcRmSelectionTree_UpdateSelection(LcRmSelectionTree* tree)
    {
    }

    // ---- File options --------------------------------------------------------------------

    internal static LcOpNotify* FileOptionsNotify_New(LcOpKernelEx* kernel)
    {
        return NativeObjects.New<LcOpNotify>();
    }

    internal static void FileOptionsNotify_Delete(LcOpNotify* notify)
    {
        NativeObjects.Delete(notify);
    }

    internal static void LcOpLock_Release(LcOpLock* held)
    {
        NativeObjects.Delete(held);
    }

    // ---- Quick properties, measure tools, selection inspector ------------------------------

    internal class QuickPropertiesState
    {
        public bool Enabled;
    }

    internal static void LcRmQuickProperties_Enable(LcOpKernelEx* kernel, bool enable)
    {
        SideState<QuickPropertiesState>.Of(kernel).Enabled = enable;
    }

    internal static bool LcRmQuickProperties_IsEnabled(LcOpKernelEx* kernel)
    {
        return SideState<QuickPropertiesState>.Of(kernel).Enabled;
    }

    // Nothing is measured or selected here, so no measure command has anything to act on.
    internal static void LcRmMeasureTools_MeasureShortestDistance(LcOpKernelEx* kernel) { }
    internal static bool LcRmMeasureTools_CanMeasureShortestDistance(LcOpKernelEx* kernel) { return false; }
    internal static void LcRmMeasureTools_MeasureToRedline(LcOpKernelEx* kernel) { }
    internal static bool LcRmMeasureTools_CanMeasureToRedline(LcOpKernelEx* kernel) { return false; }
    internal static void LcRmMeasureTools_Transform(LcOpKernelEx* kernel) { }
    internal static bool LcRmMeasureTools_CanDoTransform(LcOpKernelEx* kernel) { return false; }

    private static readonly Dictionary<IntPtr, IntPtr> s_inspectors = new Dictionary<IntPtr, IntPtr>();

    internal static void LcRmSelectionInspector_InitialiseForState(LcOpKernelEx* kernel)
    {
        if (!s_inspectors.ContainsKey((IntPtr)kernel))
            s_inspectors[(IntPtr)kernel] = (IntPtr)NativeObjects.New<LcRmSelectionInspector>();
    }

    internal static void LcRmSelectionInspector_TerminateForState(LcOpKernelEx* kernel)
    {
        List<IntPtr> ended = new List<IntPtr>();
        foreach (KeyValuePair<IntPtr, IntPtr> inspector in s_inspectors)
        {
            if (kernel == null || inspector.Key == (IntPtr)kernel)
                ended.Add(inspector.Key);
        }
        foreach (IntPtr key in ended)
        {
            NativeObjects.Delete((void*)s_inspectors[key]);
            s_inspectors.Remove(key);
        }
    }

    internal static LcRmSelectionInspector* LcRmSelectionInspector_GetInstance(LcOpKernelEx* kernel)
    {
        IntPtr inspector;
        return s_inspectors.TryGetValue((IntPtr)kernel, out inspector) ? (LcRmSelectionInspector*)inspector : null;
    }

    // ---- Navigation (LcRmAutoCAM): the current tool is the main document's; zoom all, zoom
    // selected, focus and home move its current view onto the models' or the selection's box. No
    // viewer is drawn, so there is no wheel, bar or cube to act on. -------------------------------

    internal static void LcRmAutoCAM_OnHome()
    {
        Document document = Application.MainDocument;
        Viewpoint home = KernelSide.Of(document.State).HomeView;
        if (home != null)
            document.CurrentViewpoint.CopyFrom(home);
        else
            LcRmAutoCAM_OnZoomAll();
    }

    internal static void LcRmAutoCAM_OnLockToSelection() { }

    internal static void LcRmAutoCAM_OnSetHomeView()
    {
        Document document = Application.MainDocument;
        KernelSide.Of(document.State).HomeView = document.CurrentViewpoint.CreateCopy();
    }

    internal static void LcRmAutoCAM_OnSetFrontView() { }
    internal static void LcRmAutoCAM_OnDecreaseWalkSpeed() { }
    internal static void LcRmAutoCAM_OnTool(LcRmToolImpl type) { Application.MainDocument.Tool.Value = (Tool)(int)type; }
    internal static bool LcRmAutoCAM_OnToolUI(LcRmToolImpl type) { return Application.MainDocument.Tool.Value == (Tool)(int)type; }
    internal static void LcRmAutoCAM_OnSpaceMouseMode(LcRmAutoCAMCam3DControllerModeImpl mode) { }
    internal static bool LcRmAutoCAM_OnSpaceMouseModeUI(LcRmAutoCAMCam3DControllerModeImpl mode) { return false; }
    internal static int LcRmAutoCAM_NavModeFor3DControllerMode(LcRmAutoCAMCam3DControllerModeImpl mode) { return 0; }
    internal static int LcRmAutoCAM_NavBarTagFor3DControllerMode(LcRmAutoCAMCam3DControllerModeImpl mode) { return 0; }
    internal static void LcRmAutoCAM_OnZoomAll() { FrameBox(Application.MainDocument.Models.CreateCollectionFromRootItems().BoundingBox(true), false); }

    internal static void LcRmAutoCAM_OnZoomSelected() { FrameBox(Application.MainDocument.CurrentSelection.SelectedItems.BoundingBox(true), false); }

    // The camera stays where it is and turns to the centre of the selection (of the models when
    // nothing is selected).
    internal static void LcRmAutoCAM_OnFocus()
    {
        Document document = Application.MainDocument;
        ModelItemCollection items = document.CurrentSelection.SelectedItems;
        FrameBox((items.IsEmpty ? document.Models.CreateCollectionFromRootItems() : items).BoundingBox(true), true);
    }

    // Backs the current view off from the box's centre along its view direction (or, to focus,
    // turns it to the centre), looking at the centre.
    private static void FrameBox(BoundingBox3D box, bool focus)
    {
        if (box.IsEmpty)
            return;
        Document document = Application.MainDocument;
        Viewpoint view = document.CurrentViewpoint.CreateCopy();
        if (focus)
            view.PointAt(box.Center);
        else
            view.ZoomBox(box);
        view.FocalDistance = (view.Position - box.Center).Length;
        document.CurrentViewpoint.CopyFrom(view);
    }

    internal static void LcRmAutoCAM_OnItemExcludedIf(LcRmAutoCAMNavBarToolGroupImpl type) { }
    internal static void LcRmAutoCAM_OnLinkToViewCube() { }
    internal static void LcRmAutoCAM_OnNavBarPosition(LcRmAutoCAMNavBarPositionImpl type) { }
}
