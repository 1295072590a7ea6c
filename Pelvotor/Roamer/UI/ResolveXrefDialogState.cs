/*
 * Keeps user-added reference search paths and an ignore-all flag across resolve prompts, and
 * merges those paths into a resolver's semicolon-separated search path.
 */
using Autodesk.Pelvotor.Api;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Pelvotor.Roamer.UI
{
    public class ResolveXrefDialogState
    {
        public IEnumerable<String> Paths => m_paths;
        public Boolean IgnoreAll { get; set; }
        
        public void Reset()
        {
            m_paths.Clear();
            IgnoreAll = false;
        }

        public void ConfigureResolver(FileReferenceResolver resolver)
        {
            // Empty segments are dropped and duplicates are removed by exact string match, so
            // "A;;B" plus stored [B, C] gives "A;B;C". The search path is set only when the joined
            // text is not empty.
            List<string> sp = resolver.GetSearchPath().Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            sp = sp.Concat(m_paths).Distinct().ToList();

            string path = String.Join(";", sp);
            if (path.Any())
                resolver.SetSearchPath(path);
        }

        /// <summary>
        /// Returns false, and stores nothing, for a path that is already stored.
        /// </summary>
        public Boolean AddPath(String path)
        {
            if (!m_paths.Contains(path))
            {
                m_paths.Add(path);
                return true;
            }
            return false;
        }

        List<String> m_paths = new List<String>();
    }
}
