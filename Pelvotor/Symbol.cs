/*
 * Holds string constants naming type libraries, controls, a document ProgID and Timeliner plugin
 * implementation classes. Because they are const, each value is compiled into every place in the
 * assembly that uses it.
 */
namespace Autodesk.Pelvotor
{
    internal class Symbol
    {
        public const string ApiComIntegTypelibId = "LIBID_PelvotorIntegratedAPI23";
        public const string ApiComIntegTypelibName = "PelvotorIntegratedAPI23";
        public const string ApiComIntegControlName = "Pelvotor Integrated Control 23";
        public const string ApiComIntegLibraryName = "Pelvotor Integrated API Library 23";
        public const string ApiComIntegAutomationLibId = "PelvotorAutomationAPI23";
        public const string ApiComIntegAutomationLibName = "Pelvotor Automation API Library 23";
        public const string ApiComIntegDocumentProgid = "Pelvotor.Document.23";
        /// <summary>
        /// The fields are separated by newlines, and the sixth field must stay equal to
        /// ApiComIntegDocumentProgid.
        /// </summary>
        public const string RoamerMfcIdr_mainframe = "Pelvotor\n\nPelvotor\nPelvotor (*.nwd)\n.nwd\nPelvotor.Document.23\nPelvotor Document";
        public const string TimelinerTypelibName = "Pelvotor TimeLiner 23";
        /// <summary>
        /// Each of these three class names shares its member name with an Impl GUID in UUID.
        /// </summary>
        public const string TimelinerPluginP6Impl = "NWTLP6WebServices_NW23.TimelinerImpl";
        public const string TimelinerPluginP6V7Impl = "NWTLP6WebServices7_NW23.TimelinerImpl";
        public const string TimelinerPluginP6V82Impl = "NWTLP6WebServices82_NW23.TimelinerImpl";
    }
}
