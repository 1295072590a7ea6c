// Engine stand-in: the native functions that the 036 wrappers LcOa*, LcOw*, LcOm*, LcNv* (application,
// documents, viewers, creator, scene nodes, cameras, navigation) call through Module1. Memory blocks
// come from the shared engine heap (EngineMemory); what the engine keeps for an object (the
// application's documents and creator) is its managed state. No rendering: views, cameras and
// navigators are plain blocks that the wrappers read and write in place.
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
    // --- native memory: Module1.@new, delete, cwe (Module1.Utilities.cs, on EngineMemory), the
    // unwinding destructor call (Module1.Operations.cs) ---

    // Destructors of the property and path link vectors.
    internal static unsafe void cgh(void* p)
    {
        delete(p);
    }

    internal static unsafe void cgi(void* p)
    {
        delete(p);
    }

    // The class name the engine gives an object: the name the caller gives (as Module1.cxb).
    internal static unsafe sbyte* ClsidWithoutQuote(void* obj, sbyte* name)
    {
        return name;
    }

    // --- LcOwApplication -----------------------------------------------------------------------

    private sealed unsafe class ApplicationState
    {
        internal LcOwDocumentPtrVec* documents;
        internal LcOwCreator* creator;
    }

    private static bool s_application_initialised;
    private static unsafe LcOwApplication* s_application;

    // LcOwApplication::Initialise / Terminate
    internal static bool ddm()
    {
        s_application_initialised = true;
        return true;
    }

    internal static void ddn()
    {
        s_application_initialised = false;
    }

    // Constructs the application in place: its document list holds its one document, and it has
    // the creator of API value objects.
    internal static unsafe LcOwApplication* ddo(LcOwApplication* app)
    {
        ApplicationState state = NativeObjects.State<ApplicationState>(app);
        state.documents = (LcOwDocumentPtrVec*)@new((uint)sizeof(LcOwDocumentPtrVec));
        LcOwDocument* document = NativeModule.ConstructDocument((LcOwDocument*)@new((uint)sizeof(LcOwDocument)));
        NativeModule.VoidPtrVectorPushBack((LcUVoidPtrVector*)state.documents, document);
        state.creator = NativeObjects.New<LcOwCreator>();
        return app;
    }

    // OnIdle, OnActivateApp
    internal static unsafe void ddq(LcOwApplication* app)
    {
    }

    internal static unsafe void ddr(LcOwApplication* app, bool active)
    {
    }

    // The application of the process, made on first use.
    internal static unsafe LcOwApplication* LcOwApplication_Application()
    {
        if (s_application == null)
            s_application = ddo((LcOwApplication*)@new((uint)sizeof(LcOwApplication)));
        return s_application;
    }

    internal static unsafe LcOwDocumentPtrVec* LcOwApplication_EditDocuments(LcOwApplication* app)
    {
        return NativeObjects.State<ApplicationState>(app).documents;
    }

    internal static unsafe LcOwCreator* LcOwApplication_GetInstanceCreator(LcOwApplication* app)
    {
        return NativeObjects.State<ApplicationState>(app).creator;
    }

    // --- LcOwViewer ----------------------------------------------------------------------------

    // A viewer made on a document joins that document's viewers.
    internal static unsafe LcOwViewer* LcOwViewer_Construct(LcOwViewer* viewer, LcOwDocument* document, int hwnd_parent)
    {
        if (document != null)
            NativeModule.VoidPtrVectorPushBack((LcUVoidPtrVector*)NativeModule.DocumentEditViewers(document), viewer);
        return viewer;
    }

    internal static unsafe void LcOwViewer_DoMyCreate(LcOwViewer* viewer)
    {
    }

    internal static unsafe void LcOwViewer_DoMyAttach(LcOwViewer* viewer)
    {
    }

    internal static unsafe void LcOwViewer_DoMyOnSize(LcOwViewer* viewer)
    {
    }

    internal static unsafe void LcOwViewer_DoMySetFocus(LcOwViewer* viewer)
    {
    }

    // --- LcOm* ---------------------------------------------------------------------------------

    private static bool s_global_props_initialised;

    internal static void LcOmGlobalProps_Initialise()
    {
        s_global_props_initialised = true;
    }

    internal static void LcOmGlobalProps_Terminate()
    {
        s_global_props_initialised = false;
    }

    internal static int LcOmGlobalProps_IsInitialised()
    {
        return s_global_props_initialised ? 1 : 0;
    }

    internal static unsafe LcOmViewerOpenGLInfo* LcOmViewerOpenGLInfo_Construct(LcOmViewerOpenGLInfo* info)
    {
        return info;
    }

    // --- LcNv* ---------------------------------------------------------------------------------

    private static bool s_camera_initialised;

    // LcNvCamera::Initialise / Terminate / IsInitialised
    internal static void dac()
    {
        s_camera_initialised = true;
    }

    internal static void dad()
    {
        s_camera_initialised = false;
    }

    internal static int dae()
    {
        return s_camera_initialised ? 1 : 0;
    }

    // Constructors of the camera, the viewer part of a view point, the navigators: the blocks
    // start empty.
    internal static unsafe LcNvCamera* daf(LcNvCamera* camera)
    {
        return camera;
    }

    internal static unsafe LcNvViewer* dak(LcNvViewer* viewer)
    {
        return viewer;
    }

    internal static unsafe LcNvNavBase* dal(LcNvNavBase* navigator)
    {
        return navigator;
    }

    internal static unsafe LcNvNavDriver* dap(LcNvNavDriver* navigator)
    {
        return navigator;
    }

    internal static unsafe LcNvNavigator* daq(LcNvNavigator* navigator)
    {
        return navigator;
    }

    // LcNvNavBase::RequireFocalDistance, EndEditing
    internal static unsafe double dam(LcNvNavBase* navigator)
    {
        return 0.0;
    }

    internal static unsafe void dao(LcNvNavBase* navigator, int jump_cut)
    {
    }

    // --- LcOa* ---------------------------------------------------------------------------------

    // LcOaSceneBase class name, user name, class user name: the stand-in has no scene nodes of its
    // own, so they have none.
    internal static unsafe sbyte* dbx(LcOaSceneBase* scene_base)
    {
        return null;
    }

    internal static unsafe sbyte* LcOaSceneBase_GetUserName(LcOaSceneBase* scene_base)
    {
        return null;
    }

    internal static unsafe sbyte* LcOaSceneBase_GetClassUserName(LcOaSceneBase* scene_base)
    {
        return null;
    }

    // LcOaPathLink::GetLength
    internal static unsafe int dcy(LcOaPathLink* path)
    {
        return 0;
    }

    // LcOaProperty::SetName
    internal static unsafe void ddk(LcOaProperty* property, void* name)
    {
    }
}
