// Host API stand-in: the host's UI string table (Autodesk.Pelvotor.Api.Application.Resources). The
// translated string files are not in the tree: a string that was never added reads back as its key.
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api
{
    public class ApplicationResources
    {
        private readonly Dictionary<string, string> m_strings = new Dictionary<string, string>();

        public void AddString(string key, string value)
        {
            m_strings[key] = value;
        }

        public string GetStringSafe(string key)
        {
            string value;
            return key != null && m_strings.TryGetValue(key, out value) ? value : key;
        }
    }
}
