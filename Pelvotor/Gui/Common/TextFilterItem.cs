using System;
using System.Linq;

namespace Autodesk.Pelvotor.Gui.Common
{
    /// <summary>
    /// Item in the selection filter list
    /// </summary>
    public class TextFilter
    {
        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="text">String used by this filter item to include/exclude items from view</param>
        public TextFilter(String text)
        {
            FilterText = text;
            // Smart case: filter text containing any uppercase letter matches case-sensitively,
            // while all-lowercase text matches ignoring case. A null text throws here.
            HasCase = FilterText.Any(c => Char.IsUpper(c));
        }
        #endregion

        #region Public Interface

        /// <summary>
        /// The text used in this filter
        /// </summary>
        public String FilterText { get; }

        /// <summary>
        /// True if the filter is case sensitive
        /// </summary>
        public bool HasCase { get; }

        /// <summary>
        /// Check if this filter matches this text(i.e. if items
        /// using this text should be included in the view)
        /// </summary>
        public bool Matches(String text)
        {
            if (HasCase)
            {
                // A null text argument throws in either branch.
                return text.Contains(FilterText);
            }

            return text.IndexOf(FilterText, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        #endregion
    }
}
