/*
 * Singleton holder for the dockable find-comments pane. Registering creates the dock window with
 * its own fixed id and the "dlg_FIND" help topic, and the pane is created on demand. Unlike the
 * comments holder, it subscribes to nothing, because the pane clears its own results when the
 * document's models change.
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
    public class FindCommentsPanelHolder : WPFControlCreator
    {
        private static readonly Guid Id = Guid.Parse("318D5F29-8237-445e-8EE2-80778402E35D");
        public static readonly FindCommentsPanelHolder Instance = new FindCommentsPanelHolder();
        private FindCommentsPane window;

        public override void CreateDockWindow(NWForm mainWin)
        {
            base.CreateDockWindow(mainWin);
            base.Initialise(mainWin.CreateDockWindow(this, UIStrings.FindCommentsTitle, "FindComments", Id, true, true));
            ((IHelp)base.DockWindow).HelpID = "dlg_FIND";
        }

        protected override FrameworkElement CreateControl()
        {
            window = new FindCommentsPane();
            
            return window;
        }

        public FindCommentsPane GetWindow()
        {
            // Returns null until CreateControl has run, and afterwards the most recently created
            // pane.
            return window;
        }
    }
}
