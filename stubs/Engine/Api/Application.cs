// Engine stand-in: Autodesk.Pelvotor.Api.Application, the host's static entry point: its one open
// document, the UI string resources and the user's custom colours.
namespace Autodesk.Pelvotor.Api
{
    public static partial class Application
    {
        private static Document s_document = new Document();
        private static int[] s_customColors = new int[16];

        public static Document MainDocument
        {
            get { return s_document; }
            internal set
            {
                MainDocumentChanging?.Invoke(null, System.EventArgs.Empty);
                s_document = value;
                MainDocumentChanged?.Invoke(null, System.EventArgs.Empty);
            }
        }

        public static Document ActiveDocument { get { return s_document; } }

        /// <summary>A copy of the custom colour slots (0x00BBGGRR each).</summary>
        public static int[] GetCustomColors()
        {
            return (int[])s_customColors.Clone();
        }

        public static void SetCustomColors(int[] colors)
        {
            s_customColors = (int[])colors.Clone();
        }

        /// <summary>
        /// The host's UI string table: the engine's resource strings (PelvoTor.clr.LcUResource). The
        /// translated string files are not in the tree, so a string that was never added reads back as
        /// its key (GetStringSafe) or as null (TryGetString).
        /// </summary>
        public static class Resources
        {
            public static string GetStringSafe(string key)
            {
                return PelvoTor.clr.LcUResource.FindString(key, key);
            }

            public static string TryGetString(string key)
            {
                return PelvoTor.clr.LcUResource.FindString(key, null);
            }
        }
    }
}
