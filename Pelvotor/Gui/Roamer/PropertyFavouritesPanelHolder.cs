/*
 * Supplies the docked property-favourites panel as a single shared instance and keeps its open or
 * closed state in step with the EnableFavourites setting in both directions. A settings change
 * opens or closes the dock window, and opening or closing the dock window writes the setting back.
 * Its WPF view is built on demand in InitializeControl, over the view model shared with the
 * Properties panel.
 */
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Roamer.PropsPanel;
using static Autodesk.Pelvotor.Gui.Roamer.PropsPanel.Settings;
using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    public class PropertyFavouritesPanelHolder : IControlCreator
    {
        static public readonly PropertyFavouritesPanelHolder Instance = new PropertyFavouritesPanelHolder();

        private static readonly Guid Id = Guid.Parse("80AFF239-0A35-4FED-A978-BAFE96F5A0BE");

        private IDockWindow m_dockWindow;
        private System.Windows.Forms.Control m_control;
        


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

        private PropertyFavouritesPanelHolder()
        {
            // Subscribed once in the private constructor, so the static instance listens for as
            // long as it lives.
            TheSettings.PropertyChanged += TheSettings_PropertyChanged;
        }

        private void TheSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only EnableFavourites changes are acted on. Before the dock window exists, the
            // resulting Enabled assignment does nothing.
            if (e.PropertyName == nameof(TheSettings.EnableFavourites))
            {
                Enabled = TheSettings.EnableFavourites;
            }
        }

        System.Windows.Forms.Control IControlCreator.InitializeControl()
        {
            ElementHost host = new ElementHost();
            FavouritesUI uctrl = new FavouritesUI(PropertiesPanelHolder.PropertiesVM);
            host.AutoSize = true;
            host.Child = uctrl;

            host.CreateControl();

            m_control = host;
            return m_control;
        }


        void IControlCreator.Activate(bool isActive)
        {
        }


        public IDockWindow CreateDockWindow(MainWindow mainWin)
        {
            m_dockWindow = mainWin.CreateDockWindow(this, UIStrings.PropertyFavouritesTitle, "PropertyFavourites", Id, false, true);

            // Closing the window clears EnableFavourites. The settings handler then assigns
            // Enabled the state the window already has.
            m_dockWindow.ClosedChanged += ClosedChanged;
            return m_dockWindow;
        }

        private void ClosedChanged(DockWindowClosedArgs e)
        {
            TheSettings.EnableFavourites = !e.Closed;
        }
    }
}
