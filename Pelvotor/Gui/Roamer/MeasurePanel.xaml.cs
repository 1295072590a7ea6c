/*
 * Code-behind for the measure panel: it copies a measured start point, end point, difference or
 * any bound value to the clipboard as text, with or without units as the view model's
 * CopyWithUnits flag says, and saves the current measurement into the view model's saved list
 * under a generated name. The view model is taken from DataContext whenever that changes, so most
 * handlers need a MeasurePanelVM to be assigned before they run. Loading subscribes the view model
 * to unit changes and the panel to model collection changes, and unloading removes both; the saved
 * list is cleared when the main document becomes clear.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Roamer;

using Point3D = Autodesk.Pelvotor.Gui.Common.Point3DUnitVm;
using Vector3D = Autodesk.Pelvotor.Gui.Common.Vector3DUnitVm;
using MultiVector3D = Autodesk.Pelvotor.Gui.Common.Vector3DListUnitVm;
using PointMore = Autodesk.Pelvotor.Gui.Roamer.PointInfoExtraVM;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    using PelvoTor.clr;
    using Autodesk.Pelvotor.Api.Interop;
    public partial class MeasurePanel : UserControl
    {
        /// <summary>
        /// Set by the DataContext handler registered in the constructor; it is null whenever the
        /// context is not a MeasurePanelVM.
        /// </summary>
        private MeasurePanelVM m_data;
        /// <summary>
        /// Pre-incremented before use, so the first measurement saved from this panel is numbered
        /// 1, the next 2, and so on.
        /// </summary>
        private uint m_new_measurement_uid = 0;

        public MeasurePanel()
        {
            // Registered before InitializeComponent, so a DataContext assigned while the XAML
            // loads is also captured.
            DataContextChanged += (s, e) =>
            {
                m_data = DataContext as MeasurePanelVM;
            };
            InitializeComponent();
        }

        /// <summary>
        /// Puts X, Y and Z into the localized template, with a default pattern passed along with
        /// the resource key; each coordinate is cast to UnitVm so it prints with or without units
        /// according to CopyWithUnits.
        /// </summary>
        String BuildText(Point3D point, IEnumerable<PointMore> infos)
        {
            string coords = string.Format(LcUResource.FindString("RoamerGUI_Measure_Text_Representation", "{0}, {1}, {2}*"),
                ((UnitVm)point.X).ToString(m_data.CopyWithUnits),
                ((UnitVm)point.Y).ToString(m_data.CopyWithUnits),
                ((UnitVm)point.Z).ToString(m_data.CopyWithUnits)
            );
            return coords;
        }
        void CopyStart(object sender, RoutedEventArgs e)
        {
            ClipboardUtils.SetText(BuildText(m_data.Start, m_data.StartInfo));
        }
        void CopyEnd(object sender, RoutedEventArgs e)
        {
            ClipboardUtils.SetText(BuildText(m_data.End, m_data.EndInfo));
        }
        void CopyDiff(object sender, RoutedEventArgs e)
        {
            // The difference vector has no accompanying point info, so null is passed.
            ClipboardUtils.SetText(BuildText(m_data.Difference, null));
        }
        /// <summary>
        /// Copies whatever the clicked element is bound to: a MeasureResultVM is first unwrapped to
        /// its value, a UnitVm is formatted according to CopyWithUnits, and anything else falls
        /// back to ToString; a sender with no DataContext copies nothing.
        /// </summary>
        void GenericCopy(object sender, RoutedEventArgs e)
        {
            FrameworkElement elmnt = sender as FrameworkElement;
            if (elmnt == null) return;
            object dc = elmnt.DataContext;
            if (dc == null) return;

            MeasureResultVM mrvm = dc as MeasureResultVM;
            if (mrvm != null) dc = mrvm.GetValue();

            var uvm = dc as UnitVm;
            if (uvm != null) ClipboardUtils.SetText(uvm.ToString(m_data.CopyWithUnits));
            else if (dc != null)
            {
                ClipboardUtils.SetText(dc.ToString());
            }
        }

        /// <summary>
        /// Saves a snapshot from m_data.toDataVM() into the list of the view model on the button's
        /// DataContext; with the fallback pattern "{0} {1}*" and the counter at 2, the name is the
        /// tool description, a space, then "2*".
        /// </summary>
        void saveMeasurementButton_Click(object sender, RoutedEventArgs e)
        {
            FrameworkElement elmnt = sender as FrameworkElement;
            if (elmnt == null) return;
            MeasurePanelVM vm = (elmnt.DataContext as MeasurePanelVM);
            if (vm == null) return;
            String nameFormat = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("RoamerGUI_New_Measurement_Name_Format") ?? "{0} {1}*";
            vm.SavedMeasurementVMs.Add(new SavedMeasurementVM(
                string.Format(nameFormat,
                    DescriptionForTool(m_data.ToolUsed),
                    (++m_new_measurement_uid).ToString()
                ),
                m_data.toDataVM(),
                true)
            );
            // Expands the saved section, then runs the "MeasurePanel.SavedItem" command in the
            // background so the saved-items panel can reveal the new entry; if no such command is
            // found, nothing runs.
            vm.SavedMeasurementsExpanded = true;
            var cmd = Autodesk.Pelvotor.Gui.Command.CommandManager.FindCommand("MeasurePanel.SavedItem") as IExecuteCommand;
            cmd?.Execute(null, LcUCIPExecutionContext.LcuCipBackground);
        }

        /// <summary>
        /// Looks up the tool's resource key and strips '&amp;' access-key markers from the string
        /// found, so "&amp;Angle" becomes "Angle"; a mapped key with no string gives an empty name,
        /// and an unmapped tool gets the default name.
        /// </summary>
        String DescriptionForTool(Autodesk.Pelvotor.Api.Tool tool)
        {
            String defaultName = LcUResource.FindString("Roamer_GUI_Measure_Default_New_Measurement", "New Measurement*");
            var resourceMap = new Dictionary<Autodesk.Pelvotor.Api.Tool, string> {
                {Autodesk.Pelvotor.Api.Tool.MeasureAccumulatedPoint, "RoamerGUI_OM_MEASURE_ACCUM_PT" },
                {Autodesk.Pelvotor.Api.Tool.MeasureAngle, "RoamerGUI_OM_MEASURE_ANGLE" },
                {Autodesk.Pelvotor.Api.Tool.MeasureArea, "RoamerGUI_OM_MEASURE_AREA" },
                {Autodesk.Pelvotor.Api.Tool.MeasurePointString, "RoamerGUI_OM_MEASURE_PT_STRING" },
                {Autodesk.Pelvotor.Api.Tool.MeasurePointToManyPoints, "RoamerGUI_OM_MEASURE_PT_TO_MANY_PT" },
                {Autodesk.Pelvotor.Api.Tool.MeasurePointToPoint, "RoamerGUI_OM_MEASURE_PT_TO_PT" },
                {Autodesk.Pelvotor.Api.Tool.MeasureSinglePoint, "RoamerGUI_OM_MEASURE_SINGLE" },
            };
            string key;
            if (resourceMap.TryGetValue(tool, out key))
                return (Autodesk.Pelvotor.Api.Application.Resources.TryGetString(key) ?? "").Replace("&","");

            return defaultName;
        }

        void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Paired with the removals in UserControl_Unloaded; m_data must already be set here,
            // because a null view model throws.
            UnitWatcher.UnitsChanged += m_data.OnUnitsChanged;
            Autodesk.Pelvotor.Api.Application.ActiveDocument.Models.CollectionChanged += Application_ActiveDocumentChanged;
        }

        private void Application_ActiveDocumentChanged(object sender, EventArgs e)
        {
            // Clears the saved list only when the main document has become clear, not on every
            // change to the model collection.
            if (Api.Application.MainDocument.IsClear)
                m_data.SavedMeasurementVMs.Clear();
        }

        void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            UnitWatcher.UnitsChanged -= m_data.OnUnitsChanged;
            Autodesk.Pelvotor.Api.Application.ActiveDocument.Models.CollectionChanged -= Application_ActiveDocumentChanged;
        }
    }
}
