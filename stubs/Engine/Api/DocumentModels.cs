// Host API stand-in: Autodesk.Pelvotor.Api.DocumentModels, the models loaded into a document; besides
// CollectionChanged after a change, it tells CollectionChanging before one.
using System;
using System.Collections.ObjectModel;

namespace Autodesk.Pelvotor.Api
{
    public class DocumentModels : ObservableCollection<object>
    {
        public event EventHandler<EventArgs> CollectionChanging;

        private void OnCollectionChanging()
        {
            CollectionChanging?.Invoke(this, EventArgs.Empty);
        }

        protected override void InsertItem(int index, object item)
        {
            OnCollectionChanging();
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            OnCollectionChanging();
            base.RemoveItem(index);
        }

        protected override void SetItem(int index, object item)
        {
            OnCollectionChanging();
            base.SetItem(index, item);
        }

        protected override void ClearItems()
        {
            OnCollectionChanging();
            base.ClearItems();
        }
    }
}
