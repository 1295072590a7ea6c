/*
 * Records one takeoff database change as a read-only triple of table, row id and change kind,
 * either translated from a raw DatabaseChange or built from values the caller already has.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Data;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
  public class TakeoffDatabaseChange
  {
    public TakeoffDatabaseChange ( DatabaseChange change )
    {
      // Converts the change's table name to its table enum through the main document's takeoff, so
      // the result depends on the document current at construction time.
      m_table_type = Autodesk.Pelvotor.Api.Interop.DocumentTakeoffExtensions.ConvertDBTableNameToTableEnum(
        Application.MainDocument.GetTakeoff(),
        change.TableName
        );

      m_rowId = change.RowId;
      m_changedType = change.ChangedType;
    }
    /// <summary>
    /// Skips the table-name lookup and does not touch the main document.
    /// </summary>
    public TakeoffDatabaseChange ( LcTkTableEnum tableType, long rowId, DatabaseChangeTypes changeType )
    {
      m_table_type = tableType;
      m_rowId = rowId;
      m_changedType = changeType;
    }

    public DatabaseChangeTypes ChangedType
    {
      get { return m_changedType; }
    }
    public long RowId
    {
      get { return m_rowId; }
    }
    public LcTkTableEnum TableType
    {
      get { return m_table_type; }
    }

    private DatabaseChangeTypes m_changedType;
    private long m_rowId;
    private LcTkTableEnum m_table_type;

  }
}
