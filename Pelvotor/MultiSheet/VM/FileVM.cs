// The program's own missing class FileVM (no file held it), written from its caller (MultiSheetVM): the
// document's file in the sheet browser, with a row (SheetVM) per sheet of the document, in its order, the
// current sheet's row active; it tells when a row is selected or unselected (SheetSelectedChanged, the row
// as sender).
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common.VM;

namespace Autodesk.Pelvotor.MultiSheet.VM
{
    public class FileVM : BaseVM
    {
        public event EventHandler SheetSelectedChanged;

        internal FileVM(DocumentInfo doc_info) : base("FileVM")
        {
            SheetCollection = new ObservableCollection<SheetVM>();
            SheetCollection.CollectionChanged += OnSheetCollectionChanged;
            foreach (SheetInfo sheet in doc_info.Children)
            {
                SheetVM svm = new SheetVM(sheet);
                svm.IsActive = sheet.Id == doc_info.CurrentSheetId;
                SheetCollection.Add(svm);
            }
        }

        public ObservableCollection<SheetVM> SheetCollection { get; private set; }

        /// <summary>Unhooks and drops the rows.</summary>
        internal void ReleaseSheetCollection()
        {
            foreach (SheetVM svm in SheetCollection)
            {
                svm.IsSelectedChanged -= OnSheetSelectedChanged;
            }
            SheetCollection.CollectionChanged -= OnSheetCollectionChanged;
            SheetCollection.Clear();
        }

        private void OnSheetCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (SheetVM svm in e.OldItems)
                {
                    svm.IsSelectedChanged -= OnSheetSelectedChanged;
                }
            }
            if (e.NewItems != null)
            {
                foreach (SheetVM svm in e.NewItems)
                {
                    svm.IsSelectedChanged += OnSheetSelectedChanged;
                }
            }
        }

        private void OnSheetSelectedChanged(object sender, EventArgs e)
        {
            if (SheetSelectedChanged != null)
            {
                SheetSelectedChanged(sender, e);
            }
        }
    }
}
