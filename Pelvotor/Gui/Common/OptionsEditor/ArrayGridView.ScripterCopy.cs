/*
 * Wraps a WinForms DataGridView in a logical composite, docked to fill it, and exposes the grid
 * for callers to configure.
 */
using Autodesk.Pelvotor.Gui.Utilities;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    internal class ArrayGridView : Autodesk.Pelvotor.Gui.Logic.LogComposite
    {
        private System.Windows.Forms.DataGridView m_data_grid = new System.Windows.Forms.DataGridView();

        public ArrayGridView()
        {
            this.m_data_grid.Name = "m_data_grid";
            this.AddControl((System.Windows.Forms.Control)this.m_data_grid);
            this.Layout.AddControl((System.Windows.Forms.Control)this.m_data_grid).LayoutProperties.Dock = Autodesk.Pelvotor.Gui.Interface.DockPosition.Fill;
        }

        /// <summary>
        /// Returns the same grid instance created with the composite.
        /// </summary>
        public System.Windows.Forms.DataGridView GridView => this.m_data_grid;
    }
}
