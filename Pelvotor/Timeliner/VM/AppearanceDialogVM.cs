using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Timeliner;
using Autodesk.Pelvotor.Gui.Common.VM;
using Microsoft.Practices.Prism.Commands;

namespace Autodesk.Pelvotor.Timeliner.VM
{
    /// <summary>
    /// The appearance definitions dialog: editable copies of the document's simulation appearances (name,
    /// colour, transparency); accepting writes the copies back (changed, added and deleted ones).
    /// </summary>
    public class AppearanceDialogVM : BaseVM, IModalAcceptCancelVM
    {
        /// <summary>
        /// Holds the dialog's copies, so new names are made unique against what the dialog lists
        /// rather than against the document.
        /// </summary>
        private class Names : NameVMContainer
        {
            private readonly ObservableCollection<NameBaseVM> m_names = new ObservableCollection<NameBaseVM>();

            public override ObservableCollection<NameBaseVM> NameObjects
            {
                get { return m_names; }
            }
        }

        private readonly Names m_names = new Names();
        private ICommand m_add;
        private ICommand m_delete;

        public AppearanceDialogVM()
            : base("AppearanceDialogVM")
        {
            Appearances = new ObservableCollection<SimulationAppearanceVM>();
        }

        public ObservableCollection<SimulationAppearanceVM> Appearances { get; private set; }

        public SimulationAppearanceVM SelectedAppearance { get; set; }

        public event EventHandler<EventArgs> IsAcceptingEnabledChanged;

        /// <summary>Loads copies of the document's appearances.</summary>
        public void OnDialogShowing(object param)
        {
            // Both lists are cleared so a reopened dialog starts again from the document, and
            // earlier unaccepted edits are dropped.
            Appearances.Clear();
            m_names.NameObjects.Clear();
            int index = 0;
            foreach (var appearance in Application.MainDocument.GetTimeliner().SimulationAppearances)
            {
                // Each copy carries its position in the document's list; a new appearance carries
                // -1 instead.
                Add(new SimulationAppearanceVM(appearance, m_names, index++));
            }
        }

        /// <summary>
        /// Appearances and the name list must stay in step; DeleteAppearance removes from both.
        /// </summary>
        private void Add(SimulationAppearanceVM vm)
        {
            Appearances.Add(vm);
            m_names.NameObjects.Add(vm);
        }

        public bool IsAcceptingEnabled(object param)
        {
            return true;
        }

        /// <summary>Writes the copies back: deleted appearances go, edited ones replace theirs, new ones are added.</summary>
        public void OnDialogAccepted(object param)
        {
            var doc_tl = Application.MainDocument.GetTimeliner();
            var kept = Appearances.Where(a => a.OriginalIndex >= 0).Select(a => a.OriginalIndex).ToList();
            // Removes from the end, so a removal never shifts an index that is still to be
            // checked.
            for (int index = doc_tl.SimulationAppearances.Count - 1; index >= 0; index--)
            {
                if (!kept.Contains(index))
                {
                    doc_tl.SimulationAppearanceRemoveAt(index);
                }
            }
            // Survivors keep their relative order, so an original index's rank in the sorted list
            // is its new position. With four appearances and index 1 deleted, kept is [0, 2, 3]
            // and original 2 now sits at 1.
            kept.Sort();
            foreach (var appearance in Appearances)
            {
                if (appearance.OriginalIndex >= 0)
                {
                    doc_tl.SimulationAppearanceReplaceWithCopy(kept.IndexOf(appearance.OriginalIndex), appearance.EditableCopy);
                }
                else
                {
                    // New appearances go at the end, in dialog order.
                    doc_tl.SimulationAppearanceAddCopy(appearance.EditableCopy);
                }
            }
        }

        public void OnDialogCancelled(object param)
        {
        }

        public ICommand AddAppearance => m_add ?? (m_add = new DelegateCommand<object>(
            p =>
            {
                var appearance = new SimulationAppearance();
                appearance.DisplayName = m_names.CreateNewName(TimelinerDockPanePlugin.MyPlugin.GetStringSafe("APPEARANCE_NEW"));
                appearance.Color = new Autodesk.Pelvotor.Api.Color(0.5, 0.5, 0.5);
                Add(new SimulationAppearanceVM(appearance, m_names, -1));
            }));

        public ICommand DeleteAppearance => m_delete ?? (m_delete = new DelegateCommand<object>(
            p =>
            {
                if (SelectedAppearance != null)
                {
                    // Taking it out of the name list frees its name for the next new appearance.
                    m_names.NameObjects.Remove(SelectedAppearance);
                    Appearances.Remove(SelectedAppearance);
                    SelectedAppearance = null;
                }
            }));
    }
}
