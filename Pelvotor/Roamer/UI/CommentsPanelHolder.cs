/*
 * Singleton holder for the dockable comments pane. Registering creates the dock window with a
 * fixed id and help topic, and the pane control is created on demand. Once the control exists, it
 * subscribes to the document's CurrentComments.Changed event. On each change it swaps in a newly
 * built CommentsPaneVM, so the list is rebuilt from the document rather than updated item by item.
 */
using System;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Dock;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Generic;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;
using System.Windows;

namespace Autodesk.Pelvotor.Roamer.UI
{
    public class CommentsPanelHolder : WPFControlCreator
    {
        /// <summary>
        /// Fixed identifier passed to CreateDockWindow for this pane.
        /// </summary>
        private static readonly Guid Id = Guid.Parse("525BAF9C-7E49-4600-9BC8-6ED7F08475C2");
        public static readonly CommentsPanelHolder Instance = new CommentsPanelHolder();
        private CommentsPane window;

        public override void CreateDockWindow(NWForm mainWin)
        {
            base.CreateDockWindow(mainWin);
            base.Initialise(mainWin.CreateDockWindow(this, UIStrings.CommentsTitle, "Comments", Id, false, true));
            ((IHelp)base.DockWindow).HelpID = "dlg_COMMENTS";
        }

        protected override FrameworkElement CreateControl()
        {
            window = new CommentsPane();
            // A subscription is added on each control creation, and the handler always updates the
            // most recently created window.
            Autodesk.Pelvotor.Api.Application.MainDocument.CurrentComments.Changed += OnCurrentCommentsChanged;

            return window;
        }

        private void OnCurrentCommentsChanged(object sender, EventArgs e)
        {
            window.DataContext = new CommentsPaneVM();
        }
    }
}
