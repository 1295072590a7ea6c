// Written from its callers (CustomizeScaleDockPanePlugin, the measure tool's events): no file held it.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D;
using Microsoft.Practices.Prism.Commands;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    /// <summary>
    /// The view model of the set-scale-by-measurement dock pane (one for the application): the measurements
    /// the measure tool makes (MeasurementCreatedEvent), each with its length; the selected one, which the
    /// tool draws while it is idle (RequestSelectedMeasureListEvent); and the grid's delete item.
    /// </summary>
    public class CustomizeScaleVM : BaseVM
    {
        private static CustomizeScaleVM s_instance;
        private Measurement m_selected_measurement;

        private CustomizeScaleVM()
            : base("CustomizeScaleVM")
        {
            Measurements = new ObservableCollection<Measurement>();
            DeleteMeasurement = new DelegateCommand<object>(p =>
            {
                Measurements.Remove(SelectedMeasurement);
                SelectedMeasurement = null;
            }, p => SelectedMeasurement != null);
            TakeoffEvents.Instance.MeasurementCreatedEvent += (s, e) => Measurements.Add(new Measurement(e.Markup));
            TakeoffEvents.Instance.RequestSelectedMeasureListEvent += (s, e) =>
                e.SelectedMarkups = SelectedMeasurement == null ? null : new List<MeasureMarkup> { SelectedMeasurement.Markup };
        }

        public static CustomizeScaleVM Instance
        {
            get { return s_instance ?? (s_instance = new CustomizeScaleVM()); }
        }

        /// <summary>One measurement: its markup and its length in model space.</summary>
        public class Measurement
        {
            public Measurement(MeasureMarkup markup)
            {
                Markup = markup;
                Length = markup.CalculateLength();
            }

            public MeasureMarkup Markup { get; private set; }
            public double Length { get; private set; }
        }

        /// <summary>The grid's rows.</summary>
        public ObservableCollection<Measurement> Measurements { get; private set; }

        public Measurement SelectedMeasurement
        {
            get { return m_selected_measurement; }
            set
            {
                m_selected_measurement = value;
                OnPropertyChanged();
                DeleteMeasurement.RaiseCanExecuteChanged();
            }
        }

        /// <summary>The grid's delete item: the selected measurement goes.</summary>
        public DelegateCommand<object> DeleteMeasurement { get; private set; }
    }
}
