/*
 * Stores the Results tab layout as a tree of named runtime options under "tools.clash.resultstab":
 * one sub-set per grid column holding width, position and visibility, plus the expander states and
 * the item-details height. The tree is built and registered by DefineOptions and cached in
 * m_option_set. Every getter and setter goes through OptionSet, which calls DefineOptions first,
 * so callers need no set-up call and a read after UndefineOptions rebuilds the tree. Column keys
 * are lower-cased both when defined and when looked up, so a column name in any case finds its
 * entry.
 */
using Autodesk.Pelvotor.Api.Interop;
using System;

namespace Autodesk.Pelvotor.Clash
{
  using LcUOptionSet = PelvoTor.clr.LcUOptionSet;
  using LcUExOptionSet = PelvoTor.clr.LcUExOptionSet;
  using LcUOption = PelvoTor.clr.LcUOption;
  using LcUOptionSetProfile = PelvoTor.clr.LcUOptionSetNames.Profile;
  using LcUOptionSetFlag = PelvoTor.clr.LcUOptionSetNames.Flag;
  using LcUOptionSetMyFlag = PelvoTor.clr.LcUOptionSetNames.MyFlag;
  internal static class ResultsTabOptions
  {
    public const double ItemsExpanderMinHeight = 142.0;
    /// <summary>
    /// Calls DefineOptions on every access because that call returns at once when the set already
    /// exists; this lets any getter or setter run first.
    /// </summary>
    private static LcUOptionSet OptionSet
    {
      get
      {
        DefineOptions();
        return m_option_set;
      }
    }
    /// <summary>
    /// Null means nothing is registered; DefineOptions and UndefineOptions test and change this
    /// field.
    /// </summary>
    private static LcUOptionSet m_option_set = null;
    /// <summary>
    /// Root path for registering, resetting and undefining the tree; paths used inside the tree are
    /// relative to it.
    /// </summary>
    private static string s_options_base = "tools.clash.resultstab";

    /// <summary>
    /// Holds 0 until DefineOptions has run once; reading it does not trigger DefineOptions the way
    /// OptionSet does.
    /// </summary>
    internal static int ColumnCount
    {
      get;
      private set;
    }

    /// <summary>
    /// Define run-time options for the Results Tab + sub elements
    /// </summary>
    internal static void DefineOptions()
    {
      // The guard stops a second registration each time OptionSet is read.
      if (m_option_set == null)
      {
        LcUExOptionSet view_tab_options_set = new LcUExOptionSet();

        view_tab_options_set.SetMyFlags(LcUOptionSetMyFlag.IsCheckBox);

        // Positions start at 1 and rise by one per column in the order written below, so Name gets
        // 1 and TestType gets 22; moving a block changes the default order.
        int i = 1;

        // the string used here are the name of the column used in mapping

        view_tab_options_set.DefineSet("columns." + ColumnMappingNames.Name.ToLowerInvariant(),
                                       DefineOptionSet(110.0, i++, true), LcUOptionSetProfile.COULD_PROFILE,
                                       LcUOptionSetFlag.IsCheckNoUpdate);

        view_tab_options_set.DefineSet("columns." + ColumnMappingNames.ChildCount.ToLowerInvariant(),
                                       DefineOptionSet(40.0, i++, true), LcUOptionSetProfile.COULD_PROFILE,
                                       LcUOptionSetFlag.IsCheckNoUpdate);

        view_tab_options_set.DefineSet("columns." + ColumnMappingNames.Viewpoint.ToLowerInvariant(),
                                       DefineOptionSet(20.0, i++, true), LcUOptionSetProfile.COULD_PROFILE,
                                       LcUOptionSetFlag.IsCheckNoUpdate);

        view_tab_options_set.DefineSet("columns." + ColumnMappingNames.CommentCount.ToLowerInvariant(),
                                       DefineOptionSet(20.0, i++, true), LcUOptionSetProfile.COULD_PROFILE,
                                       LcUOptionSetFlag.IsCheckNoUpdate);

        view_tab_options_set.DefineSet("columns." + ColumnMappingNames.Status.ToLowerInvariant(),
                                       DefineOptionSet(75.0, i++, true), LcUOptionSetProfile.COULD_PROFILE,
                                       LcUOptionSetFlag.IsCheckNoUpdate);

        view_tab_options_set.DefineSet("columns." + ColumnMappingNames.Priority.ToLowerInvariant(),
                                       DefineOptionSet(75.0, i++, true), LcUOptionSetProfile.COULD_PROFILE,
                                       LcUOptionSetFlag.IsCheckNoUpdate);

        view_tab_options_set.DefineSet("columns." + ColumnMappingNames.Description.ToLowerInvariant(),
                                       DefineOptionSet(120.0, i++, true), LcUOptionSetProfile.COULD_PROFILE,
                                       LcUOptionSetFlag.IsCheckNoUpdate);

        view_tab_options_set.DefineSet("columns." + ColumnMappingNames.IssueExtras.ToLowerInvariant(),
                                       DefineOptionSet(60.0, i++, true), LcUOptionSetProfile.COULD_PROFILE,
                                       LcUOptionSetFlag.IsCheckNoUpdate);

        view_tab_options_set.DefineSet("columns." + ColumnMappingNames.GridLevel.ToLowerInvariant(),
                                       DefineOptionSet(60.0, i++, true), LcUOptionSetProfile.COULD_PROFILE,
                                       LcUOptionSetFlag.IsCheckNoUpdate);

        view_tab_options_set.DefineSet("columns." + ColumnMappingNames.GridIntersection.ToLowerInvariant(),
                                       DefineOptionSet(60.0, i++, true), LcUOptionSetProfile.COULD_PROFILE,
                                       LcUOptionSetFlag.IsCheckNoUpdate);

        view_tab_options_set.DefineSet("columns." + ColumnMappingNames.CreatedTime.ToLowerInvariant(),
                                       DefineOptionSet(120.0, i++, true), LcUOptionSetProfile.COULD_PROFILE,
                                       LcUOptionSetFlag.IsCheckNoUpdate);


        view_tab_options_set.DefineSet("columns." + ColumnMappingNames.AssignedTo.ToLowerInvariant(),
                                       DefineOptionSet(70.0, i++, true), LcUOptionSetProfile.COULD_PROFILE,
                                       LcUOptionSetFlag.IsCheckNoUpdate);

        view_tab_options_set.DefineSet("columns." + ColumnMappingNames.ApprovedBy.ToLowerInvariant(),
                                       DefineOptionSet(70.0, i++, true), LcUOptionSetProfile.COULD_PROFILE,
                                       LcUOptionSetFlag.IsCheckNoUpdate);

        view_tab_options_set.DefineSet("columns." + ColumnMappingNames.ApprovedTime.ToLowerInvariant(),
                                       DefineOptionSet(120.0, i++, true), LcUOptionSetProfile.COULD_PROFILE,
                                       LcUOptionSetFlag.IsCheckNoUpdate);

        view_tab_options_set.DefineSet("columns." + ColumnMappingNames.ResolvedBy.ToLowerInvariant(),
                                       DefineOptionSet(70.0, i++, true), LcUOptionSetProfile.COULD_PROFILE,
                                       LcUOptionSetFlag.IsCheckNoUpdate);

        view_tab_options_set.DefineSet("columns." + ColumnMappingNames.ResolvedTime.ToLowerInvariant(),
                                       DefineOptionSet(120.0, i++, true), LcUOptionSetProfile.COULD_PROFILE,
                                       LcUOptionSetFlag.IsCheckNoUpdate);

        view_tab_options_set.DefineSet("columns." + ColumnMappingNames.Distance.ToLowerInvariant(),
                                       DefineOptionSet(70.0, i++, true), LcUOptionSetProfile.COULD_PROFILE,
                                       LcUOptionSetFlag.IsCheckNoUpdate);

        // From here on the columns default to hidden: the seventeen columns above default to
        // visible, and these last five do not.
        view_tab_options_set.DefineSet("columns." + ColumnMappingNames.SimulationName.ToLowerInvariant(),
                                       DefineOptionSet(70.0, i++, false), LcUOptionSetProfile.COULD_PROFILE,
                                       LcUOptionSetFlag.IsCheckNoUpdate);

        view_tab_options_set.DefineSet("columns." + ColumnMappingNames.SimulationStartTime.ToLowerInvariant(),
                                       DefineOptionSet(120.0, i++, false), LcUOptionSetProfile.COULD_PROFILE,
                                       LcUOptionSetFlag.IsCheckNoUpdate);

        view_tab_options_set.DefineSet("columns." + ColumnMappingNames.SimulationEndTime.ToLowerInvariant(),
                                       DefineOptionSet(120.0, i++, false), LcUOptionSetProfile.COULD_PROFILE,
                                       LcUOptionSetFlag.IsCheckNoUpdate);

        view_tab_options_set.DefineSet("columns." + ColumnMappingNames.Center.ToLowerInvariant(),
                                       DefineOptionSet(65.0, i++, false), LcUOptionSetProfile.COULD_PROFILE,
                                       LcUOptionSetFlag.IsCheckNoUpdate);

        view_tab_options_set.DefineSet("columns." + ColumnMappingNames.TestType.ToLowerInvariant(),
                                       DefineOptionSet(70.0, i++, false), LcUOptionSetProfile.COULD_PROFILE,
                                       LcUOptionSetFlag.IsCheckNoUpdate);

        // After the 22 columns i has reached 23, so the count is 22.
        ColumnCount = i - 1;

        // Display settings
        LcUExOptionSet display_settings_set = new LcUExOptionSet();
        // Both expander states default to collapsed.
        display_settings_set.DefineBoolean("expander", false, LcUOptionSetProfile.COULD_PROFILE);
        view_tab_options_set.DefineSet("displaysettings", display_settings_set, LcUOptionSetProfile.COULD_PROFILE, LcUOptionSetFlag.IsCheckNoUpdate);

        // Item details settings
        LcUExOptionSet item_details_set = new LcUExOptionSet();
        item_details_set.DefineBoolean("expander", false, LcUOptionSetProfile.COULD_PROFILE);
        // The details panel starts at its minimum height of 142.
        item_details_set.DefineFloat("height", ItemsExpanderMinHeight, LcUOptionSetProfile.COULD_PROFILE);
        view_tab_options_set.DefineSet("itemdetails", item_details_set, LcUOptionSetProfile.COULD_PROFILE, LcUOptionSetFlag.IsCheckNoUpdate);

        // The subtree is complete before it is registered, so every column, display and
        // item-details entry is in place when it becomes reachable at the root path.
        LcUOption.DefineSet(s_options_base, view_tab_options_set, LcUOptionSetProfile.COULD_PROFILE, LcUOptionSetFlag.IsCheckNoUpdate);

        // Cached only after registration, so any OptionSet read taken before this point still sees
        // null.
        m_option_set = view_tab_options_set;
      }
    }

    internal static void ResetToDefaults()
    {
      // Works on the root path and does not go through OptionSet, so it does not define the
      // options first.
      LcUOption.ResetToDefaults(s_options_base);
    }

    /// <summary>
    /// Builds the three-value subtree for one column; for Name, for example, this gives width 110,
    /// position 1 and visible true, which the getters read as "columns.name.width" and the like.
    /// </summary>
    private static LcUExOptionSet DefineOptionSet(double width, int position, bool visible)
    {
      LcUExOptionSet col_1_set = new LcUExOptionSet();
      col_1_set.SetMyFlags(LcUOptionSetMyFlag.IsCheckBox);
      col_1_set.DefineFloat("width", width, LcUOptionSetProfile.COULD_PROFILE);
      col_1_set.DefineInt32("position", position, LcUOptionSetProfile.COULD_PROFILE);
      col_1_set.DefineBoolean("visible", visible, LcUOptionSetProfile.COULD_PROFILE);

      return col_1_set;
    }

    /// <summary>
    /// Undefine the results-tab run-time options
    /// </summary>
    internal static void UndefineOptions()
    {
      if (m_option_set != null)
      {
        // Both steps are needed: the null reset lets the next OptionSet access define and register
        // the tree again.
        LcUOption.Undefine(s_options_base);
        m_option_set = null;
      }
    }

    internal static double GetColumnWidth(string column_name)
    {
      // The name is lower-cased because keys were made with ToLowerInvariant, so "Distance" and
      // "distance" both reach "columns.distance.width".
      return OptionSet.GetFloat(string.Format("columns.{0}.width", column_name.ToLowerInvariant()));
    }

    internal static bool GetColumnVisible(string column_name)
    {
      return OptionSet.GetBoolean(string.Format("columns.{0}.visible", column_name.ToLowerInvariant()));
    }

    internal static int GetColumnPosition(string column_name)
    {
      return OptionSet.GetInt32(string.Format("columns.{0}.position", column_name.ToLowerInvariant()));
    }

    /// <summary>
    /// Writes width, position and visibility together, so one call records a column's full layout;
    /// idx is stored as its position.
    /// </summary>
    internal static void SetColumnState(
      string column_name,
      double width,
      int idx,
      bool visible)
    {
      string option_prefix = column_name.ToLowerInvariant();

      OptionSet.SetFloat(string.Format("columns.{0}.width", option_prefix), width);
      OptionSet.SetInt32(string.Format("columns.{0}.position", option_prefix), idx);
      OptionSet.SetBoolean(string.Format("columns.{0}.visible", option_prefix), visible);
    }

    internal static bool GetDisplaySettingsExpanded()
    {
      return OptionSet.GetBoolean("displaysettings.expander");
    }

    internal static void SetDisplaySettingsExpanded(bool b)
    {
      OptionSet.SetBoolean("displaysettings.expander", b);
    }

    internal static bool GetItemDetailsExpanded()
    {
      return OptionSet.GetBoolean("itemdetails.expander");
    }

    internal static void SetItemDetailsExpanded(bool b)
    {
      OptionSet.SetBoolean("itemdetails.expander", b);
    }

    internal static double GetItemDetailsHeight()
    {
      // Defaults to ItemsExpanderMinHeight until a height is set.
      return OptionSet.GetFloat("itemdetails.height");
    }

    internal static void SetItemDetailsHeight(double d)
    {
      OptionSet.SetFloat("itemdetails.height", d);
    }
  }
}
