/*
 * Holds the view models for the file options dialog's performance, orientation and lighting tabs,
 * each built over part of one FileOptions object. The constructor creates the tab view models,
 * subscribes to their PropertyChanged events and keeps clones of them as they were on opening. The
 * orientation and lighting view models exist only for 3D models and stay null otherwise. Each
 * change in a tab reaches its handler, which calls that view model's ApplyOptions, so edits take
 * effect while the dialog is still open. FileOptionsDialog uses the Original clones to restore
 * values on cancel, after UiUnloaded has detached the handlers.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Roamer.Interop;
using Autodesk.RetouchManager.Models;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Roamer.UI
{
    /// <summary>
    /// A view model onto the file options dialog.
    /// </summary>
    public class FileOptionsDialogVM : BaseVM
    {
        public FileOptionsDialogVM(FileOptions options)
            : base("FileOptionsDialogVM")
        {
            PerformanceVM = new OdDisplayPerfsOptionsVM(options.m_od_options);
            PerformanceVM.PropertyChanged += PerformanceVM_PropertyChanged;
            if (options.GetIs3dModel())
            {
                OrientationVM = new FileOptionsOrientationVM(options);
                OrientationVM.PropertyChanged += OrientationVM_PropertyChanged;
                LightingVM = new RoamaOptionsPropertyVM(options.m_roama_options);
                LightingVM.PropertyChanged += LightingVM_PropertyChanged;

                // The clones are taken before any edit can happen, so they record the values at
                // opening; FileOptionsDialog copies them back when the dialog closes without OK.
                OriginalOrientationVM = (FileOptionsOrientationVM)OrientationVM.Clone();
                OriginalLightingVM = (RoamaOptionsPropertyVM)LightingVM.Clone();
                OriginalPerformanceVM = (OdDisplayPerfsOptionsVM)PerformanceVM.Clone();
            }
            else
            {
                OriginalPerformanceVM = (OdDisplayPerfsOptionsVM)PerformanceVM.Clone();
            }
        }

        public OdDisplayPerfsOptionsVM PerformanceVM { get; private set; }
        public FileOptionsOrientationVM OrientationVM { get; private set; }
        public RoamaOptionsPropertyVM LightingVM { get; private set; }

        /// <summary>
        /// OriginalOrientationVM and OriginalLightingVM stay null whenever the matching live view
        /// model is null; OriginalPerformanceVM is set in both constructor branches.
        /// </summary>
        public FileOptionsOrientationVM OriginalOrientationVM { get; private set; }
        public RoamaOptionsPropertyVM OriginalLightingVM { get; private set; }
        public OdDisplayPerfsOptionsVM OriginalPerformanceVM { get; private set; }

        /// <summary>
        /// FileOptionsDialog calls this before restoring values on cancel, and then calls the
        /// handlers below directly for each restored property. The null checks match the
        /// constructor, which leaves OrientationVM and LightingVM null for models that are not 3D.
        /// </summary>
        public void UiUnloaded()
        {
            PerformanceVM.PropertyChanged -= PerformanceVM_PropertyChanged;
            if (OrientationVM != null)
            {
                OrientationVM.PropertyChanged -= OrientationVM_PropertyChanged;
            }
            if (LightingVM != null)
            {
                LightingVM.PropertyChanged -= LightingVM_PropertyChanged;
            }
        }

        /// <summary>
        /// This handler and the two below are public so FileOptionsDialog can pass them to
        /// CopyProperties as the update callback when it restores values.
        /// </summary>
        public void PerformanceVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (VerboseNotificationEnabled)
            {
                System.Diagnostics.Debug.WriteLine("PerformanceVM_PropertyChanged");
            }
            PerformanceVM.ApplyOptions();
        }

        public void OrientationVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (VerboseNotificationEnabled)
            {
                System.Diagnostics.Debug.WriteLine("OrientationVM_PropertyChanged");
            }
            OrientationVM.ApplyOptions();

        }

        public void LightingVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (VerboseNotificationEnabled)
            {
                System.Diagnostics.Debug.WriteLine("LightingVM_PropertyChanged");
            }
            LightingVM.ApplyOptions();
        }
    }
}
