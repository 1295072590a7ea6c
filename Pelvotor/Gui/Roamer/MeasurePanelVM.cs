/*
 * Drives the measure panel from the active document's current measurement. A dispatcher timer
 * polls it about every 33 ms at application-idle priority and copies its points, difference, tool
 * and result into bound view models. Setting Start or End triggers a lookup of point info in the
 * document, which is stored in a PointData and announced as StartInfo or EndInfo. toDataVM freezes
 * the current state into a MeasurePanelDataVM, and the CopyWithUnits flag is kept in a persistent
 * options store.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Threading;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    public class MeasurePanelVM : BaseVM
    {
        public MeasurePanelVM()
            : base("MeasurePanelVM")
        {
            m_store = new PersistentOptionsStore("Measure");
            Start = new Point3DUnitVm(false);
            End = new Point3DUnitVm(false);
            Difference = new Point3DUnitVm(false);

            // Editors start disabled; PollMeasureState enables each one as the measurement gains
            // that point.
            Start.IsEnabled = false;
            End.IsEnabled = false;
            Difference.IsEnabled = false;

            Result = new MeasureResultVM();

            m_start_data = new PointData();
            m_end_data = new PointData();

            // Subscribed before the timer starts, so the first polled Value change already fetches
            // point info.
            Start.PropertyChanged += Start_Changed;
            End.PropertyChanged += End_Changed;

            // Defaults to true when nothing was stored under the CopyWithUnits key.
            m_with_units = m_store.ReadBool(s_reg_key, true);

            // The timer is bound to the current WPF application's dispatcher and ticks only when
            // that dispatcher is idle, so polling runs on the UI thread.
            m_timer = new DispatcherTimer(TimeSpan.FromMilliseconds(33), DispatcherPriority.ApplicationIdle,
                PollMeasureState,
                System.Windows.Application.Current.Dispatcher);
            m_timer.Start();

            SavedMeasurementVMs = new ObservableCollection<SavedMeasurementVM>();

            // Invoking OnUnitsChanged makes each saved measurement refresh through DetailsChanged;
            // nothing in this class invokes it.
            OnUnitsChanged = (sender, e) =>
            {
                foreach (SavedMeasurementVM vm in SavedMeasurementVMs)
                {
                    vm.DetailsChanged();
                }
            };
        }

        public Point3DUnitVm Start { get; private set; }
        public Point3DUnitVm End { get; private set; }
        public Point3DUnitVm Difference { get; private set; }
        public MeasureResultVM Result { get; private set; }

        public IEnumerable<PointInfoExtraVM> StartInfo
        {
            get { return m_start_data.Info; }
        }

        public IEnumerable<PointInfoExtraVM> EndInfo
        {
            get { return m_end_data.Info; }
        }

        public ObservableCollection<SavedMeasurementVM> SavedMeasurementVMs { get; set; }

        public Tool ToolUsed { get; private set; }

        /// <summary>
        /// The setter always raises the change and writes the store, even when the value is
        /// unchanged.
        /// </summary>
        public bool CopyWithUnits
        {
            get { return m_with_units; }
            set
            {
                m_with_units = value;
                OnPropertyChanged("CopyWithUnits");
                m_store.WriteBool(s_reg_key, m_with_units);
            }
        }

        /// <summary>
        /// Copies the fields into a new PointInfo with its own LongInfo list, so the snapshot does
        /// not share that list with the live info.
        /// </summary>
        private static PointInfo NewPointInfo(PointInfo from)
        {
            PointInfo to = new PointInfo();
            to.DisplayName = from.DisplayName;
            to.InternalName = from.InternalName;
            to.ShortInfo = from.ShortInfo;
            to.LongInfo = from.LongInfo.ToList<String>();
            return to;
        }

        /// <summary>
        /// Point coordinates are copied into new Point3D values, and the info lists are copied
        /// through NewPointInfo. The result value is the converted value, or NaN when GetValue or
        /// its ConvertedValue is null.
        /// </summary>
        public MeasurePanelDataVM toDataVM()
        {
            var tool = ToolUsed;
            var start = new Point3D(Start.Value.X, Start.Value.Y, Start.Value.Z);
            var start_info = m_start_data.Info.Select((PointInfoExtraVM i) => { return NewPointInfo(i.Info); })
                .ToList<PointInfo>();
            var end = new Point3D(End.Value.X, End.Value.Y, End.Value.Z);
            var end_info = m_end_data.Info.Select((PointInfoExtraVM i) => { return NewPointInfo(i.Info); })
                .ToList<PointInfo>();
            var difference = new Point3D(Difference.Value.X, Difference.Value.Y, Difference.Value.Z);
            var result = new Tuple<MeasurementType, Double>(Result.m_result_type, Result?.GetValue()?.ConvertedValue ?? Double.NaN);
            return new MeasurePanelDataVM(tool, start, start_info, end, end_info, difference, result);
        }

        /// <summary>
        /// Only Value changes matter. A disabled Start means there is no first point yet, so its
        /// info is cleared instead of queried.
        /// </summary>
        private void Start_Changed(Object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Value")
            {
                return;
            }

            if (Start.IsEnabled)
            {
                IEnumerable<PointInfo> info = Application.ActiveDocument.GetPointInfo(Start.Value);
                m_start_data.SetInfo(info);
            }
            else
            {
                m_start_data.SetInfo(null);
            }

            OnPropertyChanged("StartInfo");
        }

        /// <summary>
        /// Mirrors Start_Changed for the end point and EndInfo.
        /// </summary>
        private void End_Changed(Object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Value")
            {
                return;
            }

            if (End.IsEnabled)
            {
                IEnumerable<PointInfo> info = Application.ActiveDocument.GetPointInfo(End.Value);
                m_end_data.SetInfo(info);
            }
            else
            {
                m_end_data.SetInfo(null);
            }

            OnPropertyChanged("EndInfo");
        }

        /// <summary>
        /// When the document has no current measurement nothing is touched, so the panel keeps its
        /// last values.
        /// </summary>
        private void PollMeasureState(object sender, EventArgs e)
        {
            DocumentCurrentMeasurement measurement = Application.ActiveDocument.CurrentMeasurement;
            if (measurement != null)
            {
                // Enabled flags are set before the values, so Start_Changed and End_Changed see
                // the new state when a Value change reaches them.
                Start.IsEnabled = measurement.HasFirstPoint;
                End.IsEnabled = measurement.HasEndPoint;
                Difference.IsEnabled = measurement.HasDifference;
                if (measurement.HasFirstPoint)
                {
                    Start.Value = measurement.FirstPoint;
                }
                else
                {
                    // A missing point is shown as the origin.
                    Start.Value = Point3D.Origin;
                }

                if (measurement.HasEndPoint)
                {
                    End.Value = measurement.EndPoint;
                }
                else
                {
                    End.Value = Point3D.Origin;
                }

                if (measurement.HasDifference)
                {
                    // The difference is kept as a Vector3D and converted to a Point3D for the
                    // editor.
                    m_difference = measurement.Difference;
                    Difference.Value = new Point3D(m_difference.X, m_difference.Y, m_difference.Z);
                }
                else
                {
                    Difference.Value = Point3D.Origin;
                }

                ToolUsed = measurement.Tool;
                // The result is refreshed on every tick that finds a measurement, after ToolUsed
                // is set.
                Result.Update();
            }
        }

        private readonly static String s_reg_key = "CopyWithUnits";
        private DispatcherTimer m_timer;
        private PersistentOptionsStore m_store;
        private PointData m_start_data;
        private PointData m_end_data;
        private Vector3D m_difference;
        private bool m_with_units;
        public EventHandler OnUnitsChanged;

        private bool m_saved_measurements_expanded;

        /// <summary>
        /// HasMeasurements is computed from the collection, so owners must call this after changing
        /// SavedMeasurementVMs for bindings to update.
        /// </summary>
        public void MeasurementsChanged()
        {
            OnPropertyChanged("HasMeasurements");
        }

        public bool HasMeasurements
        {
            get { return SavedMeasurementVMs.Count > 0; }
        }

        /// <summary>
        /// Raises a change only when the value differs.
        /// </summary>
        public bool SavedMeasurementsExpanded
        {
            get { return m_saved_measurements_expanded; }
            set
            {
                if (m_saved_measurements_expanded != value)
                {
                    m_saved_measurements_expanded = value;
                    OnPropertyChanged("SavedMeasurementsExpanded");
                }
            }
        }

        /// <summary>
        /// True for the seven measuring tools listed; any other Tool gives false.
        /// </summary>
        public static bool IsMeasurementTool(Tool tool)
        {
            return tool == Tool.MeasurePoint || tool == Tool.ParallelAlignedMeasurePoints ||
                tool == Tool.MeasureDistance || tool == Tool.ParallelAlignedMeasureDistances ||
                tool == Tool.MeasureDistanceBetweenFaces || tool == Tool.MeasureAngle ||
                tool == Tool.MeasureArea;
        }
    }
}
