// Engine stand-in: PelvoTor.clr.LcOpRedlineTool, the kernel's redline tool (no file holds it): the line
// thickness and colour new redlines are drawn with; what a caller sets is read back.
namespace PelvoTor.clr
{
    public class LcOpRedlineTool
    {
        private int m_thickness = 1;
        private Autodesk.Pelvotor.Api.Color m_color = new Autodesk.Pelvotor.Api.Color(1, 0, 0);

        public int GetCurLineThickness() { return m_thickness; }

        public void SetCurLineThickness(int thickness) { m_thickness = thickness; }

        public Autodesk.Pelvotor.Api.Color GetCurLineColor() { return m_color; }

        public void SetCurLineColor(double r, double g, double b) { m_color = new Autodesk.Pelvotor.Api.Color(r, g, b); }
    }
}
