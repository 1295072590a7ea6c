/*
 * Backs a dialog that lets the user point an unresolved file reference at a replacement file, and
 * on confirmation records search folders in a shared ResolveXrefDialogState. The constructor
 * taking event arguments also keeps that event's resolver, so OnOK can configure it from the
 * updated state; the other constructor leaves the resolver null. ResolvedIsValid is computed from
 * ResolvedFileName by asking the interop resolver whether the name resolves against the main
 * document. OnOK adds the resolved file's folder and, for relative references, walks upward to add
 * base folders from which the relative path would resolve.
 */
using System.IO;
using System.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Roamer.Interop;
using FileResolutionEventArgs = Autodesk.Pelvotor.Api.FileResolutionEventArgs;

namespace Autodesk.Pelvotor.Roamer.UI
{
    public class ResolveXrefDialogVM : BaseVM
    {
        ResolveXrefDialogState m_state;
        FileReferenceResolver  m_resolver;

        public ResolveXrefDialogVM(ResolveXrefDialogState state, FileInteractiveResolvingEventArgs args)
            : base(nameof(ResolveXrefDialogVM))
        {
            m_state = state;
            m_resolver = args.Resolver;
            ReferringFileName = args.ReferringFileName;
            OriginalFileName = args.FileReference;
            ResolvedFileName = args.FileReference;
            AddToSearchPath = true;
        }

        public ResolveXrefDialogVM(ResolveXrefDialogState state, string referring_file, string file_reference)
            : base(nameof(ResolveXrefDialogVM))
        {
            m_state = state;
            ReferringFileName = referring_file;
            OriginalFileName = file_reference;
            ResolvedFileName = file_reference;
            AddToSearchPath = true;
        }

        public ResolveXrefDialogState State => m_state;

        public string ReferringFileName { get; }

        public string OriginalFileName { get; }
        
        string m_resolved_filename;
        public string ResolvedFileName
        {
            get => m_resolved_filename;
            set
            {
                if (m_resolved_filename != value)
                {
                    m_resolved_filename = value;
                    OnPropertyChanged(nameof(ResolvedFileName));
                    // ResolvedIsValid has no backing field and is recomputed from
                    // ResolvedFileName, so bindings must be told it changed too.
                    OnPropertyChanged(nameof(ResolvedIsValid));
                }
            }
        }

        public bool ResolvedIsValid
        {
            get => Autodesk.Pelvotor.Roamer.Interop.FileResolver.DoesResolve(Autodesk.Pelvotor.Api.Application.MainDocument, ResolvedFileName);
        }

        public bool AddToSearchPath { get; set; }

        public void OnOK()
        {
            // Returning here also skips the resolver configuration at the end, so an unticked box
            // leaves the resolver untouched.
            if (!AddToSearchPath)
                return;

            m_state.AddPath(Path.GetDirectoryName(ResolvedFileName));

            if (!Path.IsPathRooted(OriginalFileName))
            {
                // We've got a relative path.  Try to work out if we can guess what base path to use for resolution.
                var fileRefParts = PathParts(Path.GetDirectoryName(OriginalFileName)).ToList();
                
                // A reference with no folder part, such as a bare file name, gives an empty list,
                // and only the resolved folder is added.
                if (fileRefParts.Any())
                {
                    var basePath = Path.GetDirectoryName(ResolvedFileName);
                    var basePathParts = PathParts(basePath).ToList();

                    // Parts are matched from the end. For a reference models\parts\a.dwg resolved
                    // to C:\proj\models\parts\a.dwg, "parts" matches and C:\proj\models is added,
                    // then "models" matches and C:\proj is added.
                    while (fileRefParts.Any())
                    {
                        var item = fileRefParts.Last();
                        fileRefParts.RemoveAt(fileRefParts.Count - 1);

                        if (item == basePathParts.Last())
                        {
                            basePathParts.RemoveAt(basePathParts.Count - 1);
                            basePath = Path.GetDirectoryName(basePath);
                            m_state.AddPath(basePath);
                        }
                        else if (item == ".")
                            continue;
                        else if (item == "..")
                        {
                            // A ".." means the base lies one level below the current folder, whose
                            // name is not known, so a placeholder segment is appended;
                            // basePathParts is left as it was.
                            basePath = Path.Combine(basePath, "dummy");
                            m_state.AddPath(basePath);
                        }
                        else
                            break;
                    }
                }
            }

            // The resolver is only present when the event-args constructor was used.
            if (m_resolver != null)
                m_state.ConfigureResolver(m_resolver);
        }

        /// <summary>
        /// Alternate separators are normalised and empty entries dropped, so "a//b/" gives [a, b].
        /// </summary>
        private string[] PathParts(string path)
        {
            return path.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar)
                       .Split(new[] { Path.DirectorySeparatorChar }, System.StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
