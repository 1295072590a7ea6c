// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpBackground, a document's background settings: its style
// and a colour per slot, kept as set. Every slot's default is black.
namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcOpBackground
    {
        private readonly double[][] m_colors = new double[7][];

        public LcOpBackgroundBackgroundStyle GetStyle() { return m_style; }

        public void SetStyle(LcOpBackgroundBackgroundStyle style) { m_style = style; }

        private LcOpBackgroundBackgroundStyle m_style;

        public Color GetColor(LcOpBackgroundColorIndex index)
        {
            double[] c = m_colors[(int)index];
            return c == null ? GetDefaultColor(index) : new Color(c[0], c[1], c[2]);
        }

        public void SetColor(LcOpBackgroundColorIndex index, Color color)
        {
            m_colors[(int)index] = new[] { color.R, color.G, color.B };
        }

        public static Color GetDefaultColor(LcOpBackgroundColorIndex index)
        {
            return new Color(0, 0, 0);
        }
    }
}
