// The program's own missing members of GlueRestImpl (the rest stands in GlueRestImpl.cs), written from
// their callers: whether a string is a Glue (bim360:) URI, as ParseUri tells it by its first part, and
// the messages the Glue UI (033) shows for a failed sign-in and for a model that did not parse, looked
// up by key in the program's UI strings.
using System.Net;

namespace Pelvotor.Glue.Rest
{
    using Autodesk.Pelvotor.Api.Interop;

    public partial class GlueRestImpl
    {
        private static bool IsGlueUri(string uri)
        {
            return uri != null && WebUtility.UrlDecode(uri.Split('/')[0]) == "bim360:";
        }

        public void GetLogInFailMessage(LcGrInterfaceLogInResult login_result, ref string message)
        {
            message = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("GluePlugin_LogInResult_" + login_result);
        }

        public void GetParseStatusMessage(LcGrFileDescParseStatus parse_status, out string message)
        {
            message = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("GluePlugin_ParseStatus_" + parse_status);
        }
    }
}
