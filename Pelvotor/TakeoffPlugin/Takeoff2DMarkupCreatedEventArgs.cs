/*
 * Collects markups into a list that is created with the args, so the list is never null and starts
 * empty. The raiser adds each markup with AddMarkup.
 */
using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D;

namespace Autodesk.Pelvotor.TakeoffPlugin
{
    public class Takeoff2DMarkupCreatedEventArgs : EventArgs
    {
        private List<Takeoff2DMarkup> m_markups;
        public Takeoff2DMarkupCreatedEventArgs()
        {
            m_markups = new List<Takeoff2DMarkup>();
        }

        public void AddMarkup(Takeoff2DMarkup markup)
        {
            m_markups.Add(markup);
        }

        /// <summary>
        /// Returns the backing list itself, so markups added later appear in it.
        /// </summary>
        public IReadOnlyList<Takeoff2DMarkup> Markups
        {
            get 
            {
                return m_markups;
            }
        }
    }
}
