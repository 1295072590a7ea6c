/*
 * Holds small enums for clash settings: viewpoint update modes, which of two selections is meant,
 * level and grid ordering, isolation display, and tree selection choices.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Roamer;
using Autodesk.Pelvotor.Api.Interop.ComApi;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Utilities;

namespace Autodesk.Pelvotor.Clash
{
  public enum ViewpointModes
  {
    /// <summary>
    /// Each member carries a NameFileDescription key, so a consumer of that attribute can look up
    /// text by key instead of using the member name.
    /// </summary>
    [NameFileDescription("clash_autoupdate_viewpoint_mode")]
    AutoUpdate,
    [NameFileDescription("clash_autoload_viewpoint_mode")]
    AutoLoad,
    [NameFileDescription("clash_manual_viewpoint_mode")]
    Manual
  }
}

namespace Autodesk.Pelvotor.Clash
{
  enum WhichSelection
  {
    None,
    SelectionA,
    SelectionB
  }
}

namespace Autodesk.Pelvotor.Clash
{
  enum LevelGridMode
  {
    Level,
    Grid,
    GridLevel,
    LevelGrid
  }
}

namespace Autodesk.Pelvotor.Clash
{
  public enum IsolationDisplaySetting
  {
    None,
    HideOther,
    DimOther
  }
}

namespace Autodesk.Pelvotor.Clash
{
  internal enum TreeSelectionMode
  {
    File,
    Layer,
    FirstObject,
    LastObject,
    LastUnique
  }
}
