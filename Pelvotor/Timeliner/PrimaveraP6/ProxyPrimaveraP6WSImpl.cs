/*
 * Exposes a COM-visible timeliner plug-in entry point that passes the host's container to the
 * shared provider and opens projects through it. InitPlugin has to run first: it keeps the
 * container, tries the two newer container interfaces and initialises
 * ProjectProviderPrimaveraP6.Provider, which IsValid and OpenProject then depend on. OpenProject
 * gets a fresh BaseProject from the provider, selects it by identifier and, on success, wraps it
 * in a ProxyPrimaveraP6WSProject.
 */
using System.Runtime.InteropServices;

using Autodesk.Pelvotor.Internal.Timeliner;

namespace Autodesk.Pelvotor.Timeliner.PrimaveraP6
{
    /// <summary>
    /// Pelvotor timeliner implementation class;
    /// describing and enumerating a set of 'data projects'
    /// </summary>
    [Guid("16d21c73-5384-54cc-bb0c-103f5e006195")]
    [ComVisible(true)]
    [ProgId("NWTLP6WebServices_NW23.TimelinerImpl")]
    public class ProxyPrimaveraP6WSImpl : Api.Interop.Timeliner.InwTimeLinerImpl
    {
        /// <summary>
        /// Timeliner topmost object
        /// </summary>
        private Api.Interop.Timeliner.InwTimeLinerContainer m_TLContainer;
        private Api.Interop.Timeliner.InwTimeLinerContainer2 m_TLContainer2;
        private Api.Interop.Timeliner.InwTimeLinerContainer3 m_TLContainer3;

        public object get_TimeStamp(string input)
        {
            // No time stamp is given for any input.
            return null;
        }

        public bool IsValid()
        {
            return ProjectProviderPrimaveraP6.Provider.ProviderAvailable;
        }

        public void InitPlugin(Api.Interop.Timeliner.InwTimeLinerContainer container) 
        {                                  
            // save the container in case it is needed later
            m_TLContainer = container;
            // The as casts leave these fields null when the host container does not implement the
            // newer interface versions.
            m_TLContainer2 = container as Api.Interop.Timeliner.InwTimeLinerContainer2;
            m_TLContainer3 = container as Api.Interop.Timeliner.InwTimeLinerContainer3;

            ProjectProviderPrimaveraP6.Provider.Initialise(container);
        }

        /// <summary>
        /// Returns null and leaves resolvedIdentifier untouched when SelectProject rejects the
        /// identifier; on success resolvedIdentifier receives the base project's identification
        /// string rather than the caller's input.
        /// </summary>
        public Api.Interop.Timeliner.InwTimeLinerProject OpenProject(string identifier, ref string resolvedIdentifier)
        {
            Api.Interop.Timeliner.InwTimeLinerProject project = null;

            var baseProject = ProjectProviderPrimaveraP6.Provider.CreateProject();
            if (baseProject.SelectProject(identifier))
            {
                project = new ProxyPrimaveraP6WSProject(baseProject);
                resolvedIdentifier = baseProject.IndentificationString;
            }

            return project;
        }

        public string DisplayName => "Primavera P6 (Web Services)";
        public string InternalName => "Autodesk.Pelvotor.Timeliner.PrimaverP6";
        public string IdentifierFilter => string.Empty;

        public Api.Interop.Timeliner.nwETLIdentifierType IdentifierType => Api.Interop.Timeliner.nwETLIdentifierType.nwETL_PROJECT_NAME;
        public double InternalVersion => 1.0;
    }
}
