/*
 * Builds and runs the file options dialog over a FileOptions object that the constructor creates
 * for the main document and that is deleted again when the dialog unloads. Orientation and
 * lighting tabs are added only for 3D models, and a data tools tab only when the security check
 * passes. Option edits are applied live through FileOptionsDialogVM. Pressing OK commits the data
 * tools changes and marks the dialog accepted. Any other close copies the saved original values
 * back into the view models, applies them and resets the modified state.
 */
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Roamer.Interop;
using Syncfusion.Data.Extensions;
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Pelvotor.Roamer.UI
{
    using LcUResource = PelvoTor.clr.LcUResource;
    using LcOpSecurity = PelvoTor.clr.LcOpSecurity;
    /// <summary>
    /// File options dialog.
    /// </summary>
    public partial class FileOptionsDialog : OKCancelDialog
    {
        public FileOptionsDialog()
        {
            FileOptions options = FileOptions.Create(Api.Application.MainDocument);
            VM = new FileOptionsDialogVM(options);

            // DataContext is set before InitializeComponent so the XAML bindings find the view
            // model as soon as they are created.
            DataContext = VM;

            Title = LcUResource.FindString("RoamerUI_UIString_FileOptions_Title", "File Options*");
            InitializeComponent();

            // The tabs are added after InitializeComponent because Tabs comes from the XAML. The
            // view model builds OrientationVM and LightingVM under the same 3D test, so both are
            // non-null here.
            if (options.GetIs3dModel())
            {
                // Add the orientation controls.
                TabItem orientation_tab = new TabItem();
                orientation_tab.Header = LcUResource.FindString("RoamerUI_UIString_FileOptions_OrientationTab", "Orientation*");
                orientation_tab.DataContext = VM.OrientationVM;

                FileOptionsOrientationPanel orientation_panel = new FileOptionsOrientationPanel();
                orientation_panel.DataContext = VM.OrientationVM;
                orientation_tab.Content = orientation_panel;

                Tabs.Items.Add(orientation_tab);

                // Add the lighting controls.
                TabItem lighting_tab = new TabItem();
                lighting_tab.Header = LcUResource.FindString("RoamerUI_UIString_FileOptions_LightingTab", "Lighting*");
                lighting_tab.DataContext = VM.LightingVM;

                FileOptionsLightingPanel lighting_panel = new FileOptionsLightingPanel();
                lighting_panel.DataContext = VM.LightingVM;
                lighting_tab.Content = lighting_panel;

                Tabs.Items.Add(lighting_tab);
            }

            // Add the data tools
            if (LcOpSecurity.Check("lcodpdbui"))
            {
                TabItem datatools_tab = new TabItem();
                datatools_tab.Header = LcUResource.FindString("RoamerUI_UIString_DataTools_FileOptionsTab", "DataTools*");
                m_datatools_tab_control = new DataToolsPropertiesControl();
                datatools_tab.Content = m_datatools_tab_control;
                m_datatools_tab_control.Initialize(Api.Application.MainDocument, this, false);

                Tabs.Items.Add(datatools_tab);
            }
        }

        // We keep a reference to the data tool tab control so we can commit data changes if OK Is chosen
        // but revert changes if cancel is pressed.
        DataToolsPropertiesControl m_datatools_tab_control;

        /// <summary>
        /// m_ok_pressed is read by the Unloaded handler; without it, every close would be treated
        /// as a cancel and the edits reverted.
        /// </summary>
        protected override void OnOK()
        {
            m_datatools_tab_control?.CommitChanges();
            m_ok_pressed = true;
        }

        bool m_ok_pressed;

        // Copy all writable properties of from to matching values in to.
        // Types of from and to must be the same.
        public void CopyProperties(object from, object to, Action<object, System.ComponentModel.PropertyChangedEventArgs> update_fn)
        {
            Type typeFrom = from.GetType();
            Type typeTo = to.GetType();
            if (typeFrom != typeTo)
            {
                // Weird.
                return;
            }

            // Only properties whose ToString text differs are set and reported. Fields are not
            // properties, so public fields such as FileOptionsOrientationVM.Options are left
            // alone. Example: an original CubeType of "hotspot" and a current one of "standard"
            // set CubeType back to "hotspot" and call update_fn with "CubeType".
            typeFrom.GetProperties().Where(p => p.CanWrite).ForEach(p =>
            {
                // fromP is the property on the target object; the value is read through p from the
                // source.
                PropertyInfo fromP = typeTo.GetProperty(p.Name);
                if (fromP.GetValue(to, null).ToString() != p.GetValue(from, null).ToString())
                {
                    fromP.SetValue(to, p.GetValue(from, null), null);
                    // update_fn is one of the view model's PropertyChanged handlers, so each
                    // restored property triggers its own ApplyOptions call; this dialog is passed
                    // as sender.
                    update_fn(this, new System.ComponentModel.PropertyChangedEventArgs(p.Name));
                }
            });
        }

        private void OKCancelDialog_Unloaded(object sender, RoutedEventArgs e)
        {
            // AbandonChanges runs on every close; when OK was pressed, it runs after
            // CommitChanges.
            m_datatools_tab_control?.AbandonChanges();
            // The view model's own handlers are detached first, so during the restore it applies
            // options only through the callbacks passed to CopyProperties.
            VM.UiUnloaded();

            if (!m_ok_pressed)
            {
                // These null checks mirror the 3D test: orientation and lighting view models exist
                // only for 3D models.
                if (VM.LightingVM != null)
                {
                    CopyProperties(VM.OriginalLightingVM, VM.LightingVM, VM.LightingVM_PropertyChanged);
                }
                if (VM.OrientationVM != null)
                {
                    CopyProperties(VM.OriginalOrientationVM, VM.OrientationVM, VM.OrientationVM_PropertyChanged);
                }
                CopyProperties(VM.OriginalPerformanceVM, VM.PerformanceVM, VM.PerformanceVM_PropertyChanged);

                // The modified state is reset after the restore so the reverted values are not
                // counted as changes.
                FileOptions.Get().ResetModifiedState();
            }
            // Runs on both the OK and cancel paths, pairing with FileOptions.Create in the
            // constructor.
            FileOptions.Delete();
        }

        public FileOptionsDialogVM VM { get; private set; }
    }
}
