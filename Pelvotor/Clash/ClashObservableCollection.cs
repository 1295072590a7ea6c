/*
 * Holds the items of one test view model and raises change notifications only while that test is
 * the UI service's current test, so changes to other tests' collections reach no bindings.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace Autodesk.Pelvotor.Clash
{
    public class ClashObservableCollection<T> : ObservableCollection<T>
    {
        private IUIService m_service;

        private ClashTestVM m_owning_test;

        public ClashObservableCollection(IUIService service, ClashTestVM owner)
        {
            m_owning_test = owner;
            m_service = service;
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // The comparison is by reference, so only the same test instance passes, and a change
            // that fails it is dropped here rather than queued.
            if ((object)m_service.CurrentTest == (object)m_owning_test)
                base.OnCollectionChanged(e);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if ((object)m_service.CurrentTest == (object)m_owning_test)
                base.OnPropertyChanged(e);
        }
    }
}
