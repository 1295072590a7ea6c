// The program's own class FindCommentsDateModifiedTabVM (named by FindCommentsDateModifiedTab and
// FindCommentsPane; no file holds it), written from its callers and the enums beside it: the "Date
// Modified" tab of the comment search. The grouped choice (UIDateModifiedMethod, refined by UIDateRange
// for a date range) is written into the search parameters as a SearchParamDateMethod with its dates or
// its count of months or days.
using System;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Roamer.Interop;

namespace Autodesk.Pelvotor.Roamer.UI
{
    public class FindCommentsDateModifiedTabVM : BaseVM
    {
        private UIDateModifiedMethod m_method = UIDateModifiedMethod.AllComments;
        private UIDateRange m_range = UIDateRange.Between;
        private DateTime m_first_date = DateTime.Today;
        private DateTime m_second_date = DateTime.Today;
        private uint m_previous_months = 1;
        private uint m_previous_days = 1;

        public FindCommentsDateModifiedTabVM()
            : base("FindCommentsDateModifiedTabVM")
        {
        }

        public UIDateModifiedMethod DateModifiedMethod
        {
            get { return m_method; }
            set { m_method = value; OnPropertyChanged(nameof(DateModifiedMethod)); }
        }

        public UIDateRange DateRange
        {
            get { return m_range; }
            set { m_range = value; OnPropertyChanged(nameof(DateRange)); }
        }

        public DateTime FirstDate
        {
            get { return m_first_date; }
            set { m_first_date = value; OnPropertyChanged(nameof(FirstDate)); }
        }

        /// <summary>The end of the range; only a Between range reads it.</summary>
        public DateTime SecondDate
        {
            get { return m_second_date; }
            set { m_second_date = value; OnPropertyChanged(nameof(SecondDate)); }
        }

        public uint PreviousMonths
        {
            get { return m_previous_months; }
            set { m_previous_months = value; OnPropertyChanged(nameof(PreviousMonths)); }
        }

        public uint PreviousDays
        {
            get { return m_previous_days; }
            set { m_previous_days = value; OnPropertyChanged(nameof(PreviousDays)); }
        }

        /// <summary>The date method the tab's choice stands for.</summary>
        public SearchParamDateMethod SearchDateMethod
        {
            get
            {
                switch (m_method)
                {
                    case UIDateModifiedMethod.DateRange:
                        switch (m_range)
                        {
                            case UIDateRange.On: return SearchParamDateMethod.On;
                            case UIDateRange.Before: return SearchParamDateMethod.Before;
                            case UIDateRange.After: return SearchParamDateMethod.After;
                            default: return SearchParamDateMethod.Between;
                        }
                    case UIDateModifiedMethod.DuringPreviousMonths: return SearchParamDateMethod.PreviousMonths;
                    case UIDateModifiedMethod.DuringPreviousDays: return SearchParamDateMethod.PreviousDays;
                    default: return SearchParamDateMethod.AllComments;
                }
            }
        }

        public void SetSearchParamSelections(ref CommentSearchParams search_params)
        {
            var method = SearchDateMethod;
            search_params.date_method = (uint)method;
            switch (method)
            {
                case SearchParamDateMethod.Between:
                    search_params.first_date = m_first_date;
                    search_params.second_date = m_second_date;
                    break;
                case SearchParamDateMethod.On:
                case SearchParamDateMethod.Before:
                case SearchParamDateMethod.After:
                    search_params.first_date = m_first_date;
                    break;
                case SearchParamDateMethod.PreviousMonths:
                    search_params.previous_months = m_previous_months;
                    break;
                case SearchParamDateMethod.PreviousDays:
                    search_params.previous_days = m_previous_days;
                    break;
            }
        }
    }
}
