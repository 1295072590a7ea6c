/*
 * Whenever a StepResourceEditorVM becomes the data context, this moves the view model's
 * EditMasterResourceDialogHost into this editor's root panel. If a Grid still holds the host, it
 * is removed from that Grid first, because a WPF element can have only one parent.
 */
using Autodesk.Pelvotor.TakeoffPlugin.VM;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
    /// <summary>
    /// Interaction logic for StepResourceEditor.xaml
    /// </summary>
    public partial class StepResourceEditor
    {
        public StepResourceEditor()
        {
            this.InitializeComponent();

            this.DataContextChanged += new System.Windows.DependencyPropertyChangedEventHandler(StepResourceEditor_DataContextChanged);

        }

        private void StepResourceEditor_DataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // Any other new value, including null, leaves the panel unchanged.
            if (e.NewValue is StepResourceEditorVM oWorkbookVM)
            {
                if (oWorkbookVM.EditMasterResourceDialogHost.Parent is Grid oGrid)
                {
                    oGrid.Children.Remove(oWorkbookVM.EditMasterResourceDialogHost);
                }

                m_root_panel.Children.Add(oWorkbookVM.EditMasterResourceDialogHost);
            }
        }
    }
}
