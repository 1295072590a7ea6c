/*
 * Groups dock windows so they can be shown, hidden and restricted as one unit, using the untyped
 * list from CollectionBase. Hiding the group first records each window's Closed flag in
 * m_saved_state and then closes them all. Showing it again replays that record and discards it, or
 * opens every window when nothing was recorded. Visible and Closed are worked out from the member
 * windows rather than stored, so they follow any member opened or closed elsewhere.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Dock
{
	public class NWDockGroup : CollectionBase, IDockGroup, IDock
	{
		public bool LimitSize { get; set; }

        public NWDockGroup(string name)
        {
            Name = name;
        }

		#region Public Propertues

		public string Name 
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public object DockGroupControl 
        {
            get { return m_dock_group_control; }
            set { m_dock_group_control = value; }
        }

        public IDockGroup DockGroup 
        {
            get { return m_dock_group; }
            set { m_dock_group = value; }
        }

		public DockPosition DisableDocking
		{
			get
			{
				return this.m_disable_dock;
			}
			set
			{
				m_disable_dock = value;
				// Members are cast to IDockWindow here and in the show/hide loops, so the list is
				// expected to hold only dock windows. The new restriction reaches windows already
				// in the group, not ones added later.
				foreach (IDockWindow dw in List)
				{
					dw.DisableDocking = value;
				}
			}
		}

		#endregion

		#region Public Methods

        public void Add(IDock wnd)
        {
			// A window that is already present is ignored, so its DockGroup back-reference is set
			// only when it is first inserted.
			if (!List.Contains(wnd))
			{
				List.Add(wnd);
				wnd.DockGroup = this;
			}
        }
        
        public void Remove(int index)
        {
            // An out-of-range index only shows a message box: nothing is removed and no exception
            // is thrown.
            if (index > Count - 1 || index < 0)
                NWMessageBox.Show("Index not valid!");
            else
                List.RemoveAt(index);
        }
		public IDock this[int index]
        {
            get { return (IDock)List[index]; }
            set { List[index] = value; }
        }
        
        public int Count
        {
            get { return this.List.Count; }
        }

        public void Show(bool visible)
        {
			if (visible)
			{
				RestoreState();
			}
			else
			{
				// A snapshot is taken only when none is pending, so hiding twice keeps the states
				// from before the first hide. With A open and B closed, hide, hide, show gives A
				// open and B closed.
				if (m_saved_state.Count == 0)
					SaveState();
				foreach (IDockWindow window in List)
					window.Closed = !visible;
			}
        }

        public void ShowAll()
        {
            foreach (IDockWindow window in List)
                window.Closed = false;
        }

        public void Show(int index, bool visible)
        {
			this[index].Closed = !visible;
        }

        public bool Visible
        {
            get
            {
                // True as soon as one member is open. An empty group reports false, so Closed
                // reports true.
                bool visible = false;
                foreach (IDockWindow window in List)
                {
                    if (!window.Closed)
                    {
                        visible = true;
                        break;
                    }
                }
                return visible;
            }
            set
            {
				Show(value);
            }
        }

        public bool Closed
        {
            get
            {
                return !Visible;
            }
            set
            {
                Visible = !value;
            }
        }
		#endregion

		#region Private Members
        
        private object m_dock_group_control = null;
        private IDockGroup m_dock_group = null;
        private string m_name = string.Empty;
        private DockPosition m_disable_dock = 0;
        private IDictionary m_saved_state = new Hashtable();
        
        private void SaveState()
        {
            m_saved_state.Clear();
            foreach (IDockWindow window in List)
            {
                m_saved_state.Add(window, window.Closed);
            }
        }
        
        private void RestoreState()
        {
            // No snapshot means the group was never hidden through Show(false), so every window is
            // opened instead.
            if (m_saved_state.Count == 0)
            {
                ShowAll();
                return;
            }

            foreach (IDockWindow window in List)
            {
                // Windows added after the snapshot have no entry and keep their current state. The
                // snapshot is then cleared so the next hide takes a fresh one.
                if (m_saved_state.Contains(window))
                {
                    window.Closed = (bool)m_saved_state[window];
                }
            }
            m_saved_state.Clear();
        }

		#endregion
	}
}
