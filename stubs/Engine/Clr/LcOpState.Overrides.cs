// Engine stand-in: the kernel's temporary colour and transparency overrides of model items
// (PelvoTor.clr.LcOpState, partial): what is set for items is read back for them (the common value of
// all of them, when they share one).
using System.Collections.Generic;
using System.Linq;
using Autodesk.Pelvotor.Api;

namespace PelvoTor.clr
{
    public partial class LcOpState
    {
        private sealed class OverrideSide
        {
            public readonly Dictionary<ModelItem, double> Transparency = new Dictionary<ModelItem, double>();
            public readonly Dictionary<ModelItem, Color> Colors = new Dictionary<ModelItem, Color>();
        }

        private unsafe OverrideSide Overrides { get { return SideState<OverrideSide>.Of(Handle.ToPointer()); } }

        public void OverrideTransparencyWithTempTransparencyReset(ModelItemCollection items, double transparency)
        {
            foreach (ModelItem item in items)
                Overrides.Transparency[item] = transparency;
        }

        public double GetCurrentTransparency(ModelItemCollection items)
        {
            var values = items.Select(i => Overrides.Transparency.TryGetValue(i, out double t) ? t : 0.0).Distinct().ToList();
            return values.Count == 1 ? values[0] : 0.0;
        }

        public void OverrideColorWithTempColorReset(ModelItemCollection items, Color color)
        {
            foreach (ModelItem item in items)
                Overrides.Colors[item] = color;
        }

        /// <summary>Fills color with the items' common override colour; false when they have none in common.</summary>
        public bool GetCurrentColor(ModelItemCollection items, Color color)
        {
            var colors = items.Select(i => Overrides.Colors.TryGetValue(i, out Color c) ? c : null).ToList();
            if (colors.Count == 0 || colors.Any(c => c == null) || colors.Any(c => c.R != colors[0].R || c.G != colors[0].G || c.B != colors[0].B))
                return false;
            var values = color.Values;
            values.R = colors[0].R;
            values.G = colors[0].G;
            values.B = colors[0].B;
            return true;
        }
    }
}
