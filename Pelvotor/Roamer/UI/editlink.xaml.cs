using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Roamer.Interop;

namespace Autodesk.Pelvotor.Roamer.UI
{
    /// <summary>
    /// Interaction logic for EditLink.xaml
    /// </summary>
    public partial class EditLink : OKCancelDialog, System.Windows.Markup.IComponentConnector
    {
        private EditLinkVM m_vm = null;
        private bool m_persist = false;
        internal System.Windows.Controls.TextBox NameBox;
        private bool _contentLoaded;

        internal EditLinkVM VM
        {
            get { return m_vm; }
        }

        /// <summary>
        /// Create a dialog for editing a new hyperlink on the given items.
        /// </summary>
        /// <param name="items"></param>
        /// <returns>The dialog which displays the link.</returns>
        public static EditLink ForNew(ModelItemCollection items)
        {
            return new EditLink(new EditLinkVM(items, null)) { m_persist = true, Title = UIStrings.AddLink, OKText = UIStrings.Create };
        }

        /// <summary>
        /// Create a dialog for creating, a new hyperlink on the given item.
        /// </summary>
        /// <param name="item"></param>
        /// <returns>The dialog which displays the link.</returns>
        public static EditLink ForAdd(ModelItem item)
        {
            ModelItemCollection items = new ModelItemCollection();
            items.Add(item);
            return new EditLink(new EditLinkVM(items, null)) { Title = UIStrings.AddLink, OKText = UIStrings.Create };
        }

        /// <summary>
        /// Create a dialog for editing an existing hyperlink.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="vm"></param>
        /// <param name="persist_changes"></param>
        /// <returns>The dialog which displays the link.</returns>
        internal static EditLink ForEdit(ModelItem item, LinkVM vm, bool persist_changes)
        {
            ModelItemCollection items = new ModelItemCollection();
            items.Add(item);
            return new EditLink(new EditLinkVM(items, vm)) { m_persist = persist_changes, Title = UIStrings.EditLink, OKText = UIStrings.Save };
        }


        private EditLink(EditLinkVM vm)
        {
            m_persist = false;
            m_vm = vm;
            this.DataContext = m_vm;
            //hack to get the pesky thing to lose it's height so it can size to content
            this.ContentRendered += FixHeight;
            InitializeComponent();
            CommandBindings.Add(new CommandBinding(AddAttachment, AddAttachPoint, m_vm.JustOneItem));
            CommandBindings.Add(new CommandBinding(ClearAttachments, m_vm.ClearAttachPoints, m_vm.HasAttachPoints));
        }

        /// <summary>
        /// Helper function to make a routed command that has a local name and is owned by EditLinks.
        /// </summary>
        /// <param name="cmdName"></param>
        /// <returns></returns>
        private static RoutedCommand MakeCommand(string cmdName)
        {
            return new RoutedCommand(cmdName, typeof(EditLinks));
        }

        //routed command bindings
        public static readonly RoutedCommand AddAttachment = MakeCommand("AddAttachment");
        public static readonly RoutedCommand ClearAttachments = MakeCommand("ClearAttachments");

        protected override void OnClosed(EventArgs e)
        {
            CommandBindings.Clear();
            DataContext = null;
            base.OnClosed(e);
        }

        private void FixHeight(object sender, EventArgs e)
        {
            this.ContentRendered -= FixHeight;
            this.MinHeight = this.ActualHeight;
            this.MaxHeight = this.ActualHeight;
        }

        private void AddAttachPoint(object sender, ExecutedRoutedEventArgs e)
        {
            m_vm.AddAttachmentPoint(this);
            e.Handled = true;
        }

        protected override void OnOK()
        {
            m_vm.Save(m_persist);
        }

        private void Browse(object sender, RoutedEventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = Links.BuildBrowseFilter();
            ofd.FilterIndex = 5;
            if (ofd.ShowDialog(this).GetValueOrDefault())
            {
                m_vm.URL = ofd.FileName;
            }
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Pelvotor;component/roamer/ui/editlink.xaml", System.UriKind.Relative);

            #line 1 "..\..\links\editlink.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);

            #line default
        }

        /// <summary>
        /// Connect
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    this.NameBox = ((System.Windows.Controls.TextBox)(target));
                    return;
                case 2:

                    #line 54 "..\..\links\editlink.xaml"
                    ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.Browse);

                    #line default
                    return;
            }
            this._contentLoaded = true;
        }
    }
}
