/*
 * Registers the takeoff plugin's user options under keys prefixed with "tools.quantification",
 * removes them again, and reads and writes the two catalog prompt folders. DefineOptions must run
 * before the properties are used, because the properties read and write the keys it defines
 * through LcUOption. UndefineOptions removes the same keys in the reverse order. The static
 * constructor computes the two fallback catalog folders once; they serve as defaults for the
 * folder options and as the values of DefaultImportCatalogDir and DefaultExportCatalogDir.
 * DefaultOr checks a stored folder against the disk and substitutes a caller's path when that
 * folder is gone.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.DocumentParts;
using System;

namespace Autodesk.Pelvotor.TakeoffPlugin.Utils
{
    using Autodesk.Pelvotor.Api.Interop;
    using LcUResource = PelvoTor.clr.LcUResource;
    using LcLVec = PelvoTor.clr.LcLVec;
  class Options
  {
    /// <summary>
    /// Runs once before the class is first used, so both folders are fixed before DefineOptions
    /// passes them as defaults. The import folder is the roaming data search directory with
    /// \Quantification\catalogs appended. The export folder is the user's Personal (My Documents)
    /// folder.
    /// </summary>
    static Options()
    {
      m_hard_coded_import_catalog_dir = LcUResource.GetDataSearchDir(LcUResourceSearchDir.LcUResourceSearchDirRoaming) 
        + @"\Quantification\catalogs";
      m_hard_coded_export_catalog_dir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
    }

    internal static readonly string m_hard_coded_import_catalog_dir;
    internal static readonly string m_hard_coded_export_catalog_dir;
    /// <summary>
    /// Shared prefix for every key built below. For example, the grid key becomes
    /// "tools.quantification.clean_grid_option", so changing this renames every stored option at
    /// once.
    /// </summary>
    internal const string m_base = @"tools.quantification";
    internal const string m_default_prompt_dir = @"Quantification\catalogs";
    internal const string m_default_prompt_import_dir_key = m_base + @".DefaultPromptDirForImport";
    internal const string m_default_prompt_export_dir_key = m_base + @".DefaultPromptDirForExport";
    internal const string m_paste_markup_with_offset_option = m_base + @".paste_markup_with_offset_option";
    internal const string m_launch_help_option = m_base + @".launch_help_option";
    internal const string m_clean_grid_option = m_base + @".clean_grid_option";
    internal const string m_clean_level_option = m_base + @".clean_level_option";
    internal const string m_clean_tag_option = m_base + @".clean_tag_option";
    internal const string m_clean_dimension_option = m_base + @".clean_dimension_option";
    internal const string m_clean_elevation_option = m_base + @".clean_elevation_option";
    internal const string m_clean_section_option = m_base + @".clean_section_option";
    internal const string m_clean_viewport_option = m_base + @".clean_viewport_option";
    internal const string m_clean_hatch_option = m_base + @".clean_hatch_option";
    internal const string m_auto_apply_quantification_appearance = m_base + @".auto_apply_quantification_appearance";
    internal const string m_allow_auto_pan_option = m_base + @".allow_auto_pan_option";
    internal const string m_show_viewport_bounds_option_path = m_base + @".show_viewport_bounds_option_path";

    /// <summary>
    /// Registers each option with its default value and profile. Only the paste-with-offset option
    /// uses the walkthrough profile; all others use the takeoff profile. The polygon keys come from
    /// LcTkPolygonWalkUtility, so that class reads the same settings defined here.
    /// </summary>
    internal static void DefineOptions()
    {
      //Viewport Opitons:
      LcUOption.DefineBoolean(m_paste_markup_with_offset_option, true, LcUOptionSetProfile.LcUOPTIONSET_PROFILE_WALKTHROUGH);

      //Program-Driven Options:
      LcUOption.DefineBoolean(m_launch_help_option, true, LcUOptionSetProfile.LcUOPTIONSET_PROFILE_TAKEOFF);
      //Grid Cleaning
      LcUOption.DefineBoolean(m_clean_grid_option, true, LcUOptionSetProfile.LcUOPTIONSET_PROFILE_TAKEOFF);
      //Level Cleaning
      LcUOption.DefineBoolean(m_clean_level_option, true, LcUOptionSetProfile.LcUOPTIONSET_PROFILE_TAKEOFF);
      //Tag Cleaning
      LcUOption.DefineBoolean(m_clean_tag_option, true, LcUOptionSetProfile.LcUOPTIONSET_PROFILE_TAKEOFF);
      //Dimension Cleaning
      LcUOption.DefineBoolean(m_clean_dimension_option, true, LcUOptionSetProfile.LcUOPTIONSET_PROFILE_TAKEOFF);
      //Elevation Cleaning
      LcUOption.DefineBoolean(m_clean_elevation_option, true, LcUOptionSetProfile.LcUOPTIONSET_PROFILE_TAKEOFF);
      //Section Cleaning
      LcUOption.DefineBoolean(m_clean_section_option, true, LcUOptionSetProfile.LcUOPTIONSET_PROFILE_TAKEOFF);
      //Viewport Cleaning
      LcUOption.DefineBoolean(m_clean_viewport_option, true, LcUOptionSetProfile.LcUOPTIONSET_PROFILE_TAKEOFF);
      //Hatch Cleaning
      LcUOption.DefineBoolean(m_clean_hatch_option, true, LcUOptionSetProfile.LcUOPTIONSET_PROFILE_TAKEOFF);
      // Unlike the cleaning options above, this one is off by default.
      LcUOption.DefineBoolean(m_auto_apply_quantification_appearance, false, LcUOptionSetProfile.LcUOPTIONSET_PROFILE_TAKEOFF);
      //Polygon Reconstruction:
      LcUOption.DefineInt32(LcTkPolygonWalkUtility.MaxPointNumOfPolygonOptionString,
          LcTkPolygonWalkUtility.DefaultMaxPointNumOfPolygon, LcUOptionSetProfile.LcUOPTIONSET_PROFILE_TAKEOFF);
      // The tolerance defaults to whatever GetResabs returns at the moment of definition.
      LcUOption.DefineFloat(LcTkPolygonWalkUtility.ToleranceOptionString,
          LcLVec.GetResabs(), LcUOptionSetProfile.LcUOPTIONSET_PROFILE_TAKEOFF);
      //Snapshot
      LcUOption.DefineBoolean(m_show_viewport_bounds_option_path, false, LcUOptionSetProfile.LcUOPTIONSET_PROFILE_TAKEOFF);

      //auto pan
      LcUOption.DefineBoolean(m_allow_auto_pan_option, true, LcUOptionSetProfile.LcUOPTIONSET_PROFILE_TAKEOFF);

      // The folder options start at the hard-coded folders from the static constructor, so the
      // getters below return those until a value is set.
      LcUOption.DefineWideString(m_default_prompt_import_dir_key,
          m_hard_coded_import_catalog_dir, LcUOptionSetProfile.LcUOPTIONSET_PROFILE_TAKEOFF);
      LcUOption.DefineWideString(m_default_prompt_export_dir_key,
          m_hard_coded_export_catalog_dir, LcUOptionSetProfile.LcUOPTIONSET_PROFILE_TAKEOFF);
    }

    /// <summary>
    /// Removes every key that DefineOptions registers, in exactly the reverse order. A key added
    /// there needs a matching Undefine here.
    /// </summary>
    internal static void UndefineOptions()
    {
      LcUOption.Undefine(m_default_prompt_export_dir_key);
      LcUOption.Undefine(m_default_prompt_import_dir_key);

      LcUOption.Undefine(m_allow_auto_pan_option);

      LcUOption.Undefine(m_show_viewport_bounds_option_path);

      LcUOption.Undefine(LcTkPolygonWalkUtility.ToleranceOptionString);
      LcUOption.Undefine(LcTkPolygonWalkUtility.MaxPointNumOfPolygonOptionString);

      LcUOption.Undefine(m_auto_apply_quantification_appearance);

      LcUOption.Undefine(m_clean_hatch_option);
      LcUOption.Undefine(m_clean_viewport_option);
      LcUOption.Undefine(m_clean_section_option);
      LcUOption.Undefine(m_clean_elevation_option);
      LcUOption.Undefine(m_clean_dimension_option);
      LcUOption.Undefine(m_clean_tag_option);
      LcUOption.Undefine(m_clean_level_option);
      LcUOption.Undefine(m_clean_grid_option);

      LcUOption.Undefine(m_launch_help_option);

      LcUOption.Undefine(m_paste_markup_with_offset_option);
    }

    public static string DefaultPromptDirForImportCatalog
    {
      get
      {
        // The result is read from the out parameter alone; the boolean that TryGetWideString
        // returns plays no part.
        string outPath = null;

        LcUOption.TryGetWideString(m_default_prompt_import_dir_key, out outPath);

        return outPath;
      }
      set
      {
        // Stores the folder without checking that it exists; DefaultImportPrompDirtOr does that
        // check when the value is read.
        LcUOption.SetWideString(m_default_prompt_import_dir_key, value);
      }
    }

    public static string DefaultPromptDirForExportCatalog
    {
      get
      {
        string outPath = null;

        LcUOption.TryGetWideString(m_default_prompt_export_dir_key, out outPath);

        return outPath;
      }
      set
      {
        LcUOption.SetWideString(m_default_prompt_export_dir_key, value);
      }
    }

    /// <summary>
    /// Returns first unless it names a folder that does not exist on disk, in which case optional
    /// is returned. A null or empty first is returned as it is. Example: a missing "C:\cat" with
    /// optional "D:\x" gives "D:\x", an existing "C:\cat" gives "C:\cat", and "" gives "".
    /// </summary>
    private static string DefaultOr(string first, string optional)
    {
      var try_first = first;
      if (!string.IsNullOrEmpty(try_first) && !System.IO.Directory.Exists(try_first))
      {
        try_first = optional;
      }

      return try_first;
    }


    /// <summary>
    /// Gives the stored import prompt folder, or optionalPath when that folder no longer exists.
    /// </summary>
    public static string DefaultImportPrompDirtOr(string optionalPath)
    {
      return DefaultOr(DefaultPromptDirForImportCatalog, optionalPath);
    }

    public static string DefaultExportPrompDirtOr(string optionalPath)
    {
      return DefaultOr(DefaultPromptDirForExportCatalog, optionalPath);
    }

    /// <summary>
    /// Always returns the hard-coded folder from the static constructor, whatever the option
    /// currently holds.
    /// </summary>
    public static string DefaultImportCatalogDir
    {
      get { return m_hard_coded_import_catalog_dir; }
    }

    public static string DefaultExportCatalogDir
    {
      get { return m_hard_coded_export_catalog_dir; }
    }
  }
}
