// Engine stand-in: host API external link of a clash result (Api.Clash ExternalLink): data, colour,
// type, label and tags a link provider set on it.
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api.Clash
{
    public class ExternalLink
    {
        public string Data { get; set; }
        public Color Color { get; set; } = new Color(0, 0, 0);
        public string Type { get; set; }
        public string Label { get; set; }
        public ISet<ExternalLinkTags> Tags { get; } = new HashSet<ExternalLinkTags>();
        public bool HasTag(ExternalLinkTags tag) { return Tags.Contains(tag); }
    }
}
