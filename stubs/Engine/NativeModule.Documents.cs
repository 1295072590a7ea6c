// Engine stand-in: the native functions that the 036 wrappers LcOwDocument, LcOwCreator and the
// document/viewer pointer vectors call through NativeModule. A document keeps its viewers and its
// current viewer in its managed state and its current file name where the kernel wrappers read it.
// Loading a file records its name only: the stand-in reads no 3D file formats.
using System;
using System.Runtime.InteropServices;

internal static unsafe partial class NativeModule
{
    internal static void* @new(uint size)
    {
        return Module1.@new(size);
    }

    internal static void delete(void* p)
    {
        Module1.delete(p);
    }

    // The vector wrappers ask for the size of three 32-bit pointers; the block holds three pointers
    // of this process's size.
    internal static void* MemoryAllocate(uint size, LcUMemory.Alignment alignment)
    {
        return Module1.@new(size / 4u * (uint)sizeof(void*));
    }

    internal static sbyte* GetRuntimeClassName(void* obj, sbyte* name)
    {
        return Module1.cxb(obj, name);
    }

    // --- LcOwDocument --------------------------------------------------------------------------

    private sealed class DocumentState
    {
        internal LcOwViewerPtrVec* viewers;
        internal LcOwViewer* viewer;
    }

    internal static LcOwDocument* ConstructDocument(LcOwDocument* document)
    {
        DocumentEditViewers(document);
        // A new document's kernel has no gizmo on (its tool block reads eGIZMO_NONE).
        ((global::LcOpKernelTool*)document)->SetGizmoType((global::LcOpKernelTool.GizmoType)(-1), 0);
        return document;
    }

    internal static LcOwViewerPtrVec* DocumentEditViewers(LcOwDocument* document)
    {
        DocumentState state = NativeObjects.State<DocumentState>(document);
        if (state.viewers == null)
            state.viewers = (LcOwViewerPtrVec*)Module1.@new((uint)sizeof(LcOwViewerPtrVec));
        return state.viewers;
    }

    internal static void DocumentSetViewer(LcOwDocument* document, LcOwViewer* viewer)
    {
        NativeObjects.State<DocumentState>(document).viewer = viewer;
    }

    // Loading makes the named file(s) the document's current file.
    internal static void DocumentLoadFile(LcOwDocument* document, sbyte* filenames)
    {
        if (document->m_current_filename != null)
            Marshal.FreeHGlobal((IntPtr)document->m_current_filename);
        document->m_current_filename = (sbyte*)Marshal.StringToHGlobalAnsi(new string(filenames));
    }

    // --- pointer vectors -----------------------------------------------------------------------

    // The document and viewer vectors the wrappers pass (as LcUVoidPtrVector*) hold start, finish and
    // end-of-storage pointers of this process's size, as LcOwDocumentPtrVec/LcOwViewerPtrVec read them.
    private struct PtrVec
    {
        internal void** m_start;
        internal void** m_finish;
        internal void** m_end_of_storage;
    }

    internal static void VoidPtrVectorReserve(LcUVoidPtrVector* v, int n)
    {
        PtrVec* vector = (PtrVec*)v;
        long size = vector->m_finish - vector->m_start;
        if (n <= vector->m_end_of_storage - vector->m_start)
            return;
        void** storage = (void**)Marshal.AllocHGlobal(n * sizeof(void*));
        for (long i = 0; i < size; i++)
            storage[i] = vector->m_start[i];
        if (vector->m_start != null)
            Marshal.FreeHGlobal((IntPtr)vector->m_start);
        vector->m_start = storage;
        vector->m_finish = storage + size;
        vector->m_end_of_storage = storage + n;
    }

    internal static void VoidPtrVectorPushBack(LcUVoidPtrVector* v, void* item)
    {
        PtrVec* vector = (PtrVec*)v;
        if (vector->m_finish == vector->m_end_of_storage)
            VoidPtrVectorReserve(v, Math.Max(4, 2 * (int)(vector->m_finish - vector->m_start)));
        *vector->m_finish = item;
        vector->m_finish++;
    }

    // Index of the first slot holding item, -1 when none does.
    internal static int VoidPtrVectorFind(LcUVoidPtrVector* v, void* item)
    {
        PtrVec* vector = (PtrVec*)v;
        for (void** p = vector->m_start; p < vector->m_finish; p++)
        {
            if (*p == item)
                return (int)(p - vector->m_start);
        }
        return -1;
    }

    internal static void DeleteDocumentPtrVec(void* vector)
    {
        DeletePtrVec((LcUVoidPtrVector*)vector);
    }

    internal static void DeleteViewerPtrVec(void* vector)
    {
        DeletePtrVec((LcUVoidPtrVector*)vector);
    }

    private static void DeletePtrVec(LcUVoidPtrVector* v)
    {
        PtrVec* vector = (PtrVec*)v;
        if (vector == null)
            return;
        if (vector->m_start != null)
            Marshal.FreeHGlobal((IntPtr)vector->m_start);
        Module1.delete(vector);
    }
}
