/*
 * Wraps application progress reporting in disposable objects so that a using block ends what it
 * began. ProgressHelper creates a ProgressDisposable, which starts an application-level progress,
 * or a SubProgressDisposable, which opens a sub-operation covering a fraction of an existing
 * Progress. Disposing either ends it once, unless NeedDispose was cleared beforehand.
 * ProgressVelocity only carries a Progress together with a start and a capacity.
 */
using Autodesk.Pelvotor.Api;
using System;

namespace Autodesk.Pelvotor.TakeoffPlugin.Utils
{
  public class ProgressVelocity
  {
    /// <summary>
    /// Start defaults to 0 and capacity to 1; neither value can change after construction.
    /// </summary>
    public ProgressVelocity(Progress progress, double start = 0, double capacity = 1)
    {
      Progress = progress;
      Start = start;
      Capacity = capacity;
    }
    public Progress Progress { get; private set; }
    public double Start { get; private set; }
    public double Capacity { get; private set; }
  }

  public class ProgressHelper
  {
    /// <summary>
    /// The isForTheTaskBar argument is not used. Every call starts an application-level progress.
    /// </summary>
    public static ProgressDisposable BeginProgress(string caption, string message, bool isForTheTaskBar = false)
    {
      return new ProgressDisposable(caption, message);
    }
    public static SubProgressDisposable BeginSubProgress(Progress progress, double fraction, string message = null)
    {
      // A null or empty message selects the constructor that takes no message.
      if (string.IsNullOrEmpty(message))
        return new SubProgressDisposable(progress, fraction);
      return new SubProgressDisposable(progress, fraction, message);
    }
  }

  public class ProgressDisposable : IDisposable
  {
    private Progress m_progress;
    private bool m_need_dispose = true;

    public ProgressDisposable(string caption, string message)
    {
      m_progress = Application.BeginProgress(caption, message);
    }
    /// <summary>
    /// Clearing the flag first makes a second Dispose do nothing, so EndProgress runs at most once.
    /// Setting NeedDispose to false before disposal skips EndProgress entirely.
    /// </summary>
    public void Dispose()
    {
      if (m_need_dispose)
      {
        m_need_dispose = false;
        Application.EndProgress();
        m_progress = null;
      }
    }

    public bool NeedDispose
    {
      get { return m_need_dispose; }
      set { m_need_dispose = value; }
    }

    public Progress Progress
    {
      get { return m_progress; }
    }
  }

  public class SubProgressDisposable : IDisposable
  {
    private Progress m_sub_progress;
    private bool m_need_dispose = true;
    private bool m_finished = true;

    public SubProgressDisposable(Progress progress, double fraction)
    {
      m_sub_progress = progress;
      m_sub_progress.BeginSubOperation(fraction);
    }

    public SubProgressDisposable(Progress progress, double fraction, string message)
    {
      m_sub_progress = progress;
      m_sub_progress.BeginSubOperation(fraction, message);
    }

    /// <summary>
    /// Ends the sub-operation once and passes FinishProgress, which stays true unless a caller sets
    /// it to false.
    /// </summary>
    public void Dispose()
    {
      if (m_need_dispose)
      {
        m_need_dispose = false;
        m_sub_progress.EndSubOperation(FinishProgress);
        m_sub_progress = null;
      }
    }

    public bool FinishProgress
    {
      get { return m_finished; }
      set { m_finished = value; }
    }

    public bool NeedDispose
    {
      get { return m_need_dispose; }
      set { m_need_dispose = value; }
    }

    public Progress SubProgress
    {
      get { return m_sub_progress; }
    }
  }
}
