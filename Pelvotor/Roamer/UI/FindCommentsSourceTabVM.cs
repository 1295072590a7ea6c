// The program's own class FindCommentsSourceTabVM (named by FindCommentsSourceTab and FindCommentsPane; no
// file holds it), written from its view's bindings and callers: the "Source" tab of the comment search,
// the comment sources (029 CommentPlugins) to search. The list is filled when the tab is chosen; a search
// made before that searches every source.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Roamer.Interop;

namespace Autodesk.Pelvotor.Roamer.UI
{
    public class FindCommentsSourceTabVM : BaseVM
    {
        public FindCommentsSourceTabVM()
            : base("FindCommentsSourceTabVM")
        {
            CommentPlugins = new ObservableCollection<string>();
        }

        /// <summary>The display names of the comment sources.</summary>
        public ObservableCollection<string> CommentPlugins { get; private set; }

        public void BindCommentPlugins()
        {
            CommentPlugins.Clear();
            foreach (var plugin in Interop.CommentPlugins.GetCommentPlugins())
            {
                CommentPlugins.Add(plugin.DisplayName);
            }
        }

        public List<string> GetAllPluginNames()
        {
            return Interop.CommentPlugins.GetCommentPlugins().Select(p => p.PluginName).ToList();
        }

        public void SetSearchParamSelections(ref CommentSearchParams search_params)
        {
            search_params.plugin_names = GetAllPluginNames();
        }
    }
}
