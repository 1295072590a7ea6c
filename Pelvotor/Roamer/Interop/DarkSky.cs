/*
 * Answers whether product usage collection, downloads and uploads are permitted by asking the
 * native module, and caches the download and upload answers in NativeModule flags. The _Wait
 * methods query synchronously on first use. The _NoWait methods return the cached answer, or
 * return false and queue a query on the current synchronization context, whose result later calls
 * then see.
 */
using System;
using System.Threading.Tasks;
using Autodesk.Pelvotor.Roamer.Interop;

namespace Autodesk.Pelvotor.Roamer.Interop
{
  public partial class DarkSky
  {
    public static bool Initialize() => NativeModule.DarkSkyInitialize();

    public static bool AllowProductUsageCollection_Wait()
    {
      return NativeModule.QueryAllowProductUsageCollection();
    }

    public static bool AllowDownloads_Wait()
    {
      // Reuses the cached answer once a check has happened and records the result either way, so
      // later _Wait and _NoWait calls skip the native query.
      bool allowed = NativeModule.DownloadsChecked ? NativeModule.DownloadsAllowed : NativeModule.QueryAllowDownloads();
      NativeModule.DownloadsAllowed = allowed;
      NativeModule.DownloadsChecked = true;
      return allowed;
    }

    public static bool AllowUploads_Wait()
    {
      bool allowed = NativeModule.UploadsChecked ? NativeModule.UploadsAllowed : NativeModule.QueryAllowUploads();
      NativeModule.UploadsAllowed = allowed;
      NativeModule.UploadsChecked = true;
      return allowed;
    }

    public static bool AllowDownloads_NoWait()
    {
      if (NativeModule.DownloadsChecked)
        return NativeModule.DownloadsAllowed;
      // FromCurrentSynchronizationContext throws if the calling thread has no synchronization
      // context, so this must run on such a thread; the caller gets false now, and a later call
      // returns true once the queued query has answered yes.
      new Task(new Action(DarkSky.AllowDownloads_Update)).Start(TaskScheduler.FromCurrentSynchronizationContext());
      return false;
    }

    public static bool AllowUploads_NoWait()
    {
      if (NativeModule.UploadsChecked)
        return NativeModule.UploadsAllowed;
      new Task(new Action(DarkSky.AllowUploads_Update)).Start(TaskScheduler.FromCurrentSynchronizationContext());
      return false;
    }

    public static void Unintialize() => NativeModule.DarkSkyUninitialize();

    private static void AllowDownloads_Update()
    {
      // Does nothing if the answer is already known, shutdown has begun, or a download or upload
      // check is in progress; the Checking flag marks this query as running until it finishes.
      if (NativeModule.DownloadsChecked || NativeModule.DarkSkyShuttingDown || NativeModule.DownloadsChecking || NativeModule.UploadsChecking)
        return;
      NativeModule.DownloadsChecking = true;
      NativeModule.DownloadsAllowed = NativeModule.QueryAllowDownloads();
      NativeModule.DownloadsChecked = true;
      NativeModule.DownloadsChecking = false;
    }

    private static void AllowUploads_Update()
    {
      if (NativeModule.UploadsChecked || NativeModule.DarkSkyShuttingDown || NativeModule.DownloadsChecking || NativeModule.UploadsChecking)
        return;
      NativeModule.UploadsChecking = true;
      NativeModule.UploadsAllowed = NativeModule.QueryAllowUploads();
      NativeModule.UploadsChecked = true;
      NativeModule.UploadsChecking = false;
    }
  }
}
