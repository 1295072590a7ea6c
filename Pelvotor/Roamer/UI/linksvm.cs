/*
 * Edits the hyperlink list of one model item in the main document. The constructor loads the
 * item's links into LinkVM wrappers. The command handlers add, replace, delete, reorder and open
 * links in the Links collection, and the CanExecute handlers keep reordering within the list's
 * bounds. Nothing reaches the document until Save, which writes the whole list in its current
 * order, or deletes the item's links when the list is empty.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Roamer.Interop;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace Autodesk.Pelvotor.Roamer.UI
{
    /// <summary>
    /// A view model onto the hyperlinks of a model item
    /// </summary>
    internal class LinksVM : BaseVM
    {
        public LinksVM(ModelItem item)
            : base("LinksVM")
        {
            Autodesk.Pelvotor.Api.Document _doc = Autodesk.Pelvotor.Api.Application.MainDocument;

            m_item = item;
            HyperlinkCollection link_col = _doc.Hyperlinks.GetHyperlinks(item);

            Links = new ObservableCollection<LinkVM>(from l in link_col
                                                     select new LinkVM(l));
        }

        /// <summary>
        /// A link with no OriginalLink is new and is appended. An edited link replaces its original
        /// in place: with links A, B, C, editing B removes index 1 and inserts the new wrapper
        /// there. If the original is no longer in the list, the edited link is appended instead.
        /// </summary>
        internal void Update(EditLinkVM link)
        {
            if (link.OriginalLink == null)
            {
                Links.Add(new LinkVM(link.Link));
                return;
            }

            int index = Links.IndexOf(link.OriginalLink);
            if (index >= 0)
            {
                Links.RemoveAt(index);
                Links.Insert(index, new LinkVM(link.Link));
            }
            else
            {
                Links.Add(new LinkVM(link.Link));
            }
        }

        /// <summary>
        /// A null item saves nothing. The list order is kept, so the link MakeDefault moved to
        /// index 0 is written first.
        /// </summary>
        public void Save()
        {
            Autodesk.Pelvotor.Api.Document doc = Autodesk.Pelvotor.Api.Application.MainDocument;

            if (m_item == null)
            {
                return;
            }
            else if (Links.Any())
            {
                HyperlinkCollection links = new HyperlinkCollection();
                links.AddRange(from l in Links
                               select l.Link);
                doc.Hyperlinks.SetHyperlinks(m_item, links);
            }
            else
            {
                doc.Hyperlinks.DeleteHyperlinks(m_item);
            }
        }

        internal void OpenURL(object sender, ExecutedRoutedEventArgs e)
        {
            // Uses CurrentLink, which HasCurrentOnly requires to be non-null.
            Interop.Links.ShellExecute(CurrentLink.Link, Autodesk.Pelvotor.Api.Application.MainDocument, m_item);
            e.Handled = true;
        }

        internal void DeleteSelected(object sender, ExecutedRoutedEventArgs e)
        {
            // The selection is copied to a list first, so removing links does not change the
            // sequence being enumerated.
            foreach (LinkVM link in SelectedLinks.Cast<LinkVM>().ToList())
            {
                Links.Remove(link);
            }
            e.Handled = true;
        }

        internal void HasCurrentOnly(object sender, CanExecuteRoutedEventArgs e)
        {
            // Requires a current link together with the Exactly(1) test on the selection; the
            // reorder CanExecute handlers build on this check.
            e.CanExecute = CurrentLink != null && SelectedLinks.Exactly(1);
            e.Handled = true;
        }

        internal void HasSelection(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = SelectedLinks.Any();
            e.Handled = true;
        }

        internal void MakeDefault(object sender, ExecutedRoutedEventArgs e)
        {
            LinkVM current = CurrentLink;
            // Moves the current link to index 0, then sets CurrentLink again so its change
            // notification is raised after the move.
            Links.Remove(current);
            Links.Insert(0, current);
            CurrentLink = current;
            e.Handled = true;
        }

        internal void CanMakeDefault(object sender, CanExecuteRoutedEventArgs e)
        {
            HasCurrentOnly(sender, e);
            // Disabled when the current link is already first.
            e.CanExecute = e.CanExecute && Links.IndexOf(CurrentLink) != 0;
            e.Handled = true;
        }

        internal void MoveUp(object sender, ExecutedRoutedEventArgs e)
        {
            LinkVM current = CurrentLink;
            int oldindex = Links.IndexOf(current);
            // CanMoveUp keeps the current link off index 0, so oldindex - 1 is at least 0. With A,
            // B, C and C current, removing index 2 and inserting at 1 gives A, C, B.
            Links.RemoveAt(oldindex);
            Links.Insert(oldindex - 1, current);
            CurrentLink = current;
            e.Handled = true;
        }

        internal void CanMoveUp(object sender, CanExecuteRoutedEventArgs e)
        {
            HasCurrentOnly(sender, e);
            e.CanExecute = e.CanExecute && Links.FirstOrDefault() != CurrentLink;
            e.Handled = true;
        }

        internal void MoveDown(object sender, ExecutedRoutedEventArgs e)
        {
            LinkVM current = CurrentLink;
            int oldindex = Links.IndexOf(current);
            // CanMoveDown keeps the current link off the last index, so oldindex + 1 is still a
            // valid insert position after the removal. With A, B, C and A current, the result is
            // B, A, C.
            Links.RemoveAt(oldindex);
            Links.Insert(oldindex + 1, current);
            CurrentLink = current;
            e.Handled = true;
        }

        internal void CanMoveDown(object sender, CanExecuteRoutedEventArgs e)
        {
            HasCurrentOnly(sender, e);
            e.CanExecute = e.CanExecute && Links.LastOrDefault() != CurrentLink;
            e.Handled = true;
        }

        public ObservableCollection<LinkVM> Links { get; private set; }

        #region members

        private ModelItem m_item;
        public ModelItem Item
        { get { return m_item; } }

        private LinkVM m_current;
        public LinkVM CurrentLink
        {
            get
            {
                return m_current;
            }
            set
            {
                m_current = value;
                OnPropertyChanged("CurrentLink");
            }
        }

        /// <summary>
        /// Typed as object, so the handlers cast its items to LinkVM. It starts empty, which
        /// disables the selection commands.
        /// </summary>
        public ObservableCollection<object> SelectedLinks { get; set; } = new ObservableCollection<object>();

        #endregion
    }
}
