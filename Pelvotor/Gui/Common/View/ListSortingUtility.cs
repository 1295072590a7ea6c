/*
 * Keeps the sort and grouping state of a GridView ListView and applies it as SortDescriptions on
 * the view's items. SortByColumn, a header click handler, cycles the clicked column through
 * ascending, descending and unsorted, resets every header's template and marks the clicked one.
 * SetListView must come before SortByColumn, UpdateHeaders or Refresh. Refresh reapplies the
 * remembered grouping and sort.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    public class ListSortingUtility
    {
        /// <summary>
        /// Holds the header content text of the sorted column, not its property name, and is null
        /// after a click that was ignored.
        /// </summary>
        private string m_current_sorted_column;
        
        private string m_current_sorted_property;
        
        private ListSortDirection? m_current_sorted_direction;

        private List<GridViewColumnHeader> m_headers;
        
        private ResourceDictionary m_resources;

        private ListView m_list_view;

        private GroupDescription m_group_description;
        
        private string m_grouping_property;

        public List<GridViewColumnHeader> Headers => m_headers;
        
        public bool Grouping => m_group_description != null;

        public ListSortingUtility(ResourceDictionary resources)
        {
            m_resources = resources;
        }
        
        public void SetListView(ListView list_view)
        {
            m_list_view = list_view;
        }
        
        public void SetGrouping(GroupDescription desc, string prop_name)
        {
            m_group_description = desc;
            m_grouping_property = prop_name;
        }
        
        public void UpdateHeaders()
        {
            // Padding headers fill the space beyond the last column and have no column, so they
            // are left out.
            m_headers = DependencyOperations.FindVisualChildren<GridViewColumnHeader>(m_list_view).Where(h => h.Role != GridViewColumnHeaderRole.Padding).ToList();
        }

        public ListSortDirection? CurrentSortFor(string columnName)
        {
            if (columnName != m_current_sorted_column) { return null; }

            return m_current_sorted_direction;
        }

        public DataTemplate TemplateFor(ListSortDirection? sortDirection)
        {
            if (!sortDirection.HasValue) { return m_resources["HeaderTemplateNone"] as DataTemplate; }

            return sortDirection.Value == ListSortDirection.Ascending ? m_resources["HeaderTemplateSortDown"] as DataTemplate : m_resources["HeaderTemplateSortUp"] as DataTemplate;
        }
        
        public void SortByColumn(object sender, RoutedEventArgs e) 
        {
            // These are cleared first, so an ignored click leaves no remembered column and Refresh
            // will not reapply an old sort. A click is ignored for a non-ListView sender, a
            // non-header source, a non-Normal header or a column without PropertyName.
            m_current_sorted_column = null;
            m_current_sorted_property = null;

            ListView list_view = sender as ListView;
            if (list_view == null) return;

            ItemCollection itemCollection = list_view.Items;
            if (itemCollection == null) return;

            GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;
            if (headerClicked == null) return;

            if (headerClicked.Role != GridViewColumnHeaderRole.Normal) return;

            string propertyName = ListSorter.GetPropertyName(headerClicked.Column);
            if (propertyName == null) return;

            ListSortDirection? currentSortDirection = ListSortDirection.Ascending;

            // With grouping, index 0 holds the grouping sort and index 1 holds the column sort.
            int priority = 0;
            if (Grouping)
            {
                priority = 1;
            }

            if (itemCollection.SortDescriptions.Count > 0)
            {
                SortDescription currentSortDescription = itemCollection.SortDescriptions[priority];
                if (currentSortDescription.PropertyName == propertyName)
                {
                    // For the same column, Ascending becomes Descending and Descending becomes
                    // null, meaning unsorted. A different column keeps the Ascending default. For
                    // example, three clicks on one column give Ascending, then Descending, then no
                    // SortDescriptions.
                    currentSortDirection = currentSortDescription.Direction == ListSortDirection.Ascending ? ListSortDirection.Descending : (ListSortDirection?)null;
                }
                itemCollection.SortDescriptions.Clear();
            }

            // Headers are collected again on each click so the reset below reaches every header
            // now in the visual tree.
            UpdateHeaders();

            foreach (GridViewColumnHeader header in m_headers)
            {
                header.ContentTemplate = m_resources["HeaderTemplateNone"] as DataTemplate;
            }
            
            if (currentSortDirection.HasValue)
            {
                if (Grouping)
                {
                    // The grouping property is added first so it is the primary sort and items
                    // stay together by group, sorted in the same direction as the column.
                    itemCollection.SortDescriptions.Add(new SortDescription(m_grouping_property, currentSortDirection.Value));
                }
                itemCollection.SortDescriptions.Add(new SortDescription(propertyName, currentSortDirection.Value));
            }

            headerClicked.ContentTemplate = TemplateFor(currentSortDirection);

            m_current_sorted_column = headerClicked.Content.ToString();
            
            m_current_sorted_property = propertyName;

            m_current_sorted_direction = currentSortDirection;

            if (list_view.SelectedItem != null)
            {
                list_view.ScrollIntoView(list_view.SelectedItem);
            }
        }

        public void Refresh()
        {
            // The group description is added only when none is present, so repeated calls do not
            // stack duplicates.
            if (Grouping && !m_list_view.Items.GroupDescriptions.Any()) 
            { 
                m_list_view.Items.GroupDescriptions.Add(m_group_description); 
            }
            
            // This rebuilds the ordering SortByColumn produced: the grouping property first, then
            // the column property, both in the remembered direction.
            if (!string.IsNullOrEmpty(m_current_sorted_column) && m_current_sorted_direction.HasValue)
            {
                m_list_view.Items.SortDescriptions.Clear();
                if (Grouping)
                {
                    m_list_view.Items.SortDescriptions.Add(new SortDescription(m_grouping_property, m_current_sorted_direction.Value));
                }
                m_list_view.Items.SortDescriptions.Add(new SortDescription(m_current_sorted_property, m_current_sorted_direction.Value));
            }
        }
    }
}
