/*
 * Keeps one shared FileOptions in a static field, created on demand from a document and torn down
 * by Delete. The instance holds native lock pointers for headlight, global light, speed,
 * orientation and culling, and Revoke clears whichever of them matches the revoked lock.
 */
using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Roamer.Interop;

namespace Autodesk.Pelvotor.Roamer.Interop
{
  public partial class FileOptions : IDisposable
  {
    private unsafe LcOpKernelEx* m_state;
    private unsafe LcOpLock* m_headlight_lock;
    private unsafe LcOpLock* m_global_light_lock;
    private unsafe LcOpLock* m_speed_lock;
    private unsafe LcOpLock* m_orientation_lock;
    private unsafe LcOpLock* m_culling_lock;
    private unsafe ModificationStateContainer* m_mod_state_container;
    private unsafe LcOpNotify* m_notify;
    private static FileOptions m_file_options;

    public static FileOptions Create(Document doc)
    {
      // Only the first call uses doc; later calls return the existing instance even for a
      // different document, until Delete clears it.
      if (FileOptions.m_file_options == null)
        FileOptions.m_file_options = new FileOptions(doc);
      return FileOptions.m_file_options;
    }

    /// <summary>
    /// Returns null before Create or after Delete.
    /// </summary>
    public static FileOptions Get() => FileOptions.m_file_options;

    public static void Delete()
    {
      FileOptions fileOptions = FileOptions.m_file_options;
      if (fileOptions != null)
        fileOptions.Dispose();
      FileOptions.m_file_options = (FileOptions) null;
    }

    /// <summary>
    /// Accepts every revocation request.
    /// </summary>
    public unsafe bool RevokeOk(LcOpLock* @lock)
    {
      return true;
    }

    public unsafe void Revoke(LcOpLock* @lock)
    {
      // Only the first field equal to the lock is cleared, and a lock that matches none of them is
      // ignored.
      if (this.m_headlight_lock == @lock)
        this.m_headlight_lock = null;
      else if (this.m_global_light_lock == @lock)
        this.m_global_light_lock = null;
      else if (this.m_speed_lock == @lock)
        this.m_speed_lock = null;
      else if (this.m_orientation_lock == @lock)
        this.m_orientation_lock = null;
      else if (this.m_culling_lock == @lock)
        this.m_culling_lock = null;
    }

    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
        this.DisposeThis();
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
      GC.KeepAlive(this);
    }
  }
}
