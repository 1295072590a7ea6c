// Engine stand-in (Autodesk.Pelvotor.Roamer.Interop.CommentSearch, CommentSearchResult and
// CommentPlugins, partial): the comment search over the stand-in document. The comment sources are the
// document's saved viewpoints and selection sets (their saved items' comments); a search keeps the
// comments that pass every filter of its parameters (a quick find: whose body, author or id matches the
// text), and a result made current shows its item's comments with that comment selected.
using System;
using System.Collections.Generic;
using System.Globalization;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Roamer.Interop
{
    public partial class CommentPlugins
    {
        public const string Viewpoints = "LcOpViewpointsElement";
        public const string SelectionSets = "LcOpSelectionSetsElement";

        public static List<CommentPluginInfo> GetCommentPlugins()
        {
            return new List<CommentPluginInfo>
            {
                new CommentPluginInfo { PluginName = Viewpoints, DisplayName = "Viewpoints" },
                new CommentPluginInfo { PluginName = SelectionSets, DisplayName = "Selection Sets" },
            };
        }
    }

    public partial class CommentSearchResult
    {
        internal Document m_document;
        internal SavedItem m_item;
        internal string m_owner;

        /// <summary>Shows the result's item's comments as current, this comment selected.</summary>
        public void MakeCurrent()
        {
            if (m_document == null || m_item == null) return;
            m_document.CurrentComments.IconResourceName = icon_resource_name;
            m_document.CurrentComments.ChangeSource(m_owner, m_item.Comments, (int)comment_index);
            if (m_item is SelectionSet set)
            {
                m_document.CurrentSelection.CopyFrom(set.GetSelectedItems(m_document));
            }
        }
    }

    public partial class CommentSearch
    {
        public CommentSearch(Document document, CommentSearchParams search_params)
        {
            m_results = new List<CommentSearchResult>();
            m_results_item = m_results;
            if (search_params.plugin_names == null || search_params.plugin_names.Contains(CommentPlugins.Viewpoints))
                Search(document, document.SavedViewpoints.RootItem, CommentPlugins.Viewpoints, "viewpoint", search_params);
            if (search_params.plugin_names == null || search_params.plugin_names.Contains(CommentPlugins.SelectionSets))
                Search(document, document.SelectionSets.RootItem, CommentPlugins.SelectionSets, "selection_set", search_params);
        }

        private void Search(Document document, SavedItem item, string owner, string icon, CommentSearchParams p)
        {
            for (int i = 0; i < item.Comments.Count; i++)
            {
                if (Matches(item.Comments[i], p, DateTime.Now))
                {
                    var result = MakeResult(item.Comments[i], icon, item.DisplayName, (uint)i);
                    result.m_document = document;
                    result.m_item = item;
                    result.m_owner = owner;
                    m_results.Add(result);
                }
            }
            if (item is GroupItem group)
            {
                foreach (SavedItem child in group.Children) Search(document, child, owner, icon, p);
            }
        }

        internal static CommentSearchResult MakeResult(Comment comment, string icon, string name, uint index)
        {
            return new CommentSearchResult
            {
                icon_resource_name = icon,
                name = name,
                body = comment.Body,
                date = comment.CreationDate,
                author = comment.Author,
                id = (ulong)comment.Id,
                status = (LcOpComment.EStatus)comment.Status,
                comment_index = index,
            };
        }

        /// <summary>Whether a comment passes the search's filters; now is the local time the search runs.</summary>
        internal static bool Matches(Comment comment, CommentSearchParams p, DateTime now)
        {
            if (p.is_quick_find)
            {
                return Contains(comment.Body, p.body, p) || Contains(comment.Author, p.author, p)
                    || (!string.IsNullOrEmpty(p.id) && comment.Id.ToString(CultureInfo.InvariantCulture) == p.id);
            }
            if (!string.IsNullOrEmpty(p.body) && !Contains(comment.Body, p.body, p)) return false;
            if (!string.IsNullOrEmpty(p.author) && !Contains(comment.Author, p.author, p)) return false;
            if (!string.IsNullOrEmpty(p.id) && comment.Id.ToString(CultureInfo.InvariantCulture) != p.id) return false;
            if (p.status.HasValue && (uint)comment.Status != p.status.Value) return false;

            DateTime day = comment.CreationDate.ToLocalTime().Date;
            switch (p.date_method)
            {
                case 1: return day >= ((DateTime)p.first_date).Date && day <= ((DateTime)p.second_date).Date; // between
                case 2: return day == ((DateTime)p.first_date).Date;                                      // on
                case 3: return day < ((DateTime)p.first_date).Date;                                       // before
                case 4: return day > ((DateTime)p.first_date).Date;                                       // after
                case 5: return comment.CreationDate.ToLocalTime() >= now.AddMonths(-(int)p.previous_months);
                case 6: return comment.CreationDate.ToLocalTime() >= now.AddDays(-(int)p.previous_days);
                default: return true;                                                                     // all comments
            }
        }

        private static bool Contains(string text, string part, CommentSearchParams p)
        {
            if (string.IsNullOrEmpty(part) || text == null) return false;
            var options = CompareOptions.None;
            if (!p.match_case) options |= CompareOptions.IgnoreCase;
            if (!p.match_accents) options |= CompareOptions.IgnoreNonSpace;
            if (!p.match_char_widths) options |= CompareOptions.IgnoreWidth;
            return CultureInfo.CurrentCulture.CompareInfo.IndexOf(text, part, options) >= 0;
        }
    }
}
