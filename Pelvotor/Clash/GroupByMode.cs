/*
 * Lists grouping modes; None is listed first, so it is zero and the default value.
 */
namespace Autodesk.Pelvotor.Clash
{
  enum GroupByMode
  {
    None,
    TreeMode,
    PropertyMode,
    LevelGridMode
  }
}
