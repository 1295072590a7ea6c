/*
 * Code-behind for the properties panel control: it binds to a PropertiesVM, fills the tab strip
 * from the view model's categories and keeps the chosen tab as the view model's editable category.
 * The tab choice is rebuilt on each AllProperties change, trying a pending quick-find category
 * first, then the tab the user last picked, then the first tab. The handlers for adding, deleting
 * and renaming user-data tabs write straight into the main document's property overrides for the
 * current model item. They then pass the current item back to the view model so it is processed
 * again. Adding single properties goes through the editable category instead.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Roamer.UI.PropSets;
using System.Linq;
using Application = Autodesk.Pelvotor.Api.Application;

namespace Autodesk.Pelvotor.Roamer.UI.PropsPanel
{
    using Autodesk.Pelvotor.Api.Interop;
    public partial class PropertiesUI : UserControl
    {
        private PropertiesVM m_props;
        private Autodesk.Pelvotor.Gui.ToolkitWrappers.NWForm m_owner;
        /// <summary>
        /// Category reported by the owner's quick-find event. The next UpdateTabData uses it once
        /// and then clears it.
        /// </summary>
        private NamedConstant m_quick_find_cat;
        /// <summary>
        /// Name of the tab last chosen through OnSelectedTab, used to pick the same tab again when
        /// the categories are rebuilt.
        /// </summary>
        private string m_current_tab;
        /// <summary>
        /// True only while UpdateTabData falls back to the first tab, so that SelectedTab ignores
        /// this selection change made by the code.
        /// </summary>
        private bool m_ignore_tab_select;

        public PropertiesUI()
        {
            //if the external PropsVM wasn't supplied, this uses its own internal settings store.
            m_props = new PropertiesVM(new Settings("PropsPanel"));

            Init();
        }

        /// <summary>
        /// The owner may be null; in that case Init does not subscribe to quick-find events.
        /// </summary>
        public PropertiesUI(PropertiesVM props, Autodesk.Pelvotor.Gui.ToolkitWrappers.NWForm owner)
        {
            m_props = props;
            m_owner = owner;

            Init();


        }


        private void Init()
        {
            // The dispatcher is set only if the view model has none yet, so a shared view model
            // keeps the first one it was given.
            if (m_props.Dispatcher == null)
            {
                m_props.Dispatcher = this.Dispatcher;

            }

            m_ignore_tab_select = false;

            DataContext = m_props;

            m_props.PropertyChanged += PropsVM_PropertyChanged;
            m_props.Settings.PropertyChanged += TheSettings_PropertyChanged;

            if (m_owner != null)
            {
                m_owner.QuickItemFound += OnQuickFind;
            }

            InitializeComponent();

            // u_tabs exists only after InitializeComponent, so the sorting state is attached here
            // and not before.
            ListSortingUtility lsu = new ListSortingUtility(this.Resources);
            ListSorter.SetState(u_tabs, lsu);


            // Fills the tabs from whatever categories the view model already holds.
            this.UpdateTabData();
        }

        private void PropsVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "AllProperties")
            {
                UpdateTabData();
            }
        }

        private void TheSettings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Turning SingleList on drops the editable category. Turning it off works out the
            // editable category again from the tab that is selected.
            if (e.PropertyName == "SingleList")
            {
                if (m_props.Settings.SingleList)
                {
                    m_props.EditableCategory = null;
                }
                else
                {
                    OnSelectedTab();
                }
            }
        }

        private void OnQuickFind(object sender, NamedConstant val)
        {
            m_quick_find_cat = val;
        }

        private void UpdateTabData()
        {
            u_tabs.ItemsSource = m_props.Categories;

            if (m_quick_find_cat != null)
            {
                // If no category matches, FirstOrDefault returns null and the lookup of the
                // remembered tab below runs instead.
                u_tabs.SelectedItem = m_props.Categories.FirstOrDefault(c => c.CombinedName == m_quick_find_cat);
                m_quick_find_cat = null;
            }


            if (u_tabs.SelectedItem == null)
            {
                u_tabs.SelectedItem = m_props.Categories.FirstOrDefault(c => c.Name == m_current_tab);
            }

            // Example: after a rebuild in which neither the quick-find category nor a tab named
            // m_current_tab exists, index 0 is selected. Because the flag is set, SelectedTab
            // skips OnSelectedTab, so m_current_tab keeps its old name and EditableCategory is not
            // changed here.
            if (u_tabs.SelectedItem == null && m_props.Categories.Any())
            {
                m_ignore_tab_select = true;
                u_tabs.SelectedIndex = 0;
                m_ignore_tab_select = false;
            }
        }

        private void SelectedTab(object sender, SelectionChangedEventArgs e)
        {
            // Marked handled so the routed selection change stops here. Changes that only remove
            // items are ignored.
            e.Handled = true;

            if (!m_ignore_tab_select && e.AddedItems.Count > 0)
            {
                OnSelectedTab();
            }

        }

        private void OnSelectedTab()
        {
            CategoryVM cvm = u_tabs.SelectedItem as CategoryVM;

            // With no selected tab, both the editable category and the remembered tab name are
            // cleared.
            if (cvm == null)
            {
                m_props.EditableCategory = null;
                m_current_tab = null;
                return;
            }

            // A non-editable tab clears EditableCategory but is still remembered by name.
            if (cvm.IsEditable)
            {
                m_props.EditableCategory = cvm;
            }
            else
            {
                m_props.EditableCategory = null;
            }

            m_current_tab = cvm.Name;
        }

        private void Link_Clicked(object sender, RoutedEventArgs e)
        {
            Hyperlink hyperlink = sender as Hyperlink;
            if (hyperlink == null)
            {
                return;
            }

            Breadcrumb breadcrumb = hyperlink.DataContext as Breadcrumb;

            if (breadcrumb != null)
            {
                // The active document's selection is replaced by only the breadcrumb's item.
                List<ModelItem> items = new List<ModelItem>();
                items.Add(breadcrumb.Item);
                Application.ActiveDocument.CurrentSelection.CopyFrom(items);
            }

            // The click is marked handled even when the link carries no breadcrumb.
            e.Handled = true;
        }

        private void AddUserDataTab(object sender, RoutedEventArgs e)
        {
            // The new category gets the localized user-data tab name and is appended to the
            // current model item's overrides in the main document state.
            LcOaPropOverrideCategory category = new LcOaPropOverrideCategory();
            category.SetUserName(UIStrings.PropsPanelUserDataTab);
            LcOpPropertyOverrideElement.AppendCategory(Application.MainDocument.State, m_props.CurrentModelItem, category);

            // Passing the current item back makes the view model process it again after the
            // override change.
            m_props.UpdateCurrentItem(m_props.CurrentItem);
        }

        private void DeleteTab(object sender, RoutedEventArgs e)
        {
            // Builds a new list that leaves out the category whose name matches the editable
            // category's combined name, then writes the whole list back.
            LcOaPropOverrideCatVec categories = LcOpPropertyOverrideElement.GetCategories(Application.MainDocument.State, m_props.CurrentModelItem);
            LcOaPropOverrideCatVec newCategories = new LcOaPropOverrideCatVec();

            foreach(LcOaPropOverrideCategory category in categories)
            {
                if(!NativeHandle.ReferenceEquals(category.GetName(), m_props.EditableCategory.CombinedName))
                {
                    newCategories.Add(category);
                }
            }
            LcOpPropertyOverrideElement.SetCategories(Application.MainDocument.State, m_props.CurrentModelItem, newCategories);
            m_props.UpdateCurrentItem(m_props.CurrentItem);
        }

        private void RenameTab(object sender, RoutedEventArgs e)
        {
            EditTextDialog dialog = new EditTextDialog(false);
            dialog.Text = m_props.EditableCategory.Name;
            dialog.Title = UIStrings.PropsPanelRenameUserDataTab;
            // Nothing changes unless the dialog returns true.
            if (DialogHelper.ShowModal(dialog, this) == true)
            {
                string newUserName = dialog.Text;
                LcOaPropOverrideCatVec categories = LcOpPropertyOverrideElement.GetCategories(Application.MainDocument.State, m_props.CurrentModelItem);
                LcOaPropOverrideCatVec newCategories = new LcOaPropOverrideCatVec();

                // Order is kept. The matching category is replaced by a new one with the same
                // properties under the new user name. If nothing matches, the list is written back
                // as it was.
                for (int i = 0; i < categories.Count; i++)
                {
                    LcOaPropOverrideCategory category = categories[i];
                    if (NativeHandle.ReferenceEquals(category.GetName(), m_props.EditableCategory.CombinedName))
                    {
                        LcOaPropOverrideCategory renamedCategory = new LcOaPropOverrideCategory();
                        renamedCategory.SetProperties(category.GetProperties());
                        renamedCategory.SetUserName(newUserName);

                        newCategories.Add(renamedCategory);
                    }
                    else
                    {
                        newCategories.Add(category);
                    }
                }
                LcOpPropertyOverrideElement.SetCategories(Application.MainDocument.State, m_props.CurrentModelItem, newCategories);
                m_props.UpdateCurrentItem(m_props.CurrentItem);
            }
        }

        private void AddStringProperty(object sender, RoutedEventArgs e)
        {
            // Each Add*Property handler does nothing when there is no editable category. Otherwise
            // it passes the literal "..." to the category's matching add method.
            if (m_props.EditableCategory == null)
            {
                return;
            }

            m_props.EditableCategory.AddStringProperty("...");
        }

        private void AddBoolProperty(object sender, RoutedEventArgs e)
        {
            if (m_props.EditableCategory == null)
            {
                return;
            }

            m_props.EditableCategory.AddBoolProperty("...");
        }

        private void AddFloatProperty(object sender, RoutedEventArgs e)
        {
            if (m_props.EditableCategory == null)
            {
                return;
            }

            m_props.EditableCategory.AddFloatProperty("...");
        }


        private void AddIntProperty(object sender, RoutedEventArgs e)
        {
            if (m_props.EditableCategory == null)
            {
                return;
            }

            m_props.EditableCategory.AddIntProperty("...");
        }

        private void SelectEditable(object sender, RoutedEventArgs e)
        {
            FrameworkElement el = sender as FrameworkElement;
            if (el == null)
            {
                return;
            }

            CategoryVM cat_vm = el.DataContext as CategoryVM;
            if (cat_vm == null)
            {
                return;
            }

            // Unlike OnSelectedTab, this handler sets the category without checking IsEditable.
            m_props.EditableCategory = cat_vm;
        }
    }
}
