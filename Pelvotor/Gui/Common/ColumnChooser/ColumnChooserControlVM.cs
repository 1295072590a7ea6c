/*
 * Provides the model behind the column chooser: CustomAction bundles a named command with its id,
 * ColumnVM wraps one Column and stages its visibility until CommitEdit, and ColumnChooserControlVM
 * keeps an editable list of ColumnVMs built from the columns it is given. The show all, hide all,
 * move up and move down commands edit that working list and set Dirty, while the view fills
 * SelectedColumns. Commit writes the staged visibility into each Column and rewrites the caller's
 * list in working order, so Columns must first be assigned a modifiable list, as the constructor
 * does.
 */
namespace Autodesk.Pelvotor.Gui.Common.ColumnChooser
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using Autodesk.Pelvotor.Gui.Common.VM;
    using Autodesk.Pelvotor.Gui.Utilities;
    using Microsoft.Practices.Prism.Commands;
    using Autodesk.Pelvotor.Gui.Common.LogicGrid;

    /// <summary>
    /// Holds a display name, an id and a command; the setters are private, so the values are fixed
    /// at construction and CustomActions exposes these instances directly.
    /// </summary>
    public sealed class CustomAction
    {
        public CustomAction(string name, string cip_id, ICommand command)
        {
            Name = name;
            CIP_ID = cip_id;
            Command = command;
        }

        public string Name { get; private set; }
        public string CIP_ID { get; private set; }
        public ICommand Command { get; private set; }
    }

    public class ColumnVM : BaseVM
    {
        /// <summary>
        /// Staged visibility, read from the Column at construction and written back only by
        /// CommitEdit, so the model is unchanged until a commit.
        /// </summary>
        private bool m_visible;
        private Column m_column;

        public ColumnVM(Column column) : base("ColumnVM")
        {
            m_column = column;
            m_visible = column.Visible;
        }

        public string DisplayText
        {
            get
            {
                return m_column.Name;
            }
        }

        public bool Visible
        {
            get
            {
                return m_visible;
            }
            set
            {
                if (m_visible != value)
                {
                    // A required column keeps the value copied from its Column, and no change
                    // notification is raised.
                    if (this.m_column.Required)
                        return;
                    m_visible = value;
                    // This notification is what lets ColumnChooserControlVM refresh the show all
                    // and hide all commands.
                    OnPropertyChanged(PropertyUtils.GetName(() => this.Visible));
                }
            }
        }

        public string Id
        {
            get
            {
                return m_column.Id;
            }
        }

        public bool Required
        {
            get
            {
                return m_column.Required;
            }
        }

        public Column DataModel
        {
            get
            {
                return m_column;
            }
        }

        public void CommitEdit()
        {
            // This goes through Column.Visible, so the required rule there applies again.
            m_column.Visible = m_visible;
        }
    }

    public class ColumnChooserControlVM : BaseVM
    {
        /// <summary>
        /// Set by the commands and RaiseChangeEventCmd, cleared by assigning Columns and by Commit;
        /// changes are reported through DirtyChanged.
        /// </summary>
        private bool m_dirty = false;

        private ICommand m_show_all;
        private ICommand m_hide_all;
        private ICommand m_move_up;
        private ICommand m_move_down;
        private ICommand m_raise_change;

        private bool m_allow_col_selection;
        private bool m_allow_col_sorting;

        /// <summary>
        /// The list given to Columns; Commit clears and refills this same instance, so whoever
        /// passed it in sees the committed order.
        /// </summary>
        private IList<Column> m_columns;
        private IList<CustomAction> m_actions;

        private System.Collections.ObjectModel.ObservableCollection<CustomAction> m_action_vms = new System.Collections.ObjectModel.ObservableCollection<CustomAction>();
        private System.Collections.ObjectModel.ObservableCollection<ColumnVM> m_column_vms = new System.Collections.ObjectModel.ObservableCollection<ColumnVM>();
        /// <summary>
        /// Filled by the view from the list box selection; the move commands read it and are
        /// re-evaluated whenever it changes.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<ColumnVM> m_selected_columns = new System.Collections.ObjectModel.ObservableCollection<ColumnVM>();

        public ColumnChooserControlVM(IList<Column> columns, IList<string> default_cip_ids, IList<CustomAction> actions, bool allowColSelection = true, bool allowColSorting = true)
            : base("ColumnChooserControlVM")
        {
            // Indexes 0 to 3 are read by MoveUpCIP, MoveDownCIP, ShowAllCIP and HideAllCIP; extra
            // entries are allowed, and the dialog subclass needs six.
            if (null == default_cip_ids || default_cip_ids.Count < 4)
                throw new ArgumentException("Should supply four CIP IDs for the four default buttons", "default_cip_ids");

            // Assigning Columns builds the working ColumnVMs and clears Dirty before anything else
            // is set up.
            Columns = columns;
            Actions = actions;
            CIP_IDs = default_cip_ids;

            m_allow_col_selection = allowColSelection;
            m_allow_col_sorting = allowColSorting;

            SelectedColumns.CollectionChanged += SelectedColumns_CollectionChanged;
        }

        protected override void DisposeManagedChecks()
        {
            base.DisposeManagedChecks();
            // Mirrors the subscription made in the constructor.
            SelectedColumns.CollectionChanged -= SelectedColumns_CollectionChanged;
        }

        public System.Collections.ObjectModel.ObservableCollection<ColumnVM> WorkingColumns
        {
            get
            {
                return m_column_vms;
            }
        }

        public Visibility ColumnSelectionVisible
        {
            get
            {
                if (!m_allow_col_selection)
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        public Visibility ColumnSortingVisible
        {
            get
            {
                if (!m_allow_col_sorting)
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<CustomAction> CustomActions
        {
            get
            {
                return m_action_vms;
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<ColumnVM> SelectedColumns
        {
            get
            {
                return m_selected_columns;
            }
        }

        /// <summary>
        /// Any selection change can move the first or last column into or out of the selection, and
        /// that decides whether moving up or down is possible.
        /// </summary>
        void SelectedColumns_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            (MoveUpCommand as DelegateCommand<object>).RaiseCanExecuteChanged();
            (MoveDownCommand as DelegateCommand<object>).RaiseCanExecuteChanged();
        }

        protected bool Dirty
        {
            get
            {
                return m_dirty;
            }
            private set
            {
                if (m_dirty != value)
                {
                    m_dirty = value;
                    OnDirtyChanged();
                }
            }
        }

        public event EventHandler<EventArgs> DirtyChanged;
        protected virtual void OnDirtyChanged()
        {
            if (null != DirtyChanged)
                DirtyChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Returns a new list of the model columns in the current working order; their Visible
        /// values reflect edits only after Commit, because ColumnVM stages visibility.
        /// </summary>
        public IList<Column> Columns
        {
            get
            {
                List<Column> cols = new List<Column>();
                foreach (ColumnVM col_vm in WorkingColumns)
                    cols.Add(col_vm.DataModel);
                return cols;
            }
            set
            {
                m_columns = value;
                // A new set of columns starts with no pending changes; DirtyChanged fires only if
                // the VM was dirty before.
                Dirty = false;

                // Handlers on the old ColumnVMs are removed so discarded items no longer refresh
                // the commands.
                foreach (ColumnVM col_vm in WorkingColumns)
                    col_vm.PropertyChanged -= ColumnVM_PropertyChanged;

                // Selection is cleared before the working list so it never holds items that are no
                // longer listed; a null value throws in the foreach below after both lists have
                // been emptied.
                SelectedColumns.Clear();
                WorkingColumns.Clear();
                foreach (Column c in m_columns)
                {
                    ColumnVM column_vm = new ColumnVM(c);
                    WorkingColumns.Add(column_vm);

                    column_vm.PropertyChanged += ColumnVM_PropertyChanged;
                }
            }
        }

        private void ColumnVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ColumnVM column = sender as ColumnVM;
            if (null == column)
                return;

            // Only visibility changes matter, because they decide whether any column is left to
            // show or to hide.
            if (e.PropertyName == PropertyUtils.GetName(() => column.Visible))
            {
                if (null != ShowAllCommand)
                    (ShowAllCommand as DelegateCommand<object>).RaiseCanExecuteChanged();
                if (null != HideAllCommand)
                    (HideAllCommand as DelegateCommand<object>).RaiseCanExecuteChanged();
            }
        }

        public IList<CustomAction> Actions
        {
            get
            {
                return m_actions;
            }
            set
            {
                // A null list is stored as it is and simply leaves CustomActions empty.
                m_actions = value;
                
                CustomActions.Clear();
                if (null != m_actions)
                {
                    foreach (CustomAction action in m_actions)
                        CustomActions.Add(action);
                }
            }
        }

        protected IList<string> CIP_IDs { get; set; }

        public string MoveUpCIP
        {
            get
            {
                return CIP_IDs[0];
            }
        }

        public string MoveDownCIP
        {
            get
            {
                return CIP_IDs[1];
            }
        }

        public string ShowAllCIP
        {
            get
            {
                return CIP_IDs[2];
            }
        }

        public string HideAllCIP
        {
            get
            {
                return CIP_IDs[3];
            }
        }

        /// <summary>
        /// Each ColumnVM first writes its staged visibility into its Column, then that Column is
        /// appended, so m_columns ends up in working order; for example, after moving C to the top
        /// of A, B, C the list becomes C, A, B.
        /// </summary>
        public void Commit()
        {
            m_columns.Clear();
            foreach (ColumnVM col_vm in WorkingColumns)
            {
                col_vm.CommitEdit();
                m_columns.Add(col_vm.DataModel);
            }

            Dirty = false;
        }

        private bool VerifyColumnIdSet()
        {
            return true;
        }

        /// <summary>
        /// Visibility edits on a ColumnVM do not set Dirty themselves, so this command is how the
        /// view marks the chooser as changed; it is created once and reused.
        /// </summary>
        public ICommand RaiseChangeEventCmd
        {
            get
            {
                if (null == m_raise_change)
                {
                    m_raise_change = new DelegateCommand<object>(
                        (p) =>
                        {
                            this.Dirty = true;
                        }
                     );
                }

                return m_raise_change;
            }
        }

        private void ShowHideAll(bool bShow)
        {
            // Dirty is set only if some column differed from the target; a visible required column
            // counts as differing when hiding even though its setter ignores the change, and when
            // nothing differs Dirty keeps its earlier value.
            bool dirty = false;
            foreach (ColumnVM col_vm in WorkingColumns)
            {
                if (col_vm.Visible != bShow)
                    dirty = true;
                col_vm.Visible = bShow;
            }

            if (dirty)
                this.Dirty = true;

            (ShowAllCommand as DelegateCommand<object>).RaiseCanExecuteChanged();
            (HideAllCommand as DelegateCommand<object>).RaiseCanExecuteChanged();
        }

        public ICommand ShowAllCommand
        {
            get
            {
                if (null == m_show_all)
                {
                    m_show_all = new DelegateCommand<object>(
                        (p) =>
                        {
                            ShowHideAll(true);
                        },
                        (p) =>
                        {
                            // Enabled while any column is hidden.
                            for (int i = 0; i < WorkingColumns.Count; ++i)
                                if (false == WorkingColumns[i].Visible)
                                    return true;
                            return false;
                        }
                     );
                }
                return m_show_all;
            }
        }

        public ICommand HideAllCommand
        {
            get
            {
                if (null == m_hide_all)
                {
                    m_hide_all = new DelegateCommand<object>(
                        (p) =>
                        {
                            ShowHideAll(false);
                        },
                        (p) =>
                        {
                            // Enabled while any visible column is not required, since required
                            // ones cannot be hidden.
                            for (int i = 0; i < WorkingColumns.Count; ++i)
                                if (true == WorkingColumns[i].Visible && false == WorkingColumns[i].Required)
                                    return true;
                            return false;
                        }
                     );
                }
                return m_hide_all;
            }
        }

        /// <summary>
        /// bForward means toward index 0, the move up direction; a column already at that end is
        /// left where it is and false is returned, though MoveColumns ignores the result.
        /// </summary>
        private bool MoveColumn(int itemIndex, bool bForward)
        {
            if (itemIndex == 0 && bForward)
                return false;

            if (itemIndex == (this.WorkingColumns.Count - 1) && !bForward)
                return false;

            if (bForward)
                WorkingColumns.Move(itemIndex, itemIndex - 1);
            else
                WorkingColumns.Move(itemIndex, itemIndex + 1);
            return true;
        }

        private int CompareColumnByIndex(ColumnVM x, ColumnVM y)
        {
            // Orders columns by their current position; both lookups are linear in the list
            // length.
            return WorkingColumns.IndexOf(x) - WorkingColumns.IndexOf(y);
        }

        private void MoveColumns(bool bForward)
        {
            // Moving up handles the topmost selected column first and moving down the bottommost
            // first, so each column steps into a slot its neighbour has already left; for A, B, C,
            // D with B and C selected, moving up gives B, A, C, D and then B, C, A, D.
            var selected_sorted = new List<ColumnVM>(SelectedColumns);
            selected_sorted.Sort(CompareColumnByIndex);

            if (!bForward)
                selected_sorted.Reverse();

            foreach (ColumnVM col in selected_sorted)
            {
                MoveColumn(WorkingColumns.IndexOf(col), bForward);
            }

            // Dirty is set even if no column moved.
            this.Dirty = true;
            (MoveUpCommand as DelegateCommand<object>).RaiseCanExecuteChanged();
            (MoveDownCommand as DelegateCommand<object>).RaiseCanExecuteChanged();
        }

        public ICommand MoveUpCommand
        {
            get
            {
                if (null == m_move_up)
                {
                    m_move_up = new DelegateCommand<object>(
                        (p) =>
                        {
                            MoveColumns(true);
                        },
                        (p) =>
                        {
                            // Short-circuiting keeps WorkingColumns[0] from being read when
                            // nothing is selected; the command is off once the first column is
                            // selected, which keeps a selected block at the top from being
                            // reordered among itself.
                            if (null != SelectedColumns && SelectedColumns.Count > 0 && false == SelectedColumns.Contains(WorkingColumns[0]))
                            {
                                return true;
                            }
                            return false;
                        }
                        );
                }

                return m_move_up;
            }
        }

        public ICommand MoveDownCommand
        {
            get
            {
                if (null == m_move_down)
                {
                    m_move_down = new DelegateCommand<object>(
                        (p) =>
                        {
                            MoveColumns(false);
                        },
                        (p) =>
                        {
                            // Same rule for the last column, so moving down is off while the
                            // bottom column is selected.
                            if (null != SelectedColumns && SelectedColumns.Count > 0 && false == SelectedColumns.Contains(WorkingColumns[WorkingColumns.Count - 1]))
                            {
                                return true;
                            }
                            return false;
                        }
                        );
                }

                return m_move_down;
            }
        }
    }
}
