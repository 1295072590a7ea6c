// Engine stand-in: Application.Version's language (the user interface culture) and the product's
// variant (the head name) that the home screen passes to its page.
using System.Globalization;

namespace Autodesk.Pelvotor.Api
{
    public static partial class Application
    {
        public static partial class Version
        {
            public static string RuntimeLanguage
            {
                get { return CultureInfo.CurrentUICulture.Name; }
            }

            public static string Runtime
            {
                get { return "Review"; }
            }
        }
    }
}
