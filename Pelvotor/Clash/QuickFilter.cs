/*
 * Defines quick filters that decide, per clash result, whether it is hidden, plus a localized
 * label describing each filter. Callers use IsFilteredOut, which keeps empty groups and otherwise
 * defers to a subclass test. The shown subclasses match on the assignee's name, the status or the
 * grid level, and each hides a null result.
 */
namespace Autodesk.Pelvotor.Clash
{
    using System;
    using Autodesk.Pelvotor.Api;
    using Autodesk.Pelvotor.Api.Clash;

    /// <summary>
    /// Base class that represents a quick filtering rule
    /// </summary>
    public abstract class QuickFilter
    {
        /// <summary>
        /// This method should return false if the clash result shouldn't be
        /// filtered out
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        protected abstract bool IsFilteredOutImpl(IClashResult result);
        /// <summary>
        /// This method should return a concise string describing this filter
        /// e.g. Level = Level 3
        /// </summary>
        /// <returns></returns>
        protected abstract string GetFilterDisplayString();

        public bool IsFilteredOut(IClashResult result)
        {
            // A ClashResultGroup with no children is never filtered out, whatever the subclass
            // would decide.
            var group = result as ClashResultGroup;
            if (group != null && group.Children.Count == 0)
            {
                return false;
            }
            return IsFilteredOutImpl(result);
        }

        public string FilterDisplayString => GetFilterDisplayString();

        internal static string MakeFilterString(string filterKey, string value)
        {
            // Blank or whitespace values are shown as a localized placeholder; the key's localized
            // text is used as a format string with the value in its first slot.
            if (string.IsNullOrWhiteSpace(value))
            {
                value = ClashDockPane.GetLocalisedString("filter_no_value");
            }
            return string.Format(ClashDockPane.GetLocalisedString(filterKey), value);
        }
    }

    public abstract class StringQuickFilter : QuickFilter
    {
        protected string m_value;

        public abstract string GetString(IClashResult result);

        public StringQuickFilter(string value)
        {
            m_value = value;
        }

        protected override bool IsFilteredOutImpl(IClashResult result)
        {
            if (result == null)
            {
                return true;
            }
            // Matches ignore case under the invariant culture; a null name from GetString equals
            // only a null filter value, so with a null value, unassigned results stay visible.
            return string.Compare(m_value, GetString(result), StringComparison.InvariantCultureIgnoreCase) != 0;
        }
    }

    public class AssignedToQuickFilter : StringQuickFilter
    {
        public AssignedToQuickFilter(string value) : base(value)
        {
        }

        protected override string GetFilterDisplayString()
        {
            return MakeFilterString("filter_assigned_to_context_menu", m_value);
        }

        public override string GetString(IClashResult result)
        {
            // Yields null when the result has no assignee.
            return result.AssignedTo?.DisplayName;
        }
    }

    public class StatusQuickFilter : QuickFilter
    {
        ClashResultStatus m_value;

        public StatusQuickFilter(ClashResultStatus value)
        {
            m_value = value;
        }

        protected override string GetFilterDisplayString()
        {
            // Converts the status through ClashResultStatusVM so the label shows the localized
            // status name.
            return MakeFilterString("filter_status_context_menu", ((ClashResultStatusVM)m_value).ToString());
        }

        protected override bool IsFilteredOutImpl(IClashResult result)
        {
            if (result == null)
            {
                return true;
            }
            // Hides every result whose status differs from the stored one.
            return result.Status != m_value;
        }
    }

    public class LevelQuickFilter : QuickFilter
    {
        IClashService m_service;
        GridLevel m_level;

        public LevelQuickFilter(IClashService service, GridLevel level)
        {
            m_service = service;
            m_level = level;
        }

        protected override string GetFilterDisplayString()
        {
            return MakeFilterString("filter_level_context_menu", m_level.DisplayName);
        }

        protected override bool IsFilteredOutImpl(IClashResult result)
        {
            if (result == null)
            {
                return true;
            }
            // Asks the clash service for the result's level on each call and hides the result
            // unless it equals the stored level.
            return m_service.GetGridLevel(result) != m_level;
        }
    }
}
