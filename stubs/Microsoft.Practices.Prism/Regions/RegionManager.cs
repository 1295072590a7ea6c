// Stand-in for Prism 4's regions (Microsoft.Practices.Prism.Regions): named regions that hold the
// views registered with them and the one active view. Views registered by type are kept as types
// until a caller adds a view object.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Practices.Prism.Regions
{
    public interface IRegion
    {
        string Name { get; }
        IEnumerable<object> Views { get; }
        IEnumerable<object> ActiveViews { get; }
        void Add(object view);
        void Activate(object view);
    }

    public interface IRegionCollection : IEnumerable<IRegion>, System.Collections.Specialized.INotifyCollectionChanged
    {
        IRegion this[string regionName] { get; }
        bool ContainsRegionWithName(string regionName);
        void Add(IRegion region);
    }

    public interface IRegionManager
    {
        IRegionCollection Regions { get; }
        IRegionManager RegisterViewWithRegion(string regionName, Type viewType);
    }

    public class Region : IRegion
    {
        private readonly List<object> m_views = new List<object>();
        private object m_active;

        public Region(string name) { Name = name; }
        public string Name { get; }
        public IEnumerable<object> Views { get { return m_views; } }
        public IEnumerable<object> ActiveViews { get { return m_active == null ? Enumerable.Empty<object>() : new[] { m_active }; } }
        internal List<Type> ViewTypes { get; } = new List<Type>();
        /// <summary>
        /// A view added twice is kept twice in this stub, unlike Prism, which throws.
        /// </summary>
        public void Add(object view) { m_views.Add(view); }
        /// <summary>
        /// Any object becomes active in this stub, even one never added, unlike Prism, which throws
        /// ArgumentException for a view the region does not hold.
        /// </summary>
        public void Activate(object view) { m_active = view; }
    }

    public class RegionCollection : IRegionCollection
    {
        private readonly Dictionary<string, IRegion> m_regions = new Dictionary<string, IRegion>();
        public IRegion this[string regionName] { get { return m_regions[regionName]; } }
        public bool ContainsRegionWithName(string regionName) { return m_regions.ContainsKey(regionName); }
        public void Add(IRegion region)
        {
            m_regions[region.Name] = region;
            CollectionChanged?.Invoke(this, new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Add, region));
        }
        public event System.Collections.Specialized.NotifyCollectionChangedEventHandler CollectionChanged;
        public IEnumerator<IRegion> GetEnumerator() { return m_regions.Values.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class RegionManager : IRegionManager
    {
        public IRegionCollection Regions { get; } = new RegionCollection();

        public IRegionManager RegisterViewWithRegion(string regionName, Type viewType)
        {
            if (!Regions.ContainsRegionWithName(regionName)) Regions.Add(new Region(regionName));
            var region = Regions[regionName] as Region;
            if (region != null) region.ViewTypes.Add(viewType);
            return this;
        }
    }
}
