/*
 * Carries the shared context for building nested option controls: the factory, change manager, a
 * profile filter, an advanced-button handler and a list of labels. The first constructor starts a
 * tree and the second derives a context for a new parent. CreateControl passes this context back
 * to the factory.
 */
using System;
using System.Collections.Generic;
using PelvoTor.clr;
using PelvoTor.Gui;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Logic;

namespace	PelvoTor.CommonGUI.OptionsEditor
{
	/// <summary>
	/// Defines the source information used when recursively creating a tree of
	/// controls. It also records the label added to each column. An instance of
	/// this class is created in ControlTree.Rebuild() and passed into
	/// OptionsControlFactory.CreateControl().
	/// </summary>
	public class CreateSettings : IDisposable
	{
		private ControlFactory								m_factory;
		/// <summary>
		/// Every instance creates its own lock here, including one built by the copy constructor,
		/// and Dispose releases only that lock.
		/// </summary>
		private LcUOptionLock								m_lock = new LcUOptionLock();
		private ILogicalContainer							m_parent;
		private List<LogLabel>								m_labels;
		private ChangeManager								m_change_manager;
		private LcUOptionSet.Profile						m_profile_filter;
		private System.EventHandler							m_advanced_handler;

		/// <summary>
		/// Constructor.
		/// </summary>
		public CreateSettings(
			ControlFactory			factory,
			ILogicalContainer		parent,
			ChangeManager			changeManager,
			System.EventHandler		advancedButton)
		{
			m_factory = factory;
			m_parent = parent;
			m_labels = new List<LogLabel>();
			m_change_manager = changeManager;
			m_advanced_handler = advancedButton;
			// The profile is read only once, so a later profile change on the manager does not
			// reach this instance or any context copied from it.
			m_profile_filter = m_change_manager.CurrentProfile;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public CreateSettings(
			CreateSettings	from,
			ILogicalContainer parent)
		{
			m_factory = from.m_factory;
			m_parent = parent;
			// This is the same list instance, not a copy, so labels added through a child context
			// also appear in the parent's list.
			m_labels = from.m_labels;
			m_change_manager = from.ChangeManager;
			m_profile_filter = from.m_profile_filter;
			m_advanced_handler = from.m_advanced_handler;
		}

		public ControlHandle CreateControl(Option opt, ControlFactory.eLevel topLevel)
		{
			return Factory.CreateControl(opt, this, topLevel);
		}

		public void Dispose()
		{
			m_lock.Dispose();
		}

		public ControlFactory Factory
		{
			get
			{
				return m_factory;
			}
		}

		public LcUOptionLock Lock
		{
			get
			{
				return m_lock;
			}
		}

		public ILogicalContainer Parent
		{
			get
			{
				return m_parent;
			}
		}

		public List<LogLabel> Labels
		{
			get
			{
				return m_labels;
			}
		}

		public ChangeManager ChangeManager
		{
			get
			{
				return m_change_manager;
			}
		}

		public LcUOptionSet.Profile ProfileFilter
		{
			get
			{
				return m_profile_filter;
			}
		}
	}
}
