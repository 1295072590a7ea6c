/*
 * Wraps an external link attached to a clash issue as display data: its text fields, an alert flag
 * and a WPF brush. Instances sort and print by label.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Clash;
using Autodesk.Pelvotor.Api.Interop;
using System;
using System.Windows.Media;

namespace Autodesk.Pelvotor.Clash
{
    public class ClashIssueExtraData : IComparable<ClashIssueExtraData>, IComparable
    {
        public ClashIssueExtraData(ExternalLink link)
        {
            Data = link.Data;
            var color = link.Color;
            // Each colour channel is scaled from the 0 to 1 range to a byte and truncated, so a
            // channel of 0.5 gives 127.5, stored as 127.
            Color = new SolidColorBrush(System.Windows.Media.Color.FromRgb(
                (byte)(color.R * 255),
                (byte)(color.G * 255),
                (byte)(color.B * 255)));
            Type = link.Type;
            Label = link.Label;
            // Alert is true only when the link carries the alert tag.
            Alert = link.HasTag(ExternalLinkTags.Alert);
        }
        public string Data { get; private set; }
        public Brush Color { get; private set; }
        public string Type { get; private set; }
        public string Label { get; private set; }
        public bool Alert { get; private set; }

        public override string ToString()
        {
            return Label;
        }


        int IComparable<ClashIssueExtraData>.CompareTo(ClashIssueExtraData other)
        {
            // Ordering uses the label alone with culture-sensitive string comparison, so links
            // with equal labels compare as equal.
            return Label.CompareTo(other.Label);
        }

        int IComparable.CompareTo(object obj)
        {
            // The non-generic overload casts its argument to this type and then compares labels
            // the same way.
            var other = obj as ClashIssueExtraData;
            return Label.CompareTo(other.Label);
        }


    }
}
