// Engine stand-in: more of the engine's navigation (Autodesk.Pelvotor.Api.Interop.LcRmAutoCAM, partial) as
// the navigation commands call it: the tools of the navigation bar and the steering wheels, the tool each
// navigation mode uses, the pivot lock (read back), and the state the commands' buttons show. Nothing is
// drawn here: no view cube or steering wheel is on show and the navigation bar hides no tool group, so
// those report not shown, not open, not hidden; no mode is a classic one.
namespace Autodesk.Pelvotor.Api.Interop
{
    using Autodesk.Pelvotor.Api;

    public partial class LcRmAutoCAM
    {
        public const Tool ToolPAN = Tool.NavigatePan;
        public const Tool ToolZOOM = Tool.NavigateZoom;
        public const Tool ToolZOOMWINDOW = Tool.NavigateZoomWindow;
        public const Tool ToolLOOKAROUND = Tool.NavigateLookAround;
        public const Tool ToolFLY = Tool.NavigateFly;
        public const Tool ToolSTREETLEVEL = Tool.NavigateStreetLevel;
        public const Tool ToolVIEWOBJECT = Tool.SteeringWheelViewObject;
        public const Tool ToolTOURBUILDING = Tool.SteeringWheelTourBuilding;
        public const Tool ToolFULLNAVIGATION = Tool.SteeringWheelFullNavigation;
        public const Tool ToolMINIVIEWOBJECT = Tool.SteeringWheelMiniViewObject;
        public const Tool ToolMINITOURBUILDING = Tool.SteeringWheelMiniTourBuilding;
        public const Tool ToolMINIFULLNAVIGATION = Tool.SteeringWheelMiniFullNavigation;
        public const Tool ToolFULL2DNAVIGATION = Tool.SteeringWheelFull2DNavigation;

        private static bool s_pivot_locked;

        public static Tool CurrentWalkModeTool() { return Tool.NavigateWalk; }
        public static Tool CurrentOrbitModeTool() { return Tool.NavigateOrbit; }
        public static Tool CurrentFreeOrbitModeTool() { return Tool.NavigateFreeOrbit; }
        public static Tool CurrentConstrainedOrbitModeTool() { return Tool.NavigateConstrainedOrbit; }

        public static bool IsClassicWalk() { return false; }
        public static bool IsClassicOrbit() { return false; }
        public static bool IsClassicFreeOrbit() { return false; }
        public static bool IsClassicConstrainedOrbit() { return false; }

        public static bool IsPivotLocked() { return s_pivot_locked; }

        public static void TogglePivotLocked() { s_pivot_locked = !s_pivot_locked; }

        public static void OnWheelUI(Tool type, ref bool on) { on = OnToolUI(type); }

        public static void OnWheelCloseUI(ref bool enabled) { enabled = false; }

        public static void OnLockToSelectionUI(ref bool visible, ref bool locked) { visible = IsViewCubeVisible(); }

        public static void OnResetFrontUI(ref bool visible) { visible = IsViewCubeVisible(); }

        public static void OnLinkToViewCubeUI(ref bool linked) { }

        public static void OnItemExcludedIfUI(LcRmAutoCAMNavBarToolGroup group, ref bool excluded) { excluded = IsToolGroupHidden(group); }

        public static void OnNavBarPositionUI(LcRmAutoCAMNavBarPosition position, ref bool on, ref bool enabled) { enabled = IsNavBarVisible(); }
    }
}
