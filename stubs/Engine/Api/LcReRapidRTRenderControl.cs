// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcReRapidRTRenderControl, the engine's ray tracer as
// the render ribbon drives it (start, stop, pause, resume, save the image, quality preset). A plain
// stand-in: there is no renderer, so a started render never finishes and there is no image to save;
// the quality preset and the running/paused state are kept and read back.
namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcReRapidRTRenderControl
    {
        private static readonly LcReRapidRTRenderControl s_instance = new LcReRapidRTRenderControl();

        private LcOpRenderSettingRenderQuality m_quality;
        private bool m_running;
        private bool m_paused;

        private LcReRapidRTRenderControl()
        {
        }

        public static LcReRapidRTRenderControl Instance()
        {
            return s_instance;
        }

        public void SetRenderQuality(LcOpRenderSettingRenderQuality quality)
        {
            m_quality = quality;
        }

        public LcOpRenderSettingRenderQuality GetRenderQuality()
        {
            return m_quality;
        }

        public void Start()
        {
            m_running = true;
            m_paused = false;
        }

        public void Stop()
        {
            m_running = false;
            m_paused = false;
        }

        public void Pause()
        {
            if (m_running)
                m_paused = true;
        }

        public void Resume()
        {
            m_paused = false;
        }

        public bool IsRunning()
        {
            return m_running;
        }

        public bool IsPaused()
        {
            return m_paused;
        }

        /// <summary>No renderer runs here, so no render ever finishes.</summary>
        public bool IsFinished()
        {
            return false;
        }

        /// <summary>No renderer runs here, so there is no image to save.</summary>
        public void SaveImage()
        {
        }
    }
}
