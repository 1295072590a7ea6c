/*
 * Shared base for the Excel export sheets. It supplies column names taken from the document's
 * display names, builds SQL select fragments for the group placeholders and the variable columns,
 * walks an item group's ancestors to fill the group columns, turns stored comments into text and
 * reports progress. A subclass joins BuildGroupsSQLCommand output and the per-variable fragments
 * into one select, fills a DataTable from it, and then writes group names into each row from
 * GetAllGroupLevelName. GetGroupNames and BuildGroupsSQLCommand both name group columns as
 * ExportExcelHelper.GroupColumnName plus a 1-based index, so the two must stay in step. Document
 * lookups here go through DocTakeoff, which reads Application.MainDocument again on each access.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Common;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;

namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Excel
{
  public class SheetBase
  {
    /// <summary>
    /// Subclasses select this column so they can look up each row's groups and comments, then
    /// remove it before returning the table.
    /// </summary>
    protected const string IDColumnName = "ID";
    /// <summary>
    /// Filled by the constructor with the comment display name and the config table comment column
    /// name; FillFixedColumnsCellValue copies whichever of these the source row's table has.
    /// </summary>
    public string[] CommentHeader;
    protected Progress m_progress;
    public string TKComment = "Comment (non-localized)";
    public string TKDescription = "Description (non-localized)";

    public string WBSAndRBSColumnName = "WBS/RBS (non-localized)";

    /// <summary>
    /// Number of group columns; GetGroupNames and BuildGroupsSQLCommand each produce one column for
    /// every level from 1 to this value, so zero or less gives none.
    /// </summary>
    private int m_groupLevel = 1;

    /// <summary>
    /// The column names are taken from the document's display names, replacing the field defaults;
    /// WBS/RBS joins the group WBS and resource RBS names with "/".
    /// </summary>
    public SheetBase(int groupLevel, Progress p = null)
    {
      m_groupLevel = groupLevel;
      m_progress = p;
      WBSAndRBSColumnName = DocTakeoff.ItemGroups.WBS.DisplayName + "/" + DocTakeoff.Resources.RBS.DisplayName;
      TKComment = DocTakeoff.Objects.Comment.DisplayName;
      TKDescription = DocTakeoff.Items.Description.DisplayName;
      // Built after TKComment is reassigned, so the first entry is the document's display name and
      // not the field default.
      CommentHeader = new[] {TKComment, LcTkUtility.ConfigTableCommentColumnName};
    }

    /// <summary>
    /// Comments are separated by a blank line; each has a header like "#3 - author - 2020/1/5
    /// 9:7:2" in local time with no zero padding, then the body.
    /// </summary>
    public static string GetComment(CommentCollection comments)
    {
      StringBuilder commentStr = new StringBuilder();
      // An empty collection skips the loop and returns an empty string.
      for (int i = 0; i < comments.Count; i++)
      {
        if (i > 0)
        {
          commentStr.Append("\n\n");
        }
        Comment comment = comments[i];
        // Dates are shown in local time, so the same comment can print differently on machines in
        // other time zones.
        DateTime creationDate = comment.CreationDate.ToLocalTime();
        commentStr.Append(string.Format(
          "#{0} - {1} - {2}/{3}/{4} {5}:{6}:{7}\n{8}", comment.Id, comment.Author, creationDate.Year, creationDate.Month,
          creationDate.Day, creationDate.Hour, creationDate.Minute, creationDate.Second, comment.Body));
      }
      return commentStr.ToString();
    }

    /// <summary>
    /// A null array gives an empty string; otherwise the bytes are deserialized into a new
    /// collection and formatted by the collection overload.
    /// </summary>
    public static string GetComment(byte[] data)
    {
      if (data != null)
      {
        CommentCollection comments = new CommentCollection();
        TakeoffCommentUtility.DeserializeComment(data, comments);
        return GetComment(comments);
      }else{
        return string.Empty;
      }
    }

    public string GetComment(PelvoTorDataReader reader)
    {
      // A missing comment column or a DBNull value gives an empty string.
      int tkCommentColumnIndex = reader.GetOrdinal(DocTakeoff.Objects.Comment.Name);
      if (tkCommentColumnIndex != -1)
      {
        if(!(reader[tkCommentColumnIndex] is DBNull)) 
        {
          // The as cast yields null for a value that is not a byte array, and the byte overload
          // then returns an empty string.
          byte[] data = reader[tkCommentColumnIndex] as byte[];
          return GetComment(data);
        }else{
          return string.Empty;
        }
      }
      return string.Empty;
    }

    public static DocumentTakeoff DocTakeoff
    {
      // Not cached: each access asks the current main document for its takeoff.
      get { return Application.MainDocument.GetTakeoff(); }
    }

    protected int GroupLevel
    {
      get { return m_groupLevel; }
    }

    /// <summary>
    /// True for Resource and Roadway configurations; GetVariableList adds object resource variables
    /// only then.
    /// </summary>
    public static bool ResourceEnable
    {
      get
      {
        if (DocTakeoff.ProjectSetting.ConfigurationFileType == ConfigurationFileType.Resource ||
            DocTakeoff.ProjectSetting.ConfigurationFileType == ConfigurationFileType.Roadway)
        {
          return true;
        }
        return false;
      }
    }

    /// <summary>
    /// True for Resource and Detailed configurations; GetVariableList adds object step variables
    /// only then.
    /// </summary>
    public static bool StepEnable
    {
      get
      {
        if (DocTakeoff.ProjectSetting.ConfigurationFileType == ConfigurationFileType.Resource ||
            DocTakeoff.ProjectSetting.ConfigurationFileType == ConfigurationFileType.Detailed)
        {
          return true;
        }
        return false;
      }
    }

    /// <summary>
    /// Returns group names keyed from 1 for the given group up to its root at Count, reading one
    /// row per level.
    /// </summary>
    protected Dictionary<int, string> GetAllGroupLevelName(long groupId)
    {
      Dictionary<int, string> allGroupLevelName = new Dictionary<int, string>();
      List<string> names = new List<string>();
      names.Add(DocTakeoff.ItemGroups.Name.Name);
      names.Add(DocTakeoff.ItemGroups.Parent.Name);
      // SelectEntity returns the requested columns keyed by column name, with values as strings.
      Dictionary<string, string> groupRow = DatabaseUtilities.SelectEntity(LcTkTableEnum.eITEM_GROUPS, groupId, names);
      int count = 1;
      // The loop stops at the group whose parent is null, and that root is added after the loop.
      while (groupRow[DocTakeoff.ItemGroups.Parent.Name] != null)
      {
        allGroupLevelName.Add(count, groupRow[DocTakeoff.ItemGroups.Name.Name]);

        groupRow = DatabaseUtilities.SelectEntity(LcTkTableEnum.eITEM_GROUPS,
                                                  long.Parse(groupRow[DocTakeoff.ItemGroups.Parent.Name]), names);
        count++;
      }
      allGroupLevelName.Add(count, groupRow[DocTakeoff.ItemGroups.Name.Name]);

      return allGroupLevelName;
    }

    /// <summary>
    /// Picks the DataTable column type for a variable: Double, Int64 and Boolean map to double,
    /// long and bool, and any other DbType becomes string.
    /// </summary>
    protected Type ConvertDbTypeToType(DbType dbType)
    {
      Type returnType = typeof (string);
      switch (dbType)
      {
        case DbType.Double:
          returnType = typeof (double);
          break;
        case DbType.Int64:
          returnType = typeof (long);
          break;
        case DbType.Boolean:
          returnType = typeof (bool);
          break;
        default:
          returnType = typeof (string);
          break;
      }
      return returnType;
    }

    /// <summary>
    /// With GroupLevel 3 this gives the group column name suffixed 1, 2 and 3, the same aliases
    /// BuildGroupsSQLCommand selects.
    /// </summary>
    protected List<string> GetGroupNames()
    {
      List<string> names = new List<string>();
      for (int i = 1; i <= GroupLevel; i++)
      {
        names.Add(ExportExcelHelper.GroupColumnName + i);
      }
      return names;
    }

    /// <summary>
    /// Makes a null placeholder column per group level, each ending with "'," and no space, so this
    /// text can be placed directly before the next select item.
    /// </summary>
    protected StringBuilder BuildGroupsSQLCommand()
    {
      StringBuilder groupSqlBuilder = new StringBuilder();

      for (int i = 1; i <= GroupLevel; i++)
      {
        groupSqlBuilder.Append("null as '");
        // Only the base name is escaped; the level number is added after it, unquoted, inside the
        // alias.
        groupSqlBuilder.Append(TakeoffUtilities.EscapeSQL(ExportExcelHelper.GroupColumnName));
        groupSqlBuilder.Append(i);
        groupSqlBuilder.Append("',");
      }
      return groupSqlBuilder;
    }

    /// <summary>
    /// A fixed value takes precedence and is emitted as a quoted literal; otherwise only Input
    /// variables produce an IFNULL fragment, and any other variable gives an empty builder.
    /// Non-empty fragments end with "', ", which callers trim once after the last one.
    /// </summary>
    protected StringBuilder BuildInputVariablesSQLCommand(TakeoffVariableDefinition takeoffVariableDefinition,
                                                        string tableName)
    {
      StringBuilder variableSqlBuilder = new StringBuilder();
      if (takeoffVariableDefinition.HasFixedValue)
      {
        variableSqlBuilder.Append("'");
        variableSqlBuilder.Append(TakeoffUtilities.EscapeSQL(CommonUtilities.ConvertFixedValueToString(takeoffVariableDefinition.FixedValue)));
        variableSqlBuilder.Append("' as '");
        variableSqlBuilder.Append(TakeoffUtilities.EscapeSQL(takeoffVariableDefinition.DisplayName));
        variableSqlBuilder.Append("', ");
      }
      else if (takeoffVariableDefinition.Purpose == Purpose.Input)
      {
        // Input variables use the edited value and fall back to the original value when it is
        // null.
        variableSqlBuilder.Append("IFNULL(");
        // With a null or empty tableName the columns are left unqualified; ResourceSheet passes
        // the objects table name because its select joins several tables.
        if (!string.IsNullOrEmpty(tableName))
        {
          variableSqlBuilder.Append(tableName);
          variableSqlBuilder.Append(".");
        }
        variableSqlBuilder.Append(takeoffVariableDefinition.ValueDbColumnName);
        variableSqlBuilder.Append(",");
        if (!string.IsNullOrEmpty(tableName))
        {
          variableSqlBuilder.Append(tableName);
          variableSqlBuilder.Append(".");
        }
        variableSqlBuilder.Append(takeoffVariableDefinition.OriginalValueDbColumnName);
        variableSqlBuilder.Append(")");
        variableSqlBuilder.Append(" as '");
        variableSqlBuilder.Append(TakeoffUtilities.EscapeSQL(takeoffVariableDefinition.DisplayName));
        variableSqlBuilder.Append("', ");
      }

      return variableSqlBuilder;
    }

    /// <summary>
    /// Counterpart of BuildInputVariablesSQLCommand: non-Input variables read their value column
    /// directly, and an Input variable without a fixed value adds nothing.
    /// </summary>
    protected StringBuilder BuildVariablesSQLCommand(TakeoffVariableDefinition takeoffVariableDefinition,
                                                   string tableName)
    {
      StringBuilder variableSqlBuilder = new StringBuilder();
      if (takeoffVariableDefinition.HasFixedValue)
      {
        variableSqlBuilder.Append("'");
        variableSqlBuilder.Append(TakeoffUtilities.EscapeSQL(CommonUtilities.ConvertFixedValueToString(takeoffVariableDefinition.FixedValue)));
        variableSqlBuilder.Append("' as '");
        variableSqlBuilder.Append(TakeoffUtilities.EscapeSQL(takeoffVariableDefinition.DisplayName));
        variableSqlBuilder.Append("', ");
      }
      else if (takeoffVariableDefinition.Purpose != Purpose.Input)
      {
        if (!string.IsNullOrEmpty(tableName))
        {
          variableSqlBuilder.Append(tableName);
          variableSqlBuilder.Append(".");
        }
        variableSqlBuilder.Append(takeoffVariableDefinition.ValueDbColumnName);
        variableSqlBuilder.Append(" as '");
        variableSqlBuilder.Append(TakeoffUtilities.EscapeSQL(takeoffVariableDefinition.DisplayName));
        variableSqlBuilder.Append("', ");
      }
      return variableSqlBuilder;
    }

    /// <summary>
    /// Copies every group column from the parent row; if either row is null nothing is copied.
    /// </summary>
    protected void FillGroupNames(ref DataRow dataRow, DataRow parentDataRow)
    {
      if (dataRow != null && parentDataRow != null)
      {
        for (int i = 1; i <= GroupLevel; i++)
        {
          string columnName = ExportExcelHelper.GroupColumnName + i;
          dataRow[columnName] = parentDataRow[columnName];
        }
      }
    }

    /// <summary>
    /// Adds non-input variables keyed by display name; a later variable with the same name replaces
    /// the earlier one and moves to the end.
    /// </summary>
    public static void AddVariablesInListExceptInputVariables(TakeoffTable table, ref List<TakeoffVariableDefinition> list)
    {
      foreach (TakeoffVariableDefinition tvd in table.Variables)
      {
        //exclude the input variables
        if (tvd.Purpose != Purpose.Input)
        {
          bool isexist = false;
          TakeoffVariableDefinition existTvd = null;
          foreach (TakeoffVariableDefinition itemTvd in list)
          {
            // Display names are compared exactly, with case, so names that differ only in case are
            // kept as separate entries.
            if (itemTvd.DisplayName.Equals(tvd.DisplayName))
            {
              isexist = true;
              existTvd = itemTvd;
              break;
            }
          }
          if (!isexist)
          {
            list.Add(tvd);
          }
          else
          {
            //the end_group/item/resource variable cover the input variables
            list.Remove(existTvd);
            list.Add(tvd);
          }
        }
      }
    }

    /// <summary>
    /// Order matters: input variables come first, then objects, items, groups, steps and resources,
    /// so later tables override earlier ones with the same display name.
    /// </summary>
    public static List<TakeoffVariableDefinition> GetVariableList()
    {
      List<TakeoffVariableDefinition> list = new List<TakeoffVariableDefinition>();

      //get input variables
      foreach (TakeoffVariableDefinition tvd in DocTakeoff.Objects.Variables)
      {
        // Contains compares the definitions themselves, not their display names, so two input
        // variables with the same display name can both stay.
        if (tvd.Purpose == Purpose.Input && !list.Contains(tvd))
        {
          list.Add(tvd);
        }
      }
      AddVariablesInListExceptInputVariables(DocTakeoff.Objects, ref list);
      AddVariablesInListExceptInputVariables(DocTakeoff.Items, ref list);
      AddVariablesInListExceptInputVariables(DocTakeoff.ItemGroups, ref list);
      if (StepEnable)
      {
        AddVariablesInListExceptInputVariables(DocTakeoff.ObjectSteps, ref list);
      }
      if (ResourceEnable)
      {
        AddVariablesInListExceptInputVariables(DocTakeoff.ObjectResources, ref list);
      }
      return list;
    }

    public static string GetUnitColumnDisplayName(string variable_display_name)
    {
      // The unit column is named by the display name, a space and a localized header;
      // CreateItemSheetDataTable and CreateResourceSheetDataTable add one after each Number
      // variable.
      return variable_display_name + " " +
             Application.Resources.TryGetString("TakeoffPlugin_Project_Setup_Wizard_Units_Header_For_Select_Takeoff_Properties");
    }

    /// <summary>
    /// For example, baseline 0.5, capacity 0.4 and fraction 0.5 give 0.7; a fraction of 1.5 gives
    /// 1.1, which is capped at 1. With a null Progress nothing is updated and no cancellation check
    /// happens.
    /// </summary>
    public static void UpdateProgress(Progress p, double baseline, double capacity, double fraction)
    {
      if (p != null)
      {
        // The result is capped at 1; cancelling the progress throws ActionCancelled.
        double value = baseline + capacity * fraction;
        if (value >= 1)
        {
          value = 1;
        }
        p.Update(value);
        if (p.IsCanceled)
        {
          throw new ActionCancelled(String.Empty);
        }
      }
    }
  }
}
