// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpRenderSetting, a document's render settings
// (quality preset, stop condition by level or time, lighting mode, precision). Plain: what is set is
// kept and read back; a new one holds the renderer's first preset and zeroes.
namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcOpRenderSetting
    {
        private LcOpRenderSettingRenderQuality m_quality;
        private LcOpRenderSettingRenderCondition m_condition;
        private int m_level;
        private int m_minutes;
        private LcOpRenderSettingLightingMode m_lighting;
        private LcOpRenderSettingNumericPrecision m_precision;

        public LcOpRenderSettingRenderQuality GetQualityPreset() { return m_quality; }
        public void SetQualityPreset(LcOpRenderSettingRenderQuality value) { m_quality = value; }

        public LcOpRenderSettingRenderCondition GetRenderCondition() { return m_condition; }
        public void SetRenderCondition(LcOpRenderSettingRenderCondition value) { m_condition = value; }

        public int GetRenderlevelCondition() { return m_level; }
        public void SetRenderlevelCondition(int value) { m_level = value; }

        public int GetRenderTimeCondition() { return m_minutes; }
        public void SetRenderTimeCondition(int value) { m_minutes = value; }

        public LcOpRenderSettingLightingMode GetLightingMode() { return m_lighting; }
        public void SetLightingMode(LcOpRenderSettingLightingMode value) { m_lighting = value; }

        public LcOpRenderSettingNumericPrecision GetPrecision() { return m_precision; }
        public void SetPrecision(LcOpRenderSettingNumericPrecision value) { m_precision = value; }
    }
}
