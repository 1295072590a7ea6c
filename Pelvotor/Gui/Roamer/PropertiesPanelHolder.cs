/*
 * Supplies the docked Properties panel as a single shared instance. CreateDockWindow registers the
 * panel with the main window, which later calls InitializeControl through IControlCreator to build
 * a WPF properties view hosted in a Windows Forms ElementHost. The static PropertiesVM is also the
 * data source of the favourites panel, whose dock window is created in the same call.
 */
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Roamer.PropsPanel;
using System;
using System.Windows.Controls;
using System.Windows.Forms.Integration;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    public class PropertiesPanelHolder : IControlCreator
    {
        static public readonly PropertiesPanelHolder Instance = new PropertiesPanelHolder();
        /// <summary>
        /// The one view model shared by this panel and the favourites panel, so both views show the
        /// same properties state.
        /// </summary>
        static public readonly PropertiesVM PropertiesVM = new PropertiesVM();

        private static readonly Guid Id = Guid.Parse("5449343B-2B07-4898-BDDE-54C73256D4AA");

        private MainWindow m_win;
        private IDockWindow m_dockWindow;
        private System.Windows.Forms.Control m_control;


        /// <summary>
        /// True only when the dock window exists and is open. Setting it before CreateDockWindow
        /// has no effect.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return m_dockWindow != null && !m_dockWindow.Closed;
            }
            set
            {
                if (m_dockWindow != null)
                {
                    m_dockWindow.Closed = !value;
                }
            }
        }

        System.Windows.Forms.Control IControlCreator.Control
        {
            get { return m_control; }
        }

        bool IControlCreator.Initialized
        {
            get { return m_control != null; }
        }

        private PropertiesPanelHolder()
        {
        }

        System.Windows.Forms.Control IControlCreator.InitializeControl()
        {
            ElementHost host = new ElementHost();

            // Uses the main window stored by CreateDockWindow, so that call must come before the
            // control is built.
            PropertiesUI uctrl = new PropertiesUI(PropertiesVM, m_win);

            host.AutoSize = true;
            host.Child = uctrl;
            
            // Builds the host control, including its handle, before it is handed back.
            host.CreateControl();

            m_control = host;
            return m_control;
        }


        void IControlCreator.Activate(bool isActive)
        {
        }


        public IDockWindow CreateDockWindow(MainWindow mainWin)
        {
            m_win = mainWin;
            m_dockWindow = mainWin.CreateDockWindow(this, Autodesk.Pelvotor.Roamer.UI.UIStrings.PropertiesTitle, WindowType.Properties.ToString(), Id, false, true);

            // Creating the Properties dock window also creates the favourites dock window, so a
            // caller needs only this one call.
            PropertyFavouritesPanelHolder favs = PropertyFavouritesPanelHolder.Instance;
            favs.CreateDockWindow(mainWin);

            return m_dockWindow;
        }

        
    }
}
