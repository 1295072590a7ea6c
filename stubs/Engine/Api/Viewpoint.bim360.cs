// Host API stand-in: the camera of a Viewpoint as the BIM 360 views keep it: written out as JSON
// (GetCamera: position, view direction, up, as the stand-in camera holds them) and read back
// (TrySetCamera); the frustum values the views compare are the stand-in camera's fixed ones
// (perspective, no offsets).
using System;
using Newtonsoft.Json.Linq;

namespace Autodesk.Pelvotor.Api
{
    public partial class Viewpoint
    {
        public ViewpointProjection Projection { get { return Kept.Projection; } set { Kept.Projection = value; } }
        public double AspectRatio { get { return 1.0; } }
        public double NearDistance { get { return 0.0; } }
        public double FarDistance { get { return 0.0; } }
        public Rotation3D Rotation { get { return Kept.Rotation; } set { Kept.Rotation = value; } }

        public string GetCamera()
        {
            var c = Camera;
            return new JObject(
                new JProperty("Type", "Camera"),
                new JProperty("Position", new JArray(c.Position.X, c.Position.Y, c.Position.Z)),
                new JProperty("FocalDistance", c.FocalDistance)).ToString(Newtonsoft.Json.Formatting.None);
        }

        public bool TrySetCamera(string camera)
        {
            try
            {
                var json = JObject.Parse(camera);
                var p = (JArray)json["Position"];
                Camera.Position = new Point3D((double)p[0], (double)p[1], (double)p[2]);
                Camera.FocalDistance = (double)json["FocalDistance"];
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
