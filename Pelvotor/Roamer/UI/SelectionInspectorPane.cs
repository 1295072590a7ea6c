// The program's own class SelectionInspectorPane (named by ViewCommands' RoamerGUI_SelectionInspector
// toggle; no file holds it), written after the other panel holders (CommentsPanelHolder): the dock window
// of the selection inspector, 010's view (SelectionInspectorWin) over 030's view model.
using System;
using System.Windows;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Generic;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Roamer.UI.SelectionInspector;
using Autodesk.Pelvotor.SelectionInspector.VM;

namespace Autodesk.Pelvotor.Roamer.UI
{
    public class SelectionInspectorPane : WPFControlCreator
    {
        private static readonly Guid Id = Guid.Parse("6C1F4A52-3B8E-4D7A-9E21-5A0C7D3B9F14");
        public static readonly SelectionInspectorPane Instance = new SelectionInspectorPane();
        private SelectionInspectorWin window;

        public override void CreateDockWindow(NWForm mainWin)
        {
            base.CreateDockWindow(mainWin);
            base.Initialise(mainWin.CreateDockWindow(this,
                PelvoTor.clr.LcUResource.FindString("RoamerGUI_SelectionInspector", "Selection Inspector*"),
                "SelectionInspector", Id, false, true));
        }

        protected override FrameworkElement CreateControl()
        {
            // The view model follows the selection while the pane exists.
            window = new SelectionInspectorWin();
            window.DataContext = new SelectionInspectorVM { EnableUpdating = true };
            return window;
        }
    }
}
