// The program's own missing class NWLampColor (no file held it), written from its caller (a light's
// lamp colour property): the lamp's colour with its name (a standard lamp's, or "6500 K").
namespace Autodesk.Pelvotor.RenderPlugin.VM
{
    public class NWLampColor
    {
        public NWLampColor(Autodesk.Pelvotor.Api.Color color, string name)
        {
            Color = color;
            Name = name;
        }

        public Autodesk.Pelvotor.Api.Color Color { get; private set; }

        public string Name { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
