/*
 * Loads, once at construction, an id-to-parent map for every item group and every item, read
 * directly from their database tables. Both maps are built by the same query helper and exposed
 * unchanged through the two properties. A null parent marks a top-level row.
 */
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;

namespace Autodesk.Pelvotor.TakeoffPlugin.Utils
{
  /// <summary>
  /// Build selected group and item relation data
  /// </summary>
  public class SelectedElementBuilder
  {
    //build the group relation  
    private Dictionary<long, long?> m_selectedGroupRelation = new Dictionary<long, long?>();
    //build the item relation  
    private Dictionary<long, long?> m_selectedItemRelation = new Dictionary<long, long?>();

    public SelectedElementBuilder()
    {
        // These assignments replace the empty dictionaries created by the field initializers. The
        // groups map is built before the items map, each with its own query.
        m_selectedGroupRelation = BuildGroupsRelation();
        m_selectedItemRelation = BuildItemRelation();
    }

    public Dictionary<long, long?> SelectedGroupRelation
    {
      get { return m_selectedGroupRelation; }
    }

    public Dictionary<long, long?> SelectedItemRelation
    {
      get { return m_selectedItemRelation; }
    }

    private static DocumentTakeoff DocTakeoff
    {
        get { return Application.MainDocument.GetTakeoff(); }
    }

    /// <summary>
    /// Builds the relation data.
    /// </summary>
    /// <param name="tableName">Name of the table.</param>
    /// <param name="name">The name.</param>
    /// <param name="parentName">Name of the parent.</param>
    private Dictionary<long, long?> BuildRelation(string tableName, string name, string parentName)
    {
      Dictionary<long, long?> relation = new Dictionary<long, long?>();
      // Selects only the id and parent columns of the whole table with no filter, so every row
      // enters the map.
      string strSQL = "SELECT {0}, {1} FROM {2}";
      strSQL = string.Format(strSQL, name, parentName, tableName);
      // The using block disposes the connection once reading ends, after every row has been copied
      // into the dictionary.
      using (PelvotorConnection connection = Application.MainDocument.Database.Value)
      {
        PelvotorCommand cmd = connection.CreateCommand();
        cmd.CommandText = strSQL;
        using (PelvoTorDataReader dataReader = cmd.ExecuteReader())
        {
          while (dataReader.Read())
          {
            long? parentId = null;
            // A DBNull parent stays null, which is how root rows are told apart; any other value
            // is cast to long?.
            if (!(dataReader[parentName] is System.DBNull))
            {
              parentId = (long?)dataReader[parentName];
            }
            // Dictionary.Add throws if the same id is read twice.
            relation.Add((long)dataReader[name], parentId);
          }
        }
      }
      return relation;
    }

    /// <summary>
    /// Builds the item relation.
    /// </summary>
    private Dictionary<long, long?> BuildItemRelation()
    {
        return BuildRelation(DocTakeoff.Items.DbTableName, DocTakeoff.Items.RowId.Name,
                             DocTakeoff.Items.Parent.Name);
    }

    /// <summary>
    /// Builds the groups relation.
    /// </summary>
    private Dictionary<long, long?> BuildGroupsRelation()
    {
        return BuildRelation(DocTakeoff.ItemGroups.DbTableName, DocTakeoff.ItemGroups.RowId.Name,
                             DocTakeoff.ItemGroups.Parent.Name);
    }
  }
}
