using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Roamer.Interop
{
  public partial class FileOptions
  {
    /// <summary>
    /// Holds the document's kernel without owning it and registers for changes to its file
    /// options; the option locks stay null until taken.
    /// </summary>
    public unsafe FileOptions(Document doc)
    {
      this.m_state = (LcOpKernelEx*) doc.State.Handle;
      this.m_notify = NativeMethods.FileOptionsNotify_New(this.m_state);
    }

    /// <summary>
    /// Gives back every lock still held and unregisters the notify; the kernel pointer is then
    /// dropped.
    /// </summary>
    private unsafe void DisposeThis()
    {
      LcOpLock*[] locks = { this.m_headlight_lock, this.m_global_light_lock, this.m_speed_lock, this.m_orientation_lock, this.m_culling_lock };
      foreach (LcOpLock* held in locks)
      {
        if (held != null)
          NativeMethods.LcOpLock_Release(held);
      }
      this.m_headlight_lock = null;
      this.m_global_light_lock = null;
      this.m_speed_lock = null;
      this.m_orientation_lock = null;
      this.m_culling_lock = null;
      if (this.m_notify != null)
        NativeMethods.FileOptionsNotify_Delete(this.m_notify);
      this.m_notify = null;
      this.m_state = null;
    }
  }
}
