/*
 * Creator for the saved-measurements dock window. Its panel binds to MeasurePanelHolder's shared
 * view model instead of having one of its own. Creating the window also registers
 * "MeasurePanel.SavedItem" with MeasurePanelSavedItems.NewItem, which is the command MeasurePanel
 * runs after a save. MeasurePanelHolder.CreateDockWindow calls this class's CreateDockWindow.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Generic;
using Autodesk.Pelvotor.Gui.Roamer;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    using static Autodesk.Pelvotor.Gui.Generic.WPFControlCreator;

    public class MeasurePanelItemsHolder : WPFControlCreator
    {
        /// <summary>
        /// Typed as WPFControlCreator, so callers see only the base members.
        /// </summary>
        public static readonly WPFControlCreator Instance = new MeasurePanelItemsHolder();
        private static readonly Guid Id = new Guid("3F3EF277-3B3E-4DB4-A52B-54A056391F03");

        private MeasurePanelItemsHolder()
        {
        }

        protected override FrameworkElement CreateControl()
        {
            var panel = new MeasurePanelSavedItems();
            panel.DataContext = MeasurePanelHolder.Instance.VM;
            return panel;
        }

        public override void CreateDockWindow(NWForm mainWin)
        {
            base.CreateDockWindow(mainWin);
            Initialise(mainWin.CreateDockWindow(this, Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("RoamerGUI_MeasureToolsItems_Title"), WindowType.Measure.ToString(), Id, false, true));
            // Binds the command name to the routed command that the saved-items panel handles in
            // HighlightNewItem.
            mainWin.RegisterCommand("MeasurePanel.SavedItem", MeasurePanelSavedItems.NewItem, null, this);
        }

    }
}
