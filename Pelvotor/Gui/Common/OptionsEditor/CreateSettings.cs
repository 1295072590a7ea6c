/*
 * Carries what control creation needs: the factory, the parent container, the ChangeManager, a
 * profile filter, a shared label list, an optional advanced-button handler and an option lock. The
 * copy constructor makes settings for a child container that share everything but the lock and the
 * parent. Dispose releases the lock.
 */
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;
using System;
using System.Collections.Generic;
namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
  using PelvoTor.clr;
  public class CreateSettings : IDisposable
  {
    /// <summary>
    /// Each instance gets its own lock, copies included, and Dispose releases it.
    /// </summary>
    private LcUOptionLock m_lock = new LcUOptionLock();
    private ControlFactory m_factory;
    private ILogicalContainer m_parent;
    private List<LogLabel> m_labels;
    private ChangeManager m_change_manager;
    private LcUOptionSetProfile m_profile_filter;
    private EventHandler m_advanced_handler;
    public CreateSettings(ControlFactory factory, ILogicalContainer parent, ChangeManager changeManager, EventHandler advancedButton = null)
    {
      this.m_factory = factory;
      this.m_parent = parent;
      this.m_labels = new List<LogLabel>();
      this.m_change_manager = changeManager;
      this.m_advanced_handler = advancedButton;
      // The profile is captured once here; later changes to CurrentProfile are not seen by these
      // settings.
      this.m_profile_filter = this.m_change_manager.CurrentProfile;
    }
    /// <summary>
    /// The labels list is shared by reference, so labels added while building a child container
    /// land in the parent's list.
    /// </summary>
    public CreateSettings(CreateSettings from, ILogicalContainer parent)
    {
      this.m_factory = from.m_factory;
      this.m_parent = parent;
      this.m_labels = from.m_labels;
      this.m_change_manager = from.ChangeManager;
      this.m_profile_filter = from.m_profile_filter;
      this.m_advanced_handler = from.m_advanced_handler;
    }
    /// <summary>
    /// Shorthand that passes these settings as the creation context.
    /// </summary>
    public ControlHandle CreateControl(Option opt, ControlFactory.eLevel topLevel)
    {
      return this.Factory.CreateControl(opt, this, topLevel);
    }
    public void Dispose()
    {
      // The empty using block simply disposes m_lock.
      using (this.m_lock)
	  {
	  }
    }
    public ControlFactory Factory
    {
      get
      {
        return this.m_factory;
      }
    }
    public LcUOptionLock Lock
    {
      get
      {
        return this.m_lock;
      }
    }
    public ILogicalContainer Parent
    {
      get
      {
        return this.m_parent;
      }
    }
    public List<LogLabel> Labels
    {
      get
      {
        return this.m_labels;
      }
    }
    public ChangeManager ChangeManager
    {
      get
      {
        return this.m_change_manager;
      }
    }
    public LcUOptionSetProfile ProfileFilter
    {
      get
      {
        return this.m_profile_filter;
      }
    }
  }
}
