// Engine stand-in: the native functions that the 036 LcOp* wrappers (PelvoTor.clr) call through Module1:
// the unwinding destructor call, and the animation, boolean line item, standard
// element and gizmo calls. Where a caller reads back what it stored, the state is kept (on the native
// block itself where the wrapper reads its fields, else in NativeObjects state); elsewhere the empty value.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal partial class Module1
{
    // ---- native allocator: Module1.@new, delete, cwe (Module1.Utilities.cs, on EngineMemory) ----

    // Runs a deleting destructor while unwinding a failed construction.
    internal static unsafe void ___CxxCallUnwindDelDtor(delegate*<void*, void> dtor, void* p)
    {
        dtor(p);
    }

    internal static unsafe void cin(void* p) { delete(p); }
    internal static unsafe void cis(void* p) { delete(p); }
    internal static unsafe void cjh(void* p) { delete(p); }
    internal static unsafe void cru(void* p) { delete(p); }

    // ---- element class names: a pair of (settings name, user name) pointers; none in the stand-in ----

    internal static unsafe sbyte** dfo() { return NativeMethods.NoNames(); }
    internal static unsafe sbyte** dft() { return NativeMethods.NoNames(); }
    internal static unsafe sbyte** dna() { return NativeMethods.NoNames(); }
    internal static unsafe sbyte** dmk() { return NativeMethods.NoNames(); }
    internal static unsafe sbyte** dqo() { return NativeMethods.NoNames(); }

    // ---- saved items elements ----

    // Builds the element item path of a saved item: the stand-in has no element tree.
    internal static unsafe void dfq(int class_index, global::LcOpSavedItem* item, global::LcOpElementItemPath* path) { }
    internal static unsafe void dfq(global::LcOpSavedItemsElement* element, global::LcOpSavedItem* item, global::LcOpElementItemPath* path) { }

    // LcOpSelectionElement::GetFindSelection: the element's selection (empty in the stand-in) is copied
    // into the caller's find selection.
    internal static unsafe void dqq(global::LcOpSelectionElement* element, global::LcOpFindSelection* sel)
    {
        if (sel == null)
            return;
        NativeMethods.LcOpPathList_Erase(&sel->m_paths, sel->m_paths.m_start, sel->m_paths.m_finish);
        NativeMethods.LcOpSelection_SelectNone(&sel->m_selection);
    }

    // LcOpOptValidItemPathValidator constructor.
    internal static unsafe global::LcOpOptValidItemPathValidator* dqs(global::LcOpOptValidItemPathValidator* mem, global::LcOpState* state)
    {
        return mem;
    }

    // ---- standard elements ----

    private static bool s_standard_elements;
    internal static void dkg() { s_standard_elements = true; }
    internal static void dkh() { s_standard_elements = false; }
    internal static int dki() { return s_standard_elements ? 1 : 0; }

    // ---- animations ----

    // LcOpAnimBase constructor.
    internal static unsafe global::LcOpAnimBase* ciu(global::LcOpAnimBase* mem) { return mem; }

    // LcOpAnimation constructor: a zeroed block is a playing, forward, non-looping animation with no frames.
    internal static unsafe global::LcOpAnimation* dgf(global::LcOpAnimation* mem) { return mem; }

    internal static unsafe void dgg(global::LcOpAnimation* a, double t) { a->m_current_time = t; }
    internal static unsafe double dgh(global::LcOpAnimation* a) { return a->m_current_position; }
    internal static unsafe void dgi(global::LcOpAnimation* a, double t) { a->m_current_position = t; }
    internal static unsafe int dgj(global::LcOpAnimation* a) { return 0; }
    internal static unsafe double dgk(global::LcOpAnimation* a) { return 0; }
    internal static unsafe void dgl(global::LcOpAnimation* a, double t) { }

    // AdjustDuration: the animation takes the new duration.
    internal static unsafe void dgm(global::LcOpAnimation* a, double new_duration, double old_duration)
    {
        a->m_duration = new_duration;
    }

    internal static unsafe double dgn(global::LcOpAnimation* a) { return 0; }
    internal static unsafe int dgo(global::LcOpAnimation* a, double t) { return 0; }

    // AddKeyFrameOwn: the animation keeps the frame in its frame vector.
    internal static unsafe void dgp(global::LcOpAnimation* a, global::LcOpKeyFrame* frame)
    {
        List<IntPtr> frames = NativeMethods.Vector(&a->m_frames.m_start);
        frames.Add((IntPtr)frame);
        NativeMethods.SyncVector(&a->m_frames.m_start, frames);
    }

    // Clear: the animation drops its frames.
    internal static unsafe void dgq(global::LcOpAnimation* a)
    {
        List<IntPtr> frames = NativeMethods.Vector(&a->m_frames.m_start);
        frames.Clear();
        NativeMethods.SyncVector(&a->m_frames.m_start, frames);
    }

    // SetupSingleRepeat / SetupInfiniteLoop.
    internal static unsafe void dgs(global::LcOpAnimation* a)
    {
        a->m_loop = 0;
        a->m_at_duration = global::LcOpAnimation.AtDuration.eDURATION_END;
    }

    internal static unsafe void dgt(global::LcOpAnimation* a)
    {
        a->m_loop = 1;
        a->m_at_duration = global::LcOpAnimation.AtDuration.eDURATION_LOOP;
    }

    internal static unsafe void dgu(global::LcOpAnimation* a, global::LcOpModelInterface* model) { }
    internal static unsafe void dgw(global::LcOpAnimation* a, global::LcOpModelInterface* model) { }

    // LcOpAnimationKeyFrameContext constructor.
    internal static unsafe global::LcOpAnimationKeyFrameContext* dem(global::LcOpAnimationKeyFrameContext* mem) { return mem; }

    // LcOpAnimationEngine: constructor, start-up calls; the stand-in engine never plays.
    private static bool s_animation_engine;
    internal static unsafe global::LcOpAnimationEngine* dny(global::LcOpAnimationEngine* mem) { return mem; }
    internal static void dnv() { s_animation_engine = true; }
    internal static void dnw() { s_animation_engine = false; }
    internal static bool dnx() { return s_animation_engine; }
    internal static unsafe bool dnz(global::LcOpAnimationEngine* engine) { return false; }
    internal static unsafe bool doa(global::LcOpAnimationEngine* engine) { return false; }
    internal static unsafe bool doe(global::LcOpAnimationEngine* engine, global::LcOpAnimation* anim, global::LcLTransform3f* transform) { return false; }

    // ---- boolean line items and sets ----

    private static bool s_bool_line_item;
    internal static void dne() { s_bool_line_item = true; }
    internal static void dnf() { s_bool_line_item = false; }
    internal static int dng() { return s_bool_line_item ? 1 : 0; }

    internal static unsafe global::LcOpBoolLineItem* dnh(global::LcOpBoolLineItem* mem) { return mem; }
    internal static unsafe bool dnj(global::LcOpBoolLineItem* item) { return item->negated != 0; }
    internal static unsafe bool dnk(global::LcOpBoolLineItem* item) { return item->open_bracket != 0; }
    internal static unsafe bool dnl(global::LcOpBoolLineItem* item) { return item->closed_bracket != 0; }
    internal static unsafe bool dnm(global::LcOpBoolLineItem* item) { return item->has_operator != 0; }
    internal static unsafe void dnn(global::LcOpBoolLineItem* item, bool b) { item->negated = (byte)(b ? 1 : 0); }
    internal static unsafe void dno(global::LcOpBoolLineItem* item, bool b) { item->open_bracket = (byte)(b ? 1 : 0); }
    internal static unsafe void dnp(global::LcOpBoolLineItem* item, bool b) { item->closed_bracket = (byte)(b ? 1 : 0); }

    internal static unsafe void dnq(global::LcOpBoolLineItem* item, global::LcOpBoolEval.OpType op)
    {
        item->op = op;
        item->has_operator = 1;
    }

    internal static unsafe int dnr(global::LcOpBoolLineItem* item) { return (int)item->op; }

    internal static unsafe void dns(global::LcOpBoolLineItem* item)
    {
        item->has_operator = 0;
        item->op = global::LcOpBoolEval.OpType.eAND;
    }

    // Line item equality: the same settings (the operator counts only where one is set).
    internal static unsafe bool cwf(global::LcOpBoolLineItem* a, global::LcOpBoolLineItem* b)
    {
        return a->negated == b->negated && a->open_bracket == b->open_bracket
            && a->closed_bracket == b->closed_bracket && a->has_operator == b->has_operator
            && (a->has_operator == 0 || a->op == b->op);
    }

    // LcOpBoolLineItemSet: constructor, size, add (the set keeps the items it is given), equality.
    internal static unsafe global::LcOpBoolLineItemSet* diu(global::LcOpBoolLineItemSet* mem) { return mem; }

    internal static unsafe int diw(global::LcOpBoolLineItemSet* set)
    {
        return NativeMethods.Vector(set).Count;
    }

    internal static unsafe void diy(global::LcOpBoolLineItemSet* set, global::LcOpBoolLineItem* item)
    {
        NativeMethods.Vector(set).Add((IntPtr)item);
    }

    internal static unsafe bool cwd(global::LcOpBoolLineItemSet* a, global::LcOpBoolLineItemSet* b)
    {
        List<IntPtr> x = NativeMethods.Vector(a), y = NativeMethods.Vector(b);
        if (x.Count != y.Count)
            return false;
        for (int i = 0; i < x.Count; i++)
        {
            var p = (global::LcOpBoolLineItem*)x[i];
            var q = (global::LcOpBoolLineItem*)y[i];
            if (p != q && (p == null || q == null || !cwf(p, q)))
                return false;
        }
        return true;
    }

    // ---- gizmos ----

    internal static unsafe void* LcOpGizmo_Construct(global::LcOpGizmo* mem) { return mem; }
    internal static unsafe bool LcOpGizmo_Equals(global::LcOpGizmo* a, global::LcOpGizmo* b) { return a == b; }
    internal static unsafe void LcOpGizmo_EnableSnapping(global::LcOpGizmo* gizmo, bool enable) { }
}
