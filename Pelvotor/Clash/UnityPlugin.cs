// The program's own UnityPlugin (no file held it), written from its caller ClashDockPane: a dock
// pane plug-in whose views and view models come from a Unity container. On first use the container
// gets the Prism event aggregator and region manager, the plug-in registers its types
// (InitializePlugin) and its views with the regions (RegisterRegions); the pane's control hosts the
// root visual the plug-in resolves (CreateRootVisual).
using System.Windows;
using System.Windows.Forms.Integration;
using Autodesk.Pelvotor.Api.Plugins;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using Unity;

namespace Autodesk.Pelvotor.Clash
{
    public abstract class UnityPlugin : DockPanePlugin
    {
        private IUnityContainer m_container;

        public IUnityContainer Container
        {
            get
            {
                if (m_container == null)
                {
                    m_container = new UnityContainer();
                    m_container.RegisterInstance<IEventAggregator>(new EventAggregator());
                    var regionManager = new RegionManager();
                    m_container.RegisterInstance<IRegionManager>(regionManager);
                    InitializePlugin();
                    RegisterRegions(regionManager);
                }
                return m_container;
            }
        }

        protected virtual void InitializePlugin()
        {
        }

        protected virtual void RegisterRegions(IRegionManager regionManager)
        {
        }

        protected abstract UIElement CreateRootVisual();

        public override System.Windows.Forms.Control CreateControlPane()
        {
            return new ElementHost { Dock = System.Windows.Forms.DockStyle.Fill, Child = CreateRootVisual() };
        }
    }
}
