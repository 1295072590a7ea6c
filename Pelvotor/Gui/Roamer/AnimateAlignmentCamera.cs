// The program's own missing class AnimateAlignmentCamera (no file held it), written from its caller
// (CivilAlignmentVM.PlayAnim): plays the camera up and down the current alignment's centreline at the
// view model's speed (distance per second), turning back at either end, until stopped.
using System;
using System.Windows.Threading;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    public class AnimateAlignmentCamera
    {
        private readonly CivilAlignmentVM m_vm;
        private readonly DispatcherTimer m_timer;
        private DateTime m_last;
        private double m_direction = 1.0;

        public AnimateAlignmentCamera(CivilAlignmentVM vm)
        {
            m_vm = vm;
            m_timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(40) };
            m_timer.Tick += OnTick;
        }

        public void Start()
        {
            m_last = DateTime.Now;
            m_timer.Start();
        }

        public void Stop()
        {
            m_timer.Stop();
        }

        private void OnTick(object sender, EventArgs e)
        {
            DateTime now = DateTime.Now;
            double seconds = (now - m_last).TotalSeconds;
            m_last = now;

            StationLabelVM station = m_vm.CurrentStation;
            if (m_vm.CurrentAlignment == null || !station.Station.HasValue)
                return;
            double before = station.Station.Value;
            station.Station = before + m_direction * m_vm.AnimSpeedInternal * seconds;
            // At an end the station stops moving: turn back.
            if (station.Station.Value == before)
                m_direction = -m_direction;
        }
    }
}
