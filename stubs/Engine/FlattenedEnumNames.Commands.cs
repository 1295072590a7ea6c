// Engine stand-in: more flattened names of the engine's nested enums, as the command handlers name them
// (LcOpKernelToolGizmoType for LcOpKernelTool::GizmoType …); they are the PelvoTor.clr enums.
global using LcOpKernelToolGizmoType = PelvoTor.clr.LcOpKernelTool.GizmoType;
global using LcOpPluginEnumCaps = PelvoTor.clr.LcOpPluginEnum.Caps;
global using LcOpPluginEnumExportStatus = PelvoTor.clr.LcOpPluginEnum.ExportStatus;
global using LcOpPluginEnumPluginType = PelvoTor.clr.LcOpPluginEnum.PluginType;
global using LcOpSavedItemTypesType = PelvoTor.clr.LcOpSavedItemTypes.Type;
global using LcOpMeasureToolMeasureAlong = PelvoTor.clr.LcOpMeasureTool.MeasureAlong;
global using LcNvViewPointParts = PelvoTor.clr.LcNvViewPoint.Parts;
global using ViewpointProjection = PelvoTor.clr.LcNvCamera.Projection;
global using LcOpStatePart = PelvoTor.clr.LcOpPluginEnum.Part;
