/*
 * Holds the data behind the selection inspector grid: the row objects for the document's current
 * selection and the property columns those rows expose. The native inspector is set up in the
 * constructor and torn down in DisposeUnmanaged in the opposite order. RebuildVariantDataColumns
 * appends one text column per property of the viewed property set to Columns. It builds the shared
 * ModelProperties from the same name list and then calls RebuildCurrentSelection. That method
 * makes one ModelItemVM per selected item, and each one reads its values through that
 * ModelProperties. The keyboard and context-menu commands act on the grid's selected row or on the
 * grid itself.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Roamer.Interop;
using Microsoft.Practices.Prism.Commands;
using Syncfusion.Data;
using Syncfusion.UI.Xaml.Grid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Autodesk.Pelvotor.Roamer.UI.SelectionInspector
{
    /// <summary>
    /// View-model for a AECROMLIB Selection Inspector window (implemented as a dockable panel).
    /// </summary>
    public class SelectionInspectorVM : BaseVM
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public SelectionInspectorVM() : base("SelectionInspectorVM")
        {
            // Global setup runs before the per-state setup; DisposeUnmanaged undoes them per-state
            // first, then global.
            LcRmSelectionInspector.Initialise();
            LcRmSelectionInspector.InitialiseForState(Application.MainDocument.State); //needed for AECROM Properties calculation

            // Starts empty, so Count and CurrentSelection are valid before the first rebuild.
            m_current_selection = new List<ModelItemVM>();
            Columns = new Columns();       
            Settings = new Settings();
        }

        #region Properties

        /// <summary>
        /// Settings object, handles loading and saving of these settings.
        /// </summary>
        public Settings Settings { get; }

        /// <summary>
        /// Currently viewed selection count.
        /// </summary>
        public int Count => m_current_selection.Count;

        /// <summary>
        /// Viewed property columns.
        /// </summary>
        public Columns Columns { get; private set; }

        /// <summary>
        /// List of the currently viewed selections.
        /// </summary>
        public IList<ModelItemVM> CurrentSelection => m_current_selection;

        /// <summary>
        /// Viewed <see cref="PropertyNameSet"/>.
        /// </summary>
        public PropertyNameSet PropertySet
        {
            get
            {
                return m_property_set;
            }
            set
            {
                // Settings are marked modified only on a real change, before listeners are told;
                // the view answers this notification by rebuilding all columns.
                if (m_property_set != value)
                {
                    m_property_set = value;

                    Settings.OnModified();
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Currently selected <see cref="ModelItemVM"/> in the grid.
        /// </summary>
        public ModelItemVM SelectedItem
        {
            get
            {
                return m_selected_item;
            }
            set
            {
                if (m_selected_item != value)
                {
                    m_selected_item = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion

        #region commands

        /// <summary>
        /// Keyboard DELETE command for grid.
        /// </summary>
        public DelegateCommand<Object> KeyboardDeleteCommand
        {
            get
            {
                // Made once on first read and then reused, so bindings always see the same command
                // object; it does nothing when no grid row is selected.
                if (m_keyboard_del_command == null)
                {
                    m_keyboard_del_command = new DelegateCommand<Object>(o =>
                    {
                        if (SelectedItem != null)
                        {
                            SelectedItem.DeselectCommand.Execute(null);
                        }
                    });
                }
                return m_keyboard_del_command;
            }
        }

        /// <summary>
        /// Keyboard SPACE command for grid.
        /// </summary>
        public DelegateCommand<Object> KeyboardSpaceCommand
        {
            get
            {
                if (m_keyboard_space_command == null)
                {
                    // Space runs the selected row's show-item command, just as Delete runs its
                    // deselect command.
                    m_keyboard_space_command = new DelegateCommand<Object>(o =>
                    {
                        if (SelectedItem != null)
                        {
                            SelectedItem.ShowItemCommand.Execute(null);
                        }
                    });
                }
                return m_keyboard_space_command;
            }
        }

        /// <summary>
        /// Copy command for context menu.
        /// </summary>
        public DelegateCommand<Object> CopyCommand
        {
            get
            {
                if (m_copy_command == null)
                {
                    m_copy_command = new DelegateCommand<Object>(o =>
                    {
                        // The parameter has to be the grid's record context-menu info; anything
                        // else, or null, leaves the clipboard untouched.
                        SfDataGrid grid = (o as GridRecordContextMenuInfo)?.DataGrid;
                        if (grid == null)
                            return;

                        grid.GridCopyPaste.Copy();
                    });
                }
                return m_copy_command;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Rebuild <see cref="CurrentSelection"/>.
        /// </summary>
        public void RebuildCurrentSelection()
        {
            // When an instance exists for the document state, the native inspector first rebuilds
            // its collection, so the rows made below read current data.
            var li = LcRmSelectionInspector.GetInstance(Application.MainDocument.State);
            if (li != null)
            {
                li.MakeSelectionInspectorCollection();
            }

            var selection = Application.MainDocument.CurrentSelection.SelectedItems;

            // A fresh list replaces the old one. Each row holds only its index i in the selection
            // and the ModelProperties from the last column rebuild, which is null until
            // RebuildVariantDataColumns has run.
            m_current_selection = new List<ModelItemVM>();
            for (int i = 0; i < selection.Count; i++)
            {
                var mod = new ModelItemVM(i, m_properties);
                m_current_selection.Add(mod);
            }
            // Both are raised by name, because the list object itself changed and Count is derived
            // from it.
            OnPropertyChanged("CurrentSelection");
            OnPropertyChanged("Count");
        }

        /// <summary>
        /// Rebuild <see cref="Columns"/>.
        /// </summary>
        public void RebuildVariantDataColumns()
        {
            // Without a chosen set, a default of two explicit node properties is built once and
            // reused. It is stored in the field, not through PropertySet, so no change
            // notification fires; the view answers that notification by rebuilding columns, which
            // would call back into this method.
            if (PropertySet == null)
            {
                if (m_default_property_set == null)
                {
                    m_default_property_set = new PropertyNameSet();
                    var cat_id = new NamedConstant("LcOaNode");
                    var name1 = new NamedConstant("LcOaSceneBaseUserName");
                    var name2 = new NamedConstant("LcOaSceneBaseClassUserName");
                    m_default_property_set.ExplicitProperties.Add(new PropertyName(cat_id, name1));
                    m_default_property_set.ExplicitProperties.Add(new PropertyName(cat_id, name2));
                }
                m_property_set = m_default_property_set;
            }

            // propCount numbers the columns in the same order that names go into property_names,
            // so column Properties[n] reads the n-th entry of ModelProperties. Example: one
            // category with two properties plus the default set gives Properties[0] and [1] for
            // the category, then [2] and [3] for the two explicit names.
            int propCount = 0;
            List<PropertyName> property_names = new List<PropertyName>();

            // Implicit categories contribute every property the find cache holds for them, so
            // their column count depends on the document state.
            foreach (var category in m_property_set.ImplicitCategories)
            {
                bool calculated_output = false;

                foreach (var pid in Autodesk.Pelvotor.Api.Interop.LcOpFindCacheApi.FindPropertiesForCategory(Application.MainDocument.State,  /// using mode 'FIND_RESULT_PROPERTIES_FROM_CACHE_EMPTY_IF_NONE' rather than 'FIND_RESULT_PROPERTIES_FROM_CACHE_VALIDATED' so 
                    category, Autodesk.Pelvotor.Api.Interop.LcOpFindCacheEnumValidateMode.FIND_RESULT_PROPERTIES_FROM_CACHE_EMPTY_IF_NONE, ref calculated_output))  // not to leave findcache outdated after call from selectioninspector
                {
                    string pre = $"Properties[{propCount++}]";
                    string name_combo = category.DisplayName + ": " + pid.DisplayName;
                    property_names.Add(new PropertyName(category, pid));


                    // Filtering is string-typed and allows blanks; UseBindingValue has the grid
                    // work from the bound cell value.
                    var gdc = new GridTextColumn()
                    {
                        HeaderText = name_combo,
                        MappingName = pre,
                        AllowBlankFilters = true,
                        UseBindingValue = true,
                        FilterBehavior = FilterBehavior.StringTyped,
                    };

                    // Columns are appended, not replaced; the window clears the collection and
                    // adds its three fixed columns before calling this.
                    Columns.Add(gdc);
                }
            }

            foreach (var pn in m_property_set.ExplicitProperties)
            {
                property_names.Add(pn);

                string pre = $"Properties[{propCount++}]";
                string name_combo = pn.Category.DisplayName + ": " + pn.Property.DisplayName;

                var gdc = new GridTextColumn()
                {
                    HeaderText = name_combo,
                    MappingName = pre,
                    AllowBlankFilters = true,
                    UseBindingValue = true,
                    FilterBehavior = FilterBehavior.StringTyped,
                };

                Columns.Add(gdc);
            }

            // ModelProperties and the rows are rebuilt together, so every row follows the column
            // order just laid out.
            m_properties = new ModelProperties(m_property_set, property_names);
            RebuildCurrentSelection();
        }
        #endregion

        protected override void DisposeUnmanaged()
        {
            base.DisposeUnmanaged();

            LcRmSelectionInspector.TerminateForState(null); //needed for AECROM Properties calculation
            LcRmSelectionInspector.Terminate();
        }

        #region Members

        private DelegateCommand<Object> m_copy_command;
        /// <summary>
        /// Null until a set is assigned or RebuildVariantDataColumns falls back to the default set,
        /// which is kept in m_default_property_set and built only once.
        /// </summary>
        private PropertyNameSet m_property_set;
        private ModelProperties m_properties;
        private PropertyNameSet m_default_property_set = null;
        private List<ModelItemVM> m_current_selection;
        private ModelItemVM m_selected_item;
        private DelegateCommand<Object> m_keyboard_del_command = null;
        private DelegateCommand<Object> m_keyboard_space_command = null;
       
        #endregion
    }
}
