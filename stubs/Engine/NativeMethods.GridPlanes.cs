// Engine stand-in: the native grid plane functions (025 LcFc* wrappers: LcFcGridPlane,
// LcFcGridPlaneManager, LcFcGroundCommandManager) behind NativeMethods. A grid plane's settings are
// kept on the native object (EngineBag) and read back; lengths are kept in metres and handed out in
// the unit the caller names (the plane's last unit where it names none). The manager's single home
// grid plane and its modes are kept the same way. Drawing, the ground tool's GUI and the intervals
// the renderer works out give the empty value.
using System;
using Autodesk.Pelvotor.Api;

internal static unsafe partial class NativeMethods
{
    // ---- units: metres per unit, in the order of Api.Units (the engine's LcOaUnit.Linear) ----

    private static readonly double[] s_metres_per_unit =
        { 1, 0.01, 0.001, 0.3048, 0.0254, 0.9144, 1000, 1609.344, 1e-6, 2.54e-5, 2.54e-8 };

    internal static double MetresPerUnit(Units unit)
    {
        int i = (int)unit;
        return i >= 0 && i < s_metres_per_unit.Length ? s_metres_per_unit[i] : 1;
    }

    private static Units PlaneUnit(global::LcFcGridPlane* plane) { return EngineBag.Get(plane, "unit", Units.Meters); }

    private static double GetLength(global::LcFcGridPlane* plane, string key, Units unit) { return EngineBag.Get(plane, key, 0.0) / MetresPerUnit(unit); }
    private static void SetLength(global::LcFcGridPlane* plane, string key, double value, Units unit) { EngineBag.Set(plane, key, value * MetresPerUnit(unit)); }

    // ---- LcFcGridPlane ----

    public static double LcFcGridPlane_GetPlaneTransparency(global::LcFcGridPlane* plane) { return EngineBag.Get(plane, "transparency", 0.0); }
    public static void LcFcGridPlane_SetPlaneTransparency(global::LcFcGridPlane* plane, double transp) { EngineBag.Set(plane, "transparency", transp); }
    public static double LcFcGridPlane_GetPlaneThickness(global::LcFcGridPlane* plane) { return EngineBag.Get(plane, "thickness", 0.0); }
    public static void LcFcGridPlane_SetPlaneThickness(global::LcFcGridPlane* plane, double thickness) { EngineBag.Set(plane, "thickness", thickness); }
    public static double LcFcGridPlane_GetStripCountOnEdge(global::LcFcGridPlane* plane) { return EngineBag.Get(plane, "strip_count", 0.0); }
    public static void LcFcGridPlane_SetStripCountOnEdge(global::LcFcGridPlane* plane, double count) { EngineBag.Set(plane, "strip_count", count); }
    public static double LcFcGridPlane_GetMajorLineWeight(global::LcFcGridPlane* plane) { return EngineBag.Get(plane, "major_weight", 0.0); }
    public static void LcFcGridPlane_SetMajorLineWeight(global::LcFcGridPlane* plane, double weight) { EngineBag.Set(plane, "major_weight", weight); }
    public static double LcFcGridPlane_GetMinorLineWeight(global::LcFcGridPlane* plane) { return EngineBag.Get(plane, "minor_weight", 0.0); }
    public static void LcFcGridPlane_SetMinorLineWeight(global::LcFcGridPlane* plane, double weight) { EngineBag.Set(plane, "minor_weight", weight); }

    public static double LcFcGridPlane_GetSnapSpace(global::LcFcGridPlane* plane, Units afterType) { return GetLength(plane, "snap", afterType); }
    public static double LcFcGridPlane_GetSnapSpace(global::LcFcGridPlane* plane) { return GetLength(plane, "snap", PlaneUnit(plane)); }
    public static void LcFcGridPlane_SetSnapSpace(global::LcFcGridPlane* plane, double snapSpace, Units beforeType) { SetLength(plane, "snap", snapSpace, beforeType); }
    public static void LcFcGridPlane_SetSnapSpace(global::LcFcGridPlane* plane, double snapSpace) { SetLength(plane, "snap", snapSpace, PlaneUnit(plane)); }
    public static double LcFcGridPlane_GetYSnapSpace(global::LcFcGridPlane* plane, Units afterType) { return GetLength(plane, "y_snap", afterType); }
    public static double LcFcGridPlane_GetYSnapSpace(global::LcFcGridPlane* plane) { return GetLength(plane, "y_snap", PlaneUnit(plane)); }
    public static void LcFcGridPlane_SetYSnapSpace(global::LcFcGridPlane* plane, double snapSpace, Units beforeType) { SetLength(plane, "y_snap", snapSpace, beforeType); }
    public static void LcFcGridPlane_SetYSnapSpace(global::LcFcGridPlane* plane, double snapSpace) { SetLength(plane, "y_snap", snapSpace, PlaneUnit(plane)); }
    public static double LcFcGridPlane_GetXRenderingSnapSpace(global::LcFcGridPlane* plane) { return 0; }
    public static double LcFcGridPlane_GetYRenderingYSnapSpace(global::LcFcGridPlane* plane) { return 0; }

    public static uint LcFcGridPlane_GetSnapsPerMinor(global::LcFcGridPlane* plane) { return EngineBag.Get(plane, "snaps_per_minor", 0u); }
    public static void LcFcGridPlane_SetSnapsPerMinor(global::LcFcGridPlane* plane, uint snapNum) { EngineBag.Set(plane, "snaps_per_minor", snapNum); }
    public static uint LcFcGridPlane_GetMinorsPerMajor(global::LcFcGridPlane* plane) { return EngineBag.Get(plane, "minors_per_major", 0u); }
    public static void LcFcGridPlane_SetMinorsPerMajor(global::LcFcGridPlane* plane, uint minorNum) { EngineBag.Set(plane, "minors_per_major", minorNum); }

    public static bool LcFcGridPlane_IsShowGridPlane(global::LcFcGridPlane* plane) { return EngineBag.Get(plane, "show_grid_plane", false); }
    public static void LcFcGridPlane_SetShowGridPlane(global::LcFcGridPlane* plane, bool show) { EngineBag.Set(plane, "show_grid_plane", show); }
    public static bool LcFcGridPlane_IsShowAllGridLines(global::LcFcGridPlane* plane) { return EngineBag.Get(plane, "show_all_lines", false); }
    public static void LcFcGridPlane_SetShowAllGridLines(global::LcFcGridPlane* plane, bool show) { EngineBag.Set(plane, "show_all_lines", show); }
    public static bool LcFcGridPlane_IsShowMajorLine(global::LcFcGridPlane* plane) { return EngineBag.Get(plane, "show_major", false); }
    public static void LcFcGridPlane_SetShowMajorLine(global::LcFcGridPlane* plane, bool show) { EngineBag.Set(plane, "show_major", show); }
    public static bool LcFcGridPlane_IsShowMinorLine(global::LcFcGridPlane* plane) { return EngineBag.Get(plane, "show_minor", false); }
    public static void LcFcGridPlane_SetShowMinorLine(global::LcFcGridPlane* plane, bool show) { EngineBag.Set(plane, "show_minor", show); }
    public static bool LcFcGridPlane_IsShowAxes(global::LcFcGridPlane* plane) { return EngineBag.Get(plane, "show_axes", false); }
    public static void LcFcGridPlane_SetShowAxes(global::LcFcGridPlane* plane, bool show) { EngineBag.Set(plane, "show_axes", show); }
    public static bool LcFcGridPlane_IsShowCoordSymbol(global::LcFcGridPlane* plane) { return EngineBag.Get(plane, "show_coord_symbol", false); }
    public static void LcFcGridPlane_SetShowCoordSymbol(global::LcFcGridPlane* plane, bool show) { EngineBag.Set(plane, "show_coord_symbol", show); }
    public static bool LcFcGridPlane_IsSnapToGrid(global::LcFcGridPlane* plane) { return EngineBag.Get(plane, "snap_to_grid", false); }
    public static void LcFcGridPlane_SetSnapToGrid(global::LcFcGridPlane* plane, bool snap) { EngineBag.Set(plane, "snap_to_grid", snap); }
    public static bool LcFcGridPlane_IsLimitedSize(global::LcFcGridPlane* plane) { return EngineBag.Get(plane, "limited_size", false); }
    public static void LcFcGridPlane_SetLimitedSize(global::LcFcGridPlane* plane, bool limited) { EngineBag.Set(plane, "limited_size", limited); }
    public static bool LcFcGridPlane_IsShowGridPlaneOnStartUp(global::LcFcGridPlane* plane) { return EngineBag.Get(plane, "show_on_start_up", false); }
    public static void LcFcGridPlane_SetShowGridPlaneOnStartUp(global::LcFcGridPlane* plane, bool show) { EngineBag.Set(plane, "show_on_start_up", show); }
    public static bool LcFcGridPlane_IsShowPlane(global::LcFcGridPlane* plane) { return EngineBag.Get(plane, "show_plane", false); }
    public static void LcFcGridPlane_SetShowPlane(global::LcFcGridPlane* plane, bool show) { EngineBag.Set(plane, "show_plane", show); }
    public static bool LcFcGridPlane_IsEditPlane(global::LcFcGridPlane* plane) { return EngineBag.Get(plane, "edit_plane", false); }
    public static void LcFcGridPlane_SetEditPlane(global::LcFcGridPlane* plane, bool edit) { EngineBag.Set(plane, "edit_plane", edit); }
    public static bool LcFcGridPlane_IsShowStrip(global::LcFcGridPlane* plane) { return EngineBag.Get(plane, "show_strip", false); }
    public static void LcFcGridPlane_SetShowStrip(global::LcFcGridPlane* plane, bool show) { EngineBag.Set(plane, "show_strip", show); }
    public static bool LcFcGridPlane_IsAutoSizeEnabled(global::LcFcGridPlane* plane) { return EngineBag.Get(plane, "auto_size", false); }
    public static void LcFcGridPlane_SetAutoSize(global::LcFcGridPlane* plane, bool autoSize) { EngineBag.Set(plane, "auto_size", autoSize); }
    public static Units LcFcGridPlane_GetLastUnit(global::LcFcGridPlane* plane) { return PlaneUnit(plane); }
    public static void LcFcGridPlane_SetLastUnit(global::LcFcGridPlane* plane, Units unit) { EngineBag.Set(plane, "unit", unit); }

    // The line intervals are worked out by the renderer from the view: none here.
    public static double LcFcGridPlane_GetMinorLinesInterval(global::LcFcGridPlane* plane) { return 0; }
    public static double LcFcGridPlane_GetMajorLinesInterval(global::LcFcGridPlane* plane) { return 0; }
    public static double LcFcGridPlane_GetYMinorLinesInterval(global::LcFcGridPlane* plane) { return 0; }
    public static double LcFcGridPlane_GetYMajorLinesInterval(global::LcFcGridPlane* plane) { return 0; }
    public static double LcFcGridPlane_GetXRenderingMinorLinesInterval(global::LcFcGridPlane* plane) { return 0; }
    public static double LcFcGridPlane_GetXRenderingMajorLinesInterval(global::LcFcGridPlane* plane) { return 0; }
    public static double LcFcGridPlane_GetYRenderingMinorLinesInterval(global::LcFcGridPlane* plane) { return 0; }
    public static double LcFcGridPlane_GetYRenderingMajorLinesInterval(global::LcFcGridPlane* plane) { return 0; }

    // The limited plane: its top-left and bottom-right corners (metres); a size puts it about the origin.
    private static global::LcLPos3f.Values Corner(global::LcFcGridPlane* plane, string key)
    {
        var corner = EngineBag.Get<global::LcLPos3f.Values>(plane, key);
        if (corner == null)
            EngineBag.Set(plane, key, corner = new global::LcLPos3f.Values());
        return corner;
    }

    private static void CopyPoint(global::LcLPos3f* from, global::LcLPos3f.Values to, double scale)
    {
        var v = NativeObjects.State<global::LcLPos3f.Values>(from);
        to.X = v.X * scale; to.Y = v.Y * scale; to.Z = v.Z * scale;
    }

    private static void CopyPoint(global::LcLPos3f.Values from, global::LcLPos3f* to, double scale)
    {
        var v = NativeObjects.State<global::LcLPos3f.Values>(to);
        v.X = from.X * scale; v.Y = from.Y * scale; v.Z = from.Z * scale;
    }

    public static bool LcFcGridPlane_SetPlaneLimitedSize(global::LcFcGridPlane* plane, double length, double width, Units lengthType, Units widthType)
    {
        double l = length * MetresPerUnit(lengthType), w = width * MetresPerUnit(widthType);
        var tl = Corner(plane, "top_left");
        var br = Corner(plane, "bottom_right");
        tl.X = -l / 2; tl.Y = w / 2; tl.Z = 0;
        br.X = l / 2; br.Y = -w / 2; br.Z = 0;
        return true;
    }

    public static bool LcFcGridPlane_SetPlaneLimitedSize(global::LcFcGridPlane* plane, double length, double width)
    {
        return LcFcGridPlane_SetPlaneLimitedSize(plane, length, width, PlaneUnit(plane), PlaneUnit(plane));
    }

    public static bool LcFcGridPlane_SetPlaneLimitedSize(global::LcFcGridPlane* plane, global::LcLPos3f* topLeft, global::LcLPos3f* bottomRight, Units beforeType)
    {
        CopyPoint(topLeft, Corner(plane, "top_left"), MetresPerUnit(beforeType));
        CopyPoint(bottomRight, Corner(plane, "bottom_right"), MetresPerUnit(beforeType));
        return true;
    }

    public static bool LcFcGridPlane_SetPlaneLimitedSize(global::LcFcGridPlane* plane, global::LcLPos3f* topLeft, global::LcLPos3f* bottomRight)
    {
        return LcFcGridPlane_SetPlaneLimitedSize(plane, topLeft, bottomRight, PlaneUnit(plane));
    }

    public static bool LcFcGridPlane_GetPlaneLimitedSize(global::LcFcGridPlane* plane, global::LcLPos3f* topLeft, global::LcLPos3f* bottomRight, Units afterType)
    {
        CopyPoint(Corner(plane, "top_left"), topLeft, 1 / MetresPerUnit(afterType));
        CopyPoint(Corner(plane, "bottom_right"), bottomRight, 1 / MetresPerUnit(afterType));
        return true;
    }

    public static bool LcFcGridPlane_GetPlaneLimitedSize(global::LcFcGridPlane* plane, global::LcLPos3f* topLeft, global::LcLPos3f* bottomRight)
    {
        return LcFcGridPlane_GetPlaneLimitedSize(plane, topLeft, bottomRight, PlaneUnit(plane));
    }

    // The plane's rectangle as the viewer sees it: no viewer here.
    public static bool LcFcGridPlane_GetPlaneRectInUCS(global::LcFcGridPlane* plane, global::LcLPos3f* topLeft, global::LcLPos3f* topRight, global::LcLPos3f* bottomRight, global::LcLPos3f* bottomLeft, Units afterType, global::LcOaViewer* viewer) { return false; }
    public static bool LcFcGridPlane_GetPlaneRectInUCS(global::LcFcGridPlane* plane, global::LcLPos3f* topLeft, global::LcLPos3f* topRight, global::LcLPos3f* bottomRight, global::LcLPos3f* bottomLeft, global::LcOaViewer* viewer) { return false; }
    public static bool LcFcGridPlane_GetPlaneRectInWCS(global::LcFcGridPlane* plane, global::LcLPos3f* topLeft, global::LcLPos3f* topRight, global::LcLPos3f* bottomRight, global::LcLPos3f* bottomLeft, global::LcOaViewer* viewer) { return false; }
    public static bool LcFcGridPlane_GetPlaneRectInWCSEx(global::LcFcGridPlane* plane, global::LcLPos3f* topLeft, global::LcLPos3f* topRight, global::LcLPos3f* bottomRight, global::LcLPos3f* bottomLeft, global::LcOaViewer* viewer) { return false; }

    // ---- LcFcGridPlaneManager: the single manager and its home grid plane ----

    public static global::LcFcGridPlaneManager* LcFcGridPlaneManager_GetInstance() { return EngineBag.Singleton<global::LcFcGridPlaneManager>("LcFcGridPlaneManager"); }

    public static global::LcFcGridPlane* LcFcGridPlaneManager_GetHomeGridPlane(global::LcFcGridPlaneManager* manager)
    {
        var home = EngineBag.Get(manager, "home", IntPtr.Zero);
        if (home == IntPtr.Zero)
            EngineBag.Set(manager, "home", home = (IntPtr)NativeObjects.New<global::LcFcGridPlane>());
        return (global::LcFcGridPlane*)home;
    }

    public static global::LcFcGridPlane* LcFcGridPlaneManager_EditHomeGridPlane(global::LcFcGridPlaneManager* manager) { return LcFcGridPlaneManager_GetHomeGridPlane(manager); }
    public static bool LcFcGridPlaneManager_HasValidGrid(global::LcFcGridPlaneManager* manager) { return EngineBag.Get(manager, "home", IntPtr.Zero) != IntPtr.Zero; }

    public static void LcFcGridPlaneManager_ResetGridProps(global::LcFcGridPlaneManager* manager, bool fromOptionsEditor)
    {
        EngineBag.Reset(EngineBag.Get(manager, "home", IntPtr.Zero).ToPointer());
    }

    public static void LcFcGridPlaneManager_ChangeTranslateMode(global::LcFcGridPlaneManager* manager) { EngineBag.Set(manager, "translating", !EngineBag.Get(manager, "translating", false)); }
    public static bool LcFcGridPlaneManager_IsTranslatingGrid(global::LcFcGridPlaneManager* manager) { return EngineBag.Get(manager, "translating", false); }
    public static void LcFcGridPlaneManager_ResetEditPlane(global::LcFcGridPlaneManager* manager, bool editPlane) { EngineBag.Set(manager, "edit_plane", editPlane); }
    public static bool LcFcGridPlaneManager_IsEditPlane(global::LcFcGridPlaneManager* manager) { return EngineBag.Get(manager, "edit_plane", false); }
    public static void LcFcGridPlaneManager_SetCreateUCS(global::LcFcGridPlaneManager* manager, bool create) { EngineBag.Set(manager, "create_ucs", create); }
    public static bool LcFcGridPlaneManager_IsCreatingUCS(global::LcFcGridPlaneManager* manager) { return EngineBag.Get(manager, "create_ucs", false); }

    // The document's units: no document is open in the engine stand-in.
    public static Units LcFcGridPlaneManager_GetPartitionLinearUnit() { return default(Units); }
    public static Units LcFcGridPlaneManager_GetApplicationLinearUnit() { return default(Units); }

    public static void LcFcGridPlaneManager_Convert(global::LcLPos3f* beforePt1, global::LcLPos3f* beforePt2, global::LcLPos3f* afterPt1, global::LcLPos3f* afterPt2, Units beforeType, Units afterType)
    {
        double scale = MetresPerUnit(beforeType) / MetresPerUnit(afterType);
        var p1 = new global::LcLPos3f.Values();
        var p2 = new global::LcLPos3f.Values();
        CopyPoint(beforePt1, p1, scale);
        CopyPoint(beforePt2, p2, scale);
        CopyPoint(p1, afterPt1, 1);
        CopyPoint(p2, afterPt2, 1);
    }

    public static void LcFcGridPlaneManager_RequestRedraw() { }

    // ---- LcFcGroundCommandManager: the ground command's state (no GUI) ----

    public static global::LcFcGroundCommandManager* LcFcGroundCommandManager_GetInstance() { return EngineBag.Singleton<global::LcFcGroundCommandManager>("LcFcGroundCommandManager"); }
    public static void LcFcGroundCommandManager_BeginGroundCommand(global::LcFcGroundCommandManager* manager) { EngineBag.Set(manager, "in_command", true); }
    public static void LcFcGroundCommandManager_EndGroundCommand(global::LcFcGroundCommandManager* manager) { EngineBag.Set(manager, "in_command", false); }
    public static bool LcFcGroundCommandManager_IsInGroundCommand(global::LcFcGroundCommandManager* manager) { return EngineBag.Get(manager, "in_command", false); }
    public static void LcFcGroundCommandManager_SetIsInGroundCommand(global::LcFcGroundCommandManager* manager, bool inCommand) { EngineBag.Set(manager, "in_command", inCommand); }
    public static global::LcFcGroundCommandManager.GroundCommandType LcFcGroundCommandManager_GetGroundCommandType(global::LcFcGroundCommandManager* manager) { return EngineBag.Get(manager, "type", default(global::LcFcGroundCommandManager.GroundCommandType)); }
    public static void LcFcGroundCommandManager_SetGroundCommandType(global::LcFcGroundCommandManager* manager, global::LcFcGroundCommandManager.GroundCommandType type) { EngineBag.Set(manager, "type", type); }
    public static void LcFcGroundCommandManager_SetObserver(global::LcFcGroundCommandManager* manager, global::LcFcGroundToolObserver* observer) { EngineBag.Set(manager, "observer", (IntPtr)observer); }
    public static bool LcFcGroundCommandManager_IsObserverSetted(global::LcFcGroundCommandManager* manager) { return EngineBag.Get(manager, "observer", IntPtr.Zero) != IntPtr.Zero; }
    public static void LcFcGroundCommandManager_InvokeGUI(global::LcFcGroundCommandManager* manager, int x, int y, int inverseImageIndex) { }
}
