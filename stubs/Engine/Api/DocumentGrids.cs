// Host API stand-in: Autodesk.Pelvotor.Api.DocumentGrids, the document's grid systems (none, until a model
// with grids is loaded; the stand-in loads none: AddSystem and RemoveSystem stand for loading and unloading
// one), the active one and the level it is locked to, and which levels are drawn. Changed tells of a change
// to any of them.
using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api
{
    public class DocumentGrids
    {
        private readonly List<GridSystem> m_systems = new List<GridSystem>();
        private GridSystem m_active;
        private GridsRenderMode m_render_mode = GridsRenderMode.eAllLevels;

        public IList<GridSystem> Systems { get { return m_systems.AsReadOnly(); } }

        public GridSystem ActiveSystem
        {
            get { return m_active; }
            set
            {
                m_active = value;
                OnChanged();
            }
        }

        public GridsRenderMode RenderMode
        {
            get { return m_render_mode; }
            set
            {
                m_render_mode = value;
                OnChanged();
            }
        }

        public void SetSystemLockedLevel(GridSystem system, GridLevel level)
        {
            system.LockedLevel = level;
            OnChanged();
        }

        /// <summary>Adds a grid system, as loading a model with grids does.</summary>
        internal void AddSystem(GridSystem system)
        {
            m_systems.Add(system);
            OnChanged();
        }

        /// <summary>Removes a grid system (and its activation), as unloading its model does.</summary>
        internal void RemoveSystem(GridSystem system)
        {
            m_systems.Remove(system);
            if (m_active == system)
                m_active = null;
            OnChanged();
        }

        public event EventHandler<EventArgs> Changed;

        private void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
