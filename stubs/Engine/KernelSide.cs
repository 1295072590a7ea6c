// Engine stand-in helper: what the engine keeps for a kernel (document) that the command handlers reach
// through the wrappers: its current view (with the section planes), its saved views and the one now
// current, its viewer and partition, its gizmo tool, its home view. Kept beside the kernel's native block
// (SideState). The viewer's navigator looks through the current view's view point: one camera.
internal sealed unsafe class KernelSide
{
    public Autodesk.Pelvotor.Api.Viewpoint CurrentView = new Autodesk.Pelvotor.Api.Viewpoint();
    public global::LcOaViewer* Viewer = NativeObjects.New<global::LcOaViewer>();
    public global::LcOaPartition* Partition = NativeObjects.New<global::LcOaPartition>();
    public PelvoTor.clr.LcOpGizmoTool GizmoTool = new PelvoTor.clr.LcOpGizmoTool();
    public Autodesk.Pelvotor.Api.FolderItem SavedViews = new Autodesk.Pelvotor.Api.FolderItem();
    public Autodesk.Pelvotor.Api.SavedItem CurrentSavedView;
    public global::LcOpSavedViewsElement* SavedViewsElement = NativeObjects.New<global::LcOpSavedViewsElement>();
    public Autodesk.Pelvotor.Api.Viewpoint HomeView;

    public KernelSide()
    {
        NavigatorSide.Of(ViewerSide.Of(Viewer).Navigator).ViewPoint = (global::LcNvViewPoint*)CurrentView.InternalViewpoint.Handle.ToPointer();
    }

    public static KernelSide Of(PelvoTor.clr.NWBase kernel)
    {
        return SideState<KernelSide>.Of(kernel.Handle.ToPointer());
    }
}

// What the engine keeps for a viewer, its navigator, the navigator's view point and that view point's
// camera: each of them a native block of its own.
internal sealed unsafe class ViewerSide
{
    public global::LcNvNavigator* Navigator = NativeObjects.New<global::LcNvNavigator>();
    public bool Interactive;

    public static ViewerSide Of(void* viewer) { return SideState<ViewerSide>.Of(viewer); }
}

internal sealed unsafe class NavigatorSide
{
    public global::LcNvViewPoint* ViewPoint = NativeObjects.New<global::LcNvViewPoint>();
    public int Editing;

    public static NavigatorSide Of(void* navigator) { return SideState<NavigatorSide>.Of(navigator); }
}

internal sealed unsafe class ViewPointSide
{
    // The camera wrapper reads fields up to byte 96 (aspect, height field, near, far).
    public global::LcNvCamera* Camera = (global::LcNvCamera*)EngineMemory.Alloc(96);
    public double LinearSpeed;
    public double AngularSpeed;

    public static ViewPointSide Of(void* viewPoint) { return SideState<ViewPointSide>.Of(viewPoint); }
}

internal sealed class CameraSide
{
    public Autodesk.Pelvotor.Api.Point3D Position = new Autodesk.Pelvotor.Api.Point3D(0, 0, 0);
    public Autodesk.Pelvotor.Api.UnitVector3D ViewDir = new Autodesk.Pelvotor.Api.UnitVector3D(0, 0, -1);
    public double FocalDistance = 1;
    public double Roll;
    public Autodesk.Pelvotor.Api.UnitVector3D Up = Autodesk.Pelvotor.Api.UnitVector3D.UnitZ;

    public static unsafe CameraSide Of(void* camera) { return SideState<CameraSide>.Of(camera); }
}

// What the engine keeps for a partition: the model's front direction (Z up; the front looks along +Y
// until set from a view).
internal sealed class PartitionSide
{
    public Autodesk.Pelvotor.Api.UnitVector3D Front = new Autodesk.Pelvotor.Api.UnitVector3D(0, -1, 0);

    public static unsafe PartitionSide Of(void* partition) { return SideState<PartitionSide>.Of(partition); }
}
