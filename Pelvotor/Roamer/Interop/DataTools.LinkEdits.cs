using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Roamer.Interop
{
  public partial class DataTools
  {
    /// <summary>
    /// Has the engine recheck each link's status before the links are copied, so IsUseful and
    /// the has* checks describe the links as they are now.
    /// </summary>
    private unsafe void ResetLinks(LcOdpDBLinks* links)
    {
      NativeLinkList* vector = NativeModule.GetLinkVector(links);
      int count = NativeModule.LinkCount(vector);
      for (int index = 0; index < count; ++index)
        NativeModule.ResetStatus(*NativeModule.LinkAt(vector, index));
    }

    /// <summary>
    /// Adds a link with the given name to the copy being edited and returns its index; call
    /// BeginChanges first.
    /// </summary>
    public unsafe int NewLink(string name)
    {
      int index = NativeModule.AddLink(this.m_links_copy, name);
      GC.KeepAlive(this);
      return index;
    }

    public unsafe void Delete(int link_idx)
    {
      NativeModule.RemoveLink(this.m_links_copy, link_idx);
      GC.KeepAlive(this);
    }

    public unsafe void UpdateLinkName(int link_idx, string name)
    {
      NativeModule.SetLinkName(this.GetLink(link_idx), name);
      GC.KeepAlive(this);
    }

    public unsafe void SetSqlString(int link_idx, string sql)
    {
      NativeModule.SetSql(this.GetLink(link_idx), sql);
      GC.KeepAlive(this);
    }

    public unsafe string GetOdbcDriverConnectionString(int link_idx)
    {
      string connection = NativeModule.GetConnection(this.GetLink(link_idx));
      GC.KeepAlive(this);
      return connection;
    }

    public unsafe void SetOdbcDriverConnectionString(int link_idx, string connection)
    {
      NativeModule.SetConnection(this.GetLink(link_idx), connection);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// The link's fields as (field name, display name) pairs.
    /// </summary>
    public unsafe List<Tuple<string, string>> GetFieldMap(int link_idx)
    {
      List<Tuple<string, string>> fields = NativeModule.GetFields(this.GetLink(link_idx));
      GC.KeepAlive(this);
      return fields;
    }

    public unsafe void SetFieldMap(int link_idx, List<Tuple<string, string>> fields)
    {
      NativeModule.SetFields(this.GetLink(link_idx), fields);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Writes the edited copy back to the global settings or to the document, matching the scope
    /// given to BeginChanges; the copy stays open for more changes.
    /// </summary>
    public unsafe void CommitChanges(bool global_settings)
    {
      if (global_settings)
      {
        LcOdpDBDatabaseLinksGlobal* databaseLinksGlobal = NativeModule.KernelGlobalSettings();
        NativeModule.AssignLinks(NativeModule.KernelGetSessionDBLinks(databaseLinksGlobal), this.m_links_copy);
        NativeModule.KernelSetDatabaseLinksSettings(databaseLinksGlobal, (LcOpState*) this.m_state);
      }
      else
      {
        LcOdpDBDatabaseLinksElement* kernelSessionSettings = NativeModule.KernelSessionSettings((LcOpState*) this.m_state);
        if (kernelSessionSettings == null)
          kernelSessionSettings = NativeModule.KernelCreateSessionSettings((LcOpState*) this.m_state);
        NativeModule.AssignLinks(NativeModule.KernelGetSessionDBLinksFromSessionElement(kernelSessionSettings), this.m_links_copy);
      }
      GC.KeepAlive(this);
    }

    /// <summary>
    /// The ODBC data sources a link can read from.
    /// </summary>
    public List<string> GetOdbcDrivers() => NativeModule.GetOdbcDrivers();

    /// <summary>
    /// The data source the link's connection string names, or null when it names none of
    /// GetOdbcDrivers.
    /// </summary>
    public unsafe string GetOdbcDriver(int link_idx)
    {
      string driver = NativeModule.GetOdbcDriver(this.GetLink(link_idx));
      GC.KeepAlive(this);
      return driver;
    }

    /// <summary>
    /// The default connection string of data source source_idx (an index into GetOdbcDrivers);
    /// empty for a source that has none.
    /// </summary>
    public string GetSourceConnectionString(int source_idx) => NativeModule.GetSourceConnectionString(source_idx);
  }
}
