/*
 * Keeps a most-recent-first list of strings stored in an options store under one name. The
 * constructor loads the list, Add moves or inserts entries at the front and trims the tail, and
 * Save must be called to write changes back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui.Common
{
    public class PersistentHistory
    {
        public PersistentHistory(PersistentOptionsStore store, string name, int max_length = 50)
        {
            m_store = store;
            m_name = name;
            m_max_length = max_length;

            Load();
        }

        public PersistentHistory Add(IEnumerable<string> items)
        {
            foreach (string item in items)
            {
                Add(item);
            }

            return this;
        }


        public PersistentHistory Add(string item)
        {
            if (string.IsNullOrWhiteSpace(item))
                return this;

            // A repeated item is removed before being inserted, so each string appears once and
            // re-adding it moves it to the front.
            int existing_index = m_items.FindIndex(x => x.Equals(item));
            if (existing_index >= 0)
                m_items.RemoveAt(existing_index);
            m_items.Insert(0, item);
            // A maximum of zero or less means no limit; with the default of 50, adding a 51st item
            // drops the oldest one at the end.
            if (m_max_length > 0)
            {
                if (m_items.Count > m_max_length)
                    m_items = m_items.Take(m_max_length).ToList();
            }
            return this;
        }

        public PersistentHistory Clear()
        {
            m_items.Clear();
            return this;
        }

        public IList<string> Items => m_items;

        public void Save()
        {
            m_store.WriteStringList(m_name, m_items);
        }

        public void Load()
        {
            m_items = m_store.ReadStringList(m_name);
        }

        private string m_name;
        private List<string> m_items = new List<string>();
        private int m_max_length;
        private PersistentOptionsStore m_store;
    }
}
