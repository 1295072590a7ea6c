using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Roamer.Interop;

namespace Autodesk.Pelvotor.Roamer.UI
{
    /// <summary>
    /// View model for the EditLink dialog.
    /// Holds a temporary copy of a Hyperlink with bindable properties
    /// Provides commands the user can use to modify the link.
    /// </summary>
    internal class EditLinkVM : BaseVM
    {
        private ModelItemCollection m_items;
        private LinkVM m_original_link;
        private Hyperlink m_link;

        //properties in two groups: those that are stored in the Pelvotor Hyperlink,
        ///and those that come from elsewhere..
        private string m_name;
        private string m_url;
        private NamedConstant m_category;

        private String m_category_name;
        private NamedConstantCollection m_cats;

        public LinkVM OriginalLink
        {
            get { return m_original_link; }
        }

        public Hyperlink Link
        {
            get { return m_link; }
        }

        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
                OnPropertyChanged("Name");
                OnPropertyChanged("IsComplete");
            }
        }

        public string URL
        {
            get
            {
                return m_url;
            }
            set
            {
                m_url = value;
                OnPropertyChanged("URL");
                OnPropertyChanged("IsComplete");
            }
        }

        /// <summary>
        /// The 'Category'. Strictly this is a NamedConstant exposed by
        /// the Hyperlink object, but that thing is a constant with no
        /// UI so doesn't really gel with WPF. The editor wants to bind
        /// with combo-box to provide the user with a list of options,
        /// but what we bind has to be a managed wrapper.
        /// </summary>
        public NamedConstant Category
        {
            get
            {
                return m_category;
            }
            set
            {
                //rebuild category list if the user selects the "..." option
                if (value?.DisplayName == "...")
                {
                    // The "..." entry must not become the value. The rebuild is posted to the
                    // dispatcher because changing the bound list and selection inside the combo
                    // box's own setter call would be overridden by the ongoing binding update.
                    System.Windows.Application.Current.MainWindow.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        NamedConstant old_cat = m_category;
                        // false differs from the initial load in CategoryList, which passes true;
                        // the list is rebuilt in place.
                        m_cats = Links.GetCategories(Autodesk.Pelvotor.Api.Application.MainDocument, m_items.First, false);
                        OnPropertyChanged("Category");
                        OnPropertyChanged("CategoryList");
                        if (old_cat != null)
                        {
                            // Reselects by display name, since rebuilt list entries are new
                            // objects; if the name is gone this yields null.
                            this.Category = m_cats.FirstOrDefault(c => c.DisplayName == old_cat.DisplayName);
                        }
                        else
                        {
                            // An empty rebuilt list leaves Category null.
                            this.Category = m_cats.FirstOrDefault();
                        }
                    }));
                    return;
                }
                m_category = value;
                OnPropertyChanged("Category");
            }
        }

        public string CategoryName
        {
            get
            {
                return m_category_name;
            }
            set
            {
                m_category_name = value;
                OnPropertyChanged("CategoryName");
                OnPropertyChanged("IsComplete");
            }
        }

        public NamedConstantCollection CategoryList
        {
            get
            {
                // Loaded lazily on first access; the constructor's call to it for a new link
                // triggers this load.
                if (m_cats == null)
                {
                    //get the list of categories for the item
                    m_cats = Links.GetCategories(Autodesk.Pelvotor.Api.Application.MainDocument, m_items.First, true);
                }
                return m_cats;
            }
        }

        /// <summary>
        /// Number of hyperlink attachment points.
        /// </summary>
        public int AttachmentPoints
        {
            get
            {
                if (m_link != null)
                {
                    return Links.GetNumberAttachmentPoints(m_link);
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// True iff name or URL has a valid entry and the category name is set.
        /// </summary>
        public bool IsComplete
        {
            get
            {
                // Example: name blank, address "x", category "Web" is complete; name and address
                // both blank is never complete.
                return (!string.IsNullOrWhiteSpace(Name) || !string.IsNullOrWhiteSpace(URL)) && !string.IsNullOrWhiteSpace(CategoryName);
            }
        }

        /// <summary>
        /// With a null link a brand new empty Hyperlink is edited; otherwise a copy is edited so
        /// Cancel leaves the model untouched.
        /// </summary>
        public EditLinkVM(ModelItemCollection items, LinkVM link) :
            base("EditLinkVM")
        {
            m_items = items;
            m_original_link = link;
            if (m_original_link != null)
            {
                //begin by editing a copy of the actual hyperlink on the model
                m_link = Links.Copy(m_original_link.Link);
                m_name = link.Name;
                m_url = link.URL;
                m_category = Links.GetCategory(m_original_link.Link);
            }
            else
            {
                //prepare a brand new hyperlink object
                m_link = new Hyperlink("", "");
                // Defaults to the first category, or null if the item has none.
                m_category = CategoryList.FirstOrDefault();
            }
            //show the name of the chosen category
            CategoryName = m_category?.DisplayName;

        }

        //commands

        public void JustOneItem(object sender, CanExecuteRoutedEventArgs e)
        {
            // Attachment points are picked on a single item; with several items the command is
            // disabled.
            e.CanExecute = m_items.Exactly(1);
            e.Handled = true;
        }

        public void HasAttachPoints(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = AttachmentPoints > 0;
            e.Handled = true;
        }

        public void ClearAttachPoints(object sender, ExecutedRoutedEventArgs e)
        {
            ClearAttachmentPoints();
            e.Handled = true;
        }


        public void AddAttachmentPoint(Window w)
        {
            WindowInteropHelper h = new WindowInteropHelper(w);
            foreach (var item in m_items)
            {
                // The owner handle is forced to exist so the picking interaction can be parented
                // to this window even before it is shown.
                Links.AddAttachmentPoint(h.EnsureHandle(), Autodesk.Pelvotor.Api.Application.MainDocument, item, this.Link);
            }
            //update binding with current number of attachment points
            OnPropertyChanged("AttachmentPoints");
        }

        public void ClearAttachmentPoints()
        {
            Links.ClearAttachmentPoints(m_link);
            //update binding with current number of attachment points
            OnPropertyChanged("AttachmentPoints");
        }


        /// <summary>
        ///  Save our copy of the Hyperlink's custom string back to the model item.
        /// </summary>
        public void Save(bool persist)
        {
            //if the current category is null and we have a category name, create a category.
            if (Category == null && !string.IsNullOrWhiteSpace(CategoryName))
            {
                // A typed category name with no matching entry becomes a new category.
                Category = new NamedConstant(CategoryName);
            }

            Links.Update(m_link, Name, URL, Category);
            if (persist)
            {
                foreach (var item in m_items)
                {
                    var hyperlinks = Autodesk.Pelvotor.Api.Application.MainDocument.Hyperlinks.GetHyperlinks(item);
                    HyperlinkCollection new_hyperlinks = new HyperlinkCollection();
                    new_hyperlinks.AddRange(hyperlinks);
                    // Matching by identity keeps the edited link at its original position; if it
                    // was removed meanwhile it is appended instead.
                    if (m_original_link != null && new_hyperlinks.Contains(m_original_link.Link))
                    {
                        //update the storage with our editted copy
                        int index = new_hyperlinks.IndexOf(m_original_link.Link);
                        new_hyperlinks.RemoveAt(index);
                        new_hyperlinks.Insert(index, m_link);
                    }
                    else
                    {
                        //add our hyperlink as a new link at the end
                        new_hyperlinks.Add(m_link);
                    }
                    // Writes back the full list for each item; with several items the same
                    // Hyperlink object is added to each.
                    Autodesk.Pelvotor.Api.Application.MainDocument.Hyperlinks.SetHyperlinks(item, new_hyperlinks);
                }
            }
        }
    }
}
