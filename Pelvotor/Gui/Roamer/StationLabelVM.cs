// The program's own missing class StationLabelVM (no file held it), written from its callers (the civil
// alignment panel and its view model): the station (chainage) the camera stands at on the current
// alignment, kept within the alignment's stations. Moves are counted in major stations, one every 100
// units along the alignment: MoveForwards(1) goes one major station on, MoveForwards(0.25) a quarter of one.
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common.VM;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    public class StationLabelVM : BaseVM
    {
        public const double MajorStationInterval = 100.0;

        private CivilAlignment m_alignment;
        private double? m_station;

        public StationLabelVM()
            : base("StationLabelVM")
        {
        }

        /// <summary>The current station; none without an alignment.</summary>
        public double? Station
        {
            get { return m_station; }
            set
            {
                double? station = value;
                if (station.HasValue && m_alignment != null)
                    station = System.Math.Max(m_alignment.StartStation, System.Math.Min(m_alignment.EndStation, station.Value));
                if (m_station == station)
                    return;
                m_station = station;
                OnPropertyChanged(nameof(Station));
            }
        }

        /// <summary>A new alignment starts at its first station.</summary>
        public void SetAlignment(CivilAlignment alignment)
        {
            m_alignment = alignment;
            Station = alignment == null ? (double?)null : alignment.StartStation;
        }

        public void ToStart()
        {
            if (m_alignment != null)
                Station = m_alignment.StartStation;
        }

        public void ToEnd()
        {
            if (m_alignment != null)
                Station = m_alignment.EndStation;
        }

        public void MoveForwards(double majorStations)
        {
            if (m_alignment != null && m_station.HasValue)
                Station = m_station.Value + majorStations * MajorStationInterval;
        }
    }
}
