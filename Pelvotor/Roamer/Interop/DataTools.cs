/*
 * Edits a working copy of the database link settings for a document's kernel state. BeginChanges
 * copies either the global or the session link list into natively allocated memory. The
 * index-based accessors then read and change individual links through GetLink, and AbandonChanges,
 * also run by Dispose, destroys and frees the copies. Most methods call GC.KeepAlive(this) after
 * their native calls so the object stays reachable while its native pointers are in use.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Roamer.Interop;

namespace Autodesk.Pelvotor.Roamer.Interop
{
  public partial class DataTools : IDisposable
  {
    /// <summary>
    /// Taken from the document's State handle; this class does not free it, and Dispose only clears
    /// the field.
    /// </summary>
    private unsafe LcOpKernelEx* m_state;
    /// <summary>
    /// Working copy created by BeginChanges and released by AbandonChanges; it is null until
    /// BeginChanges runs.
    /// </summary>
    private unsafe LcOdpDBLinks* m_links_copy;
    /// <summary>
    /// Copy of the global link path, filled only by the global branch of BeginChanges.
    /// </summary>
    private unsafe NativeNameList* m_empty_names;

    public unsafe DataTools(Document doc)
    {
      this.m_links_copy = null;
      this.m_empty_names = null;
      this.m_state = (LcOpKernelEx*) doc.State.Handle;
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Walks the copied link vector from index 0 up to its count and collects each link's name; an
    /// empty vector yields an empty list. BeginChanges must have created the working copy first.
    /// </summary>
    public unsafe List<string> GetLinks()
    {
      List<string> stringList = new List<string>();
      int count = NativeModule.LinkCount(NativeModule.GetLinkVector(this.m_links_copy));
      int index = 0;
      if (0 < count)
      {
        do
        {
          LcOdpDBReadLinkData* link = *NativeModule.LinkAt(NativeModule.GetLinkVector(this.m_links_copy), index);
          stringList.Add(new string(NativeModule.GetLinkName(link)));
          ++index;
        }
        while (index < count);
      }
      GC.KeepAlive(this);
      return stringList;
    }

    public unsafe LcOdpDBReadLinkData* GetLink(int idx)
    {
      NativeLinkList* vector = NativeModule.GetLinkVector(this.m_links_copy);
      // Returns null instead of reading past the vector: with 3 links, an idx of 3 or -1 gives
      // null, and the accessors below pass that result straight to their native calls.
      LcOdpDBReadLinkData* res = idx >= 0 && idx < NativeModule.LinkCount(vector) ? *NativeModule.LinkAt(vector, idx) : null;
      GC.KeepAlive(this);
      return res;
    }

    public unsafe string GetSqlString(int link_idx)
    {
      string sql = new string(NativeModule.CStr(NativeModule.GetSql(this.GetLink(link_idx))));
      GC.KeepAlive(this);
      return sql;
    }

    public unsafe bool GetHoldOpenStatus(int link_idx)
    {
      bool holdOpenStatus = NativeModule.GetHoldOpen(this.GetLink(link_idx));
      GC.KeepAlive(this);
      return holdOpenStatus;
    }

    public unsafe void SetHoldOpenStatus(int link_idx, bool hold_open_status)
    {
      NativeModule.SetHoldOpen(this.GetLink(link_idx), hold_open_status);
      GC.KeepAlive(this);
    }

    public unsafe bool GetUsePreparedStatus(int link_idx)
    {
      bool preparedStatus = NativeModule.GetUsePrepared(this.GetLink(link_idx));
      GC.KeepAlive(this);
      return preparedStatus;
    }

    public unsafe void SetUsePreparedStatus(int link_idx, bool use_prepared)
    {
      NativeModule.SetUsePrepared(this.GetLink(link_idx), use_prepared);
    }

    public unsafe bool IsActive(int link_idx)
    {
      bool isActive = NativeModule.IsProviderInstalled((LcOdpDBPropertySetInterface*) this.GetLink(link_idx));
      GC.KeepAlive(this);
      return isActive;
    }

    /// <summary>
    /// Activating returns whether the provider installed; deactivating uninstalls it and returns
    /// false.
    /// </summary>
    public unsafe bool SetIsActive(int link_idx, bool is_active)
    {
      LcOdpDBReadLinkData* link = this.GetLink(link_idx);
      if (is_active)
      {
        bool installed = NativeModule.InstallProvider(link);
        GC.KeepAlive(this);
        return installed;
      }
      NativeModule.UninstallProvider(link);
      GC.KeepAlive(this);
      return false;
    }

    public unsafe bool IsUseful(int link_idx)
    {
      // A link counts as useful only when every status bit is clear; each has... method below
      // tests one bit, from bit 0 for hasNoSQL up to bit 6 for hasInvalidSQL.
      bool isUseful = NativeModule.GetStatus(this.GetLink(link_idx)) == 0U;
      GC.KeepAlive(this);
      return isUseful;
    }

    public unsafe bool hasNoSQL(int link_idx)
    {
      // Tests bit 0: a status of 5 (binary 101) sets bits 0 and 2, so hasNoSQL and hasNoConnection
      // return true and IsUseful returns false.
      byte noSqlBit = (byte) (NativeModule.GetStatus(this.GetLink(link_idx)) & 1U);
      GC.KeepAlive(this);
      return noSqlBit != (byte) 0;
    }

    public unsafe bool hasNoConnection(int link_idx)
    {
      bool hasNoConnection = (NativeModule.GetStatus(this.GetLink(link_idx)) >> 2 & 1U) != 0U;
      GC.KeepAlive(this);
      return hasNoConnection;
    }

    public unsafe bool hasNoFields(int link_idx)
    {
      bool hasNoFields = (NativeModule.GetStatus(this.GetLink(link_idx)) >> 1 & 1U) != 0U;
      GC.KeepAlive(this);
      return hasNoFields;
    }

    public unsafe bool hasNoParsedSQL(int link_idx)
    {
      bool hasNoParsedSql = (NativeModule.GetStatus(this.GetLink(link_idx)) >> 3 & 1U) != 0U;
      GC.KeepAlive(this);
      return hasNoParsedSql;
    }

    public unsafe bool hasNoParsedConnection(int link_idx)
    {
      bool hasNoParsedConnection = (NativeModule.GetStatus(this.GetLink(link_idx)) >> 4 & 1U) != 0U;
      GC.KeepAlive(this);
      return hasNoParsedConnection;
    }

    public unsafe bool hasInvalidConnection(int link_idx)
    {
      bool invalidConnection = (NativeModule.GetStatus(this.GetLink(link_idx)) >> 5 & 1U) != 0U;
      GC.KeepAlive(this);
      return invalidConnection;
    }

    public unsafe bool hasInvalidSQL(int link_idx)
    {
      bool invalidSql = (NativeModule.GetStatus(this.GetLink(link_idx)) >> 6 & 1U) != 0U;
      GC.KeepAlive(this);
      return invalidSql;
    }

    /// <summary>
    /// Always returns true. With global_settings, it loads the global database link settings from
    /// the kernel state, calls ResetLinks on their session links, and then copies those links and
    /// the global link path. Otherwise it copies the links of the state's session element, or
    /// starts an empty list when the state has no session element.
    /// </summary>
    public unsafe bool BeginChanges(bool global_settings)
    {
      if (global_settings)
      {
        LcOdpDBDatabaseLinksGlobal* databaseLinksGlobal = NativeModule.KernelGlobalSettings();
        NativeModule.KernelGetDatabaseLinksSettings(databaseLinksGlobal, (LcOpState*) this.m_state);
        this.ResetLinks(NativeModule.KernelGetSessionDBLinks(databaseLinksGlobal));
        this.m_links_copy = DataTools.NewLinks(NativeModule.KernelGetSessionDBLinks(databaseLinksGlobal));
        this.m_empty_names = DataTools.NewNames(NativeModule.KernelGetGlobalLinkPath(databaseLinksGlobal));
      }
      else
      {
        LcOdpDBDatabaseLinksElement* kernelSessionSettings = NativeModule.KernelSessionSettings((LcOpState*) this.m_state);
        if (kernelSessionSettings != null)
        {
          LcOdpDBLinks* linksSessionData = NativeModule.KernelGetSessionDBLinksFromSessionElement(kernelSessionSettings);
          this.ResetLinks(linksSessionData);
          this.m_links_copy = DataTools.NewLinks(linksSessionData);
        }
        else
          this.m_links_copy = DataTools.NewLinks();
      }
      GC.KeepAlive(this);
      return true;
    }

    private static unsafe LcOdpDBLinks* NewLinks()
    {
      // Allocates a raw block and constructs an empty links object in it; returns null if
      // allocation fails, and if construction throws it frees the block and rethrows.
      void* memory = NativeModule.AllocateLinks(48UL);
      if (memory == null)
        return null;
      try
      {
        return NativeModule.ConstructLinks((LcOdpDBLinks*) memory);
      }
      catch
      {
        NativeModule.FreeLinks(memory);
        throw;
      }
    }

    private static unsafe LcOdpDBLinks* NewLinks(LcOdpDBLinks* source)
    {
      void* memory = NativeModule.AllocateLinks(48UL);
      if (memory == null)
        return null;
      try
      {
        // Same pattern as the parameterless overload, except the object is constructed as a copy
        // of source.
        return NativeModule.ConstructLinks((LcOdpDBLinks*) memory, source);
      }
      catch
      {
        NativeModule.FreeLinks(memory);
        throw;
      }
    }

    private static unsafe NativeNameList* NewNames(NativeNameList* source)
    {
      void* memory = NativeModule.AllocateNames(24UL);
      if (memory == null)
        return null;
      try
      {
        // Builds a copy of the source names in a raw block, and frees the block if construction
        // throws.
        return NativeModule.ConstructNames((NativeNameList*) memory, source);
      }
      catch
      {
        NativeModule.FreeNames(memory);
        throw;
      }
    }

    /// <summary>
    /// Each copy is cleared, destroyed and then freed, in that order, and its field is nulled, so a
    /// second call, or Dispose after an explicit call, does nothing further.
    /// </summary>
    public unsafe void AbandonChanges()
    {
      if (this.m_empty_names != null)
        NativeModule.ClearNames(this.m_empty_names);
      if (this.m_empty_names != null)
      {
        NativeModule.DestroyNames(this.m_empty_names);
        NativeModule.FreeNames((void*) this.m_empty_names);
      }
      this.m_empty_names = null;
      if (this.m_links_copy != null)
        NativeModule.ClearLinks(this.m_links_copy);
      if (this.m_links_copy != null)
      {
        NativeModule.DestroyLinks(this.m_links_copy);
        NativeModule.FreeLinks((void*) this.m_links_copy);
      }
      this.m_links_copy = null;
    }

    /// <summary>
    /// Only explicit disposal releases the copies and drops the borrowed state pointer; the
    /// disposing-false path does nothing.
    /// </summary>
    protected virtual unsafe void Dispose(bool disposing)
    {
      if (disposing)
      {
        this.AbandonChanges();
        this.m_state = null;
      }
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
      GC.KeepAlive(this);
    }
  }
}
