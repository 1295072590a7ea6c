using System;
using Autodesk.Pelvotor.Api.Interop.Timeliner;
using Autodesk.Pelvotor.Internal.Timeliner;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api.Interop;


namespace Autodesk.Pelvotor.Timeliner.PrimaveraP6
{
    /// <summary>
    /// The ProgId and Guid identify this class to COM registration, so changing either makes
    /// earlier registrations point at nothing.
    /// </summary>
    [ComVisible(true),ProgId("NWTLP6WebServices82_NW23.TimelinerImpl")]
    [Guid("9f573f68-99fd-53bd-8ad4-9a1e171281e1")]
    public class ProxyPrimaveraP6WS82Impl : InwTimeLinerImpl
    {
        /// <summary>
        /// Currently unsupported
        /// </summary>
        public object get_TimeStamp(string input)
        {
            return null;
        }

        /// <summary>
        /// Has this plugin been successfully registered and are the preconditions satisfied to make it usable?
        /// </summary>
        public bool IsValid()
        {
            // Reports availability from the shared provider, so the plugin counts as usable only
            // when that provider is.
            return ProjectProviderPrimaveraP6.Provider.ProviderAvailable;
        }

        private InwTimeLinerContainer m_tlContainer;
        private InwTimeLinerContainer2 m_tlContainer2;
        private InwTimeLinerContainer3 m_tlContainer3;

        /// <summary>
        /// This callback is providing us with the container, pass it on to the providers to initialise themselves
        /// </summary>
        public void InitPlugin(InwTimeLinerContainer container)
        {
            // The container is kept as it came; the two casts yield null when it lacks the newer
            // interfaces, so later use must check for null.
            m_tlContainer = container;
            m_tlContainer2 = container as InwTimeLinerContainer2;
            m_tlContainer3 = container as InwTimeLinerContainer3;

            ProjectProviderPrimaveraP6.Provider.Initialise(container);
        }

        /// <summary>
        /// This call wraps a project selecion call and wraps everything ready to be passed back to the interpreter
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="resolvedIdentifier"></param>
        public InwTimeLinerProject OpenProject(string identifier, ref string resolvedIdentifier)
        {
            InwTimeLinerProject newProject = null;
            // A fresh project object is made for every open; if selection fails, it is dropped and
            // null is returned with resolvedIdentifier left unchanged.
            BaseProject baseProject = ProjectProviderPrimaveraP6.Provider.CreateProject();
            if (baseProject.SelectProject(identifier))
            {
                newProject = new ProxyPrimaveraP6WS82Project(baseProject);
                // The caller gets back the project's own identification string, which may differ
                // from the identifier it passed in.
                resolvedIdentifier = baseProject.IndentificationString;
            }
            return newProject;
        }

        /// <summary>
        /// Name that should be displayed in UI
        /// </summary>
        public String DisplayName
        {
            get { return "Primavera P6 V8.2(Web Services)"; }
        }

        /// <summary>
        /// Name to be used as surrogate for GUID when using COM and generating RegFree vesions
        /// </summary>
        public string InternalName
        {
            get { return "Autodesk.Pelvotor.Timeliner.PrimaverP6.V82"; }
        }

        /// <summary>
        /// Filter string to use for project selection (e.g. extension list for MS Project)
        /// </summary>
        public String IdentifierFilter
        {
            // An empty filter fits a project-name identifier, where there is no file extension to
            // filter on.
            get { return String.Empty; }
        }

        /// <summary>
        /// Type of identifier that this plugin should expect to be handed to it.
        /// </summary>
        public nwETLIdentifierType IdentifierType
        {
            get { return nwETLIdentifierType.nwETL_PROJECT_NAME; }
        }

        /// <summary>
        /// The version number of this plugin
        /// </summary>
        public double InternalVersion
        {
            get { return 1.0; }
        }
    }
}
