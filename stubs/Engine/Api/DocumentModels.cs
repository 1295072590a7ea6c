// Engine stand-in: Autodesk.Pelvotor.Api.DocumentParts.DocumentModels, the models of a document; it tells
// before (CollectionChanging) and after (CollectionChanged) they change. The sender is the document.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api.DocumentParts
{
    public class DocumentModels : IEnumerable<Model>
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

        internal void Add(Model model)
        {
            AddRange(new[] { model });
        }

        internal void AddRange(IEnumerable<Model> models)
        {
            CollectionChanging?.Invoke(m_document, EventArgs.Empty);
            m_models.AddRange(models);
            RaiseChanged();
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
    }
}
