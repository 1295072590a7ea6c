// Engine stand-in: Autodesk.Pelvotor.Api.DocumentParts.DocumentModels, the models of a document; it tells
// before (CollectionChanging) and after (CollectionChanged) they change (the sender is the document),
// and keeps the appearance the document gives their items: a permanent colour and transparency that
// override the items' own, and hidden items (kept on the items, ModelItem, and read back).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Pelvotor.Api.DocumentParts
{
    public partial class DocumentModels : IEnumerable<Model>
    {
        private readonly List<Model> m_models = new List<Model>();
        private readonly Document m_document;

        internal DocumentModels(Document document)
        {
            m_document = document;
        }

        public int Count
        {
            get { return m_models.Count; }
        }

        public Model this[int index]
        {
            get { return m_models[index]; }
        }

        public int IndexOf(Model model)
        {
            return m_models.IndexOf(model);
        }

        public event EventHandler<EventArgs> CollectionChanging;

        public event EventHandler<EventArgs> CollectionChanged;

        public IEnumerator<Model> GetEnumerator()
        {
            return m_models.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(Model model)
        {
            AddRange(new[] { model });
        }

        internal void AddRange(IEnumerable<Model> models)
        {
            CollectionChanging?.Invoke(m_document, EventArgs.Empty);
            m_models.AddRange(models);
            RaiseChanged();
        }

        public bool Remove(Model model)
        {
            if (!m_models.Contains(model))
                return false;
            CollectionChanging?.Invoke(m_document, EventArgs.Empty);
            m_models.Remove(model);
            RaiseChanged();
            return true;
        }

        internal void Clear()
        {
            if (m_models.Count == 0)
                return;
            CollectionChanging?.Invoke(m_document, EventArgs.Empty);
            m_models.Clear();
            RaiseChanged();
        }

        internal void RaiseChanged()
        {
            CollectionChanged?.Invoke(m_document, EventArgs.Empty);
        }

        /// <summary>Every item of every model: each root item and all below it.</summary>
        public IEnumerable<ModelItem> RootItemDescendantsAndSelf
        {
            get { return this.Where(m => m.RootItem != null).SelectMany(m => m.RootItem.DescendantsAndSelf).ToList(); }
        }

        public void OverridePermanentColor(IEnumerable<ModelItem> items, Color color)
        {
            foreach (var item in items)
                item.Appearance.Color = new Color(color.R, color.G, color.B);
        }

        /// <summary>Transparency from 0 (opaque) to 1 (clear).</summary>
        public void OverridePermanentTransparency(IEnumerable<ModelItem> items, double transparency)
        {
            foreach (var item in items)
                item.Appearance.Transparency = transparency;
        }

        public void SetHidden(IEnumerable<ModelItem> items, bool hidden)
        {
            foreach (var item in items)
                item.Appearance.Hidden = hidden;
        }

        /// <summary>Drops every permanent colour and transparency override.</summary>
        public void ResetAllPermanentMaterials()
        {
            foreach (var item in RootItemDescendantsAndSelf)
            {
                item.Appearance.Color = null;
                item.Appearance.Transparency = null;
            }
        }
    }
}
