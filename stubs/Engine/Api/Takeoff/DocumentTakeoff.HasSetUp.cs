// Host API stand-in: Autodesk.Pelvotor.Api.Takeoff.DocumentTakeoff, whether the document's takeoff project
// has been set up (the project setup wizard sets it) and the event that tells of a change.
using System;

namespace Autodesk.Pelvotor.Api.Takeoff
{
    public partial class DocumentTakeoff
    {
        private bool m_has_set_up;
        private event EventHandler HasSetUpChanged;

        public bool GetHasSetUp()
        {
            return m_has_set_up;
        }

        public void SetHasSetUp(bool value)
        {
            if (m_has_set_up == value)
                return;
            m_has_set_up = value;
            HasSetUpChanged?.Invoke(this, EventArgs.Empty);
        }

        public void AddHasSetUpChangedEvent(EventHandler handler) { HasSetUpChanged += handler; }

        public void RemoveHasSetUpChangedEvent(EventHandler handler) { HasSetUpChanged -= handler; }
    }
}
