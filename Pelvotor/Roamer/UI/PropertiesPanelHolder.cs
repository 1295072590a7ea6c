/*
 * Supplies up to four dockable properties panes from one control-creator type. Four static
 * instances, with indices 1 to 4, each build their own PropertiesUI. A single CreateDockWindow
 * call registers the receiving instance and the three private ones with the main window. The index
 * decides the settings name, dock window name and title suffix, so each pane keeps its own
 * settings and identity.
 */
using Autodesk.Pelvotor.Gui.Generic;
using Autodesk.Pelvotor.Gui.Interface;
using System;
using System.Windows;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;
using Autodesk.Pelvotor.Roamer.UI.PropsPanel;

namespace Autodesk.Pelvotor.Roamer.UI
{
    public class PropertiesPanelHolder : WPFControlCreator
    {
        /// <summary>
        /// Only the first instance is public; the other three are reached only through
        /// CreateDockWindow.
        /// </summary>
        public static readonly WPFControlCreator Instance = new PropertiesPanelHolder(1);
        private static readonly PropertiesPanelHolder Instance2 = new PropertiesPanelHolder(2);
        private static readonly PropertiesPanelHolder Instance3 = new PropertiesPanelHolder(3);
        private static readonly PropertiesPanelHolder Instance4 = new PropertiesPanelHolder(4);

        private PropertiesPanelHolder(int idx)
        {
            m_idx = idx;
        }

        protected override FrameworkElement CreateControl()
        {
            var name = "PropsPanel";
            // Index 1 keeps the plain name and later indices append their number, so index 3 gives
            // "PropsPanel3".
            if (m_idx > 1)
                name += m_idx;
            return new PropertiesUI(new PropertiesVM(new Settings(name)), m_win);
        }

        public override void CreateDockWindow(NWForm mainWin)
        {
            // The receiving instance gets the plain title and Id. The others get a numbered title
            // and their own fixed id, and are registered in the order 4, 3, 2.
            CreateDockWindowInternal(mainWin, UIStrings.PropertiesTitle, Id);
            Instance4.CreateDockWindowInternal(mainWin, UIStrings.PropertiesTitle + " 4", Id4);
            Instance3.CreateDockWindowInternal(mainWin, UIStrings.PropertiesTitle + " 3", Id3);
            Instance2.CreateDockWindowInternal(mainWin, UIStrings.PropertiesTitle + " 2", Id2);
        }

        private void CreateDockWindowInternal(NWForm mainWin, string title, Guid id)
        {
            // The main window is stored here because CreateControl passes it to PropertiesUI.
            m_win = mainWin;
            var name = "Properties";
            if (m_idx > 1)
                name += m_idx;
            Initialise(mainWin.CreateDockWindow(this, title, name, id, false, true));
            ((IHelp)DockWindow).HelpID = "dlg_PROPERTIES_WND";
        }

        private static readonly Guid Id = Guid.Parse("5449343B-2B07-4898-BDDE-54C73256D4AA");
        private static readonly Guid Id2 = Guid.Parse("6D4A52DE-8810-4912-9EB3-63C70A81975D");
        private static readonly Guid Id3 = Guid.Parse("4EEDE274-0F92-4FA4-BD3E-1B99FA7DEF79");
        private static readonly Guid Id4 = Guid.Parse("7EB6150D-B312-42AB-AE51-179C2E078A3F");
        private NWForm m_win;
        private int m_idx;
    }
}
