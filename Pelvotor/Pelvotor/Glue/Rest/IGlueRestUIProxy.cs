
namespace Pelvotor.Glue.Rest
{
    using Autodesk.Pelvotor.Api.Interop;
    /// <summary>
    /// Gives the REST layer the dialogs and user choices it needs without depending on the Windows
    /// Forms UI.
    /// </summary>
    public interface IGlueRestUIProxy
    {
        // Save As should return a filename and whether to Overwrite or Save As, 
        // and Publish should return a filename and whehter to Overwrite or Publish As
        LcGrInterfaceNewFilenameStatus GetFileSaveParameters(LcGrUriDesc uriDesc, out string filename);
        LcGrInterfaceNewFilenameStatus GetFilePublishParameters(LcGrUriDesc uriDesc, out string filename);

        // Confirm wether to continue in the scenario where the user has a non-compatible server
        bool ConfirmGlueCompatibility(LcGrInterfaceCompatWarnReason reason);

        // Show login failure
        void ShowLogInFailure(LcGrInterfaceLogInResult login_result);

        /// <summary>Upon a successful refresh, the icons are copied to the temporary file system, and these are the paths used by the frontend.</summary>
        void GetIconPaths(LcGrUriDesc ids, out string large_icon, out string small_icon);

        /// <summary>Handle multiple params and select.</summary>
        LcGrInterfaceAppendStatus DoGlueAppend();

        /// <summary>
        /// Show the Login dialog with the browser closed in the server area
        /// </summary>
        LcGrInterfaceServerGeo UserServerRegionChoice();
    }
}
