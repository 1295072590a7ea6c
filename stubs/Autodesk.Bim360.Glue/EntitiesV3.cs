// Stand-in for the BIM 360 Glue client's V3 entities and the viewer/transform entities: merged models
// (their definition of sub-model instances), nwf metadata, model metadata, system health.
using System;
using System.Collections.Generic;
using Autodesk.Bim360.Entities.Viewer;
using Autodesk.Bim360.Entities.Viewer.V1;

namespace Autodesk.Bim360.Entities { internal static class NamespaceEntities { } }

namespace Autodesk.Bim360.Entities.Viewer
{
    public class Vector3 { public double X { get; set; } public double Y { get; set; } public double Z { get; set; } }
    public class Rotation3D : Vector3 { }
    public class Scale3D : Vector3 { }
    public class Translation3D : Vector3 { }
    public class Direction3D : Vector3 { }
}

namespace Autodesk.Bim360.Entities.Viewer.V1
{
    public class Transform3D
    {
        public bool? Reverses { get; set; }
        public Rotation3D Rotation { get; set; }
        public Scale3D Scale { get; set; }
        public Rotation3D ScaleOrientation { get; set; }
        public Translation3D Translation { get; set; }
    }
}

namespace Autodesk.Bim360.Entities.Glue.V1
{
    /// <summary>Glue unit codes (8193: metres, as the program counts them).</summary>
    public enum UnitType
    {
        Meters = 8193,
    }

    public class RestModelInstance
    {
        public string Type { get; set; } = "GlueModelInstance";
        public Guid? ModelId { get; set; }
        public Guid? VersionId { get; set; }
        public Guid? InstanceId { get; set; }
        public UnitType? UnitsOverride { get; set; }
        public UnitType? HintUnits { get; set; }
        public Transform3D Transform { get; set; }
    }

    public class RestMergedModel
    {
        public Guid? MergedModelId { get; set; }
        public Guid? MergedVersionId { get; set; }
        public UnitType? WorldUnits { get; set; }
        public Direction3D WorldUpDirection { get; set; }
        public Direction3D WorldFrontDirection { get; set; }
        public Direction3D WorldNorthDirection { get; set; }
        public List<RestModelInstance> Models { get; set; }
    }
}

namespace Autodesk.Bim360.Entities.Glue.Internals { internal static class NamespaceGlueInternals { } }
namespace Autodesk.Bim360.Entities.Internals { internal static class NamespaceInternals { } }

namespace Autodesk.Bim360.Glue.Entities
{
    public class system_health_response_v1
    {
        public string status { get; set; }
        public string message { get; set; }
    }
}

namespace Autodesk.Bim360.Glue.Entities.V3
{
    using Autodesk.Bim360.Entities.Glue.V1;

    public class merged_model_info_detailed
    {
        public Guid model_id { get; set; }
        public Guid model_version_id { get; set; }
        public string model_name { get; set; }
        public Guid? parent_folder_id { get; set; }
        public bool is_merged_model { get; set; }
        public int model_version { get; set; }
        public RestMergedModel merged_model_definition { get; set; }
    }

    public class create_merged_model
    {
        public string model_name { get; set; }
        public Guid? parent_folder_id { get; set; }
        public RestMergedModel merged_model_definition { get; set; }
    }

    public class update_merged_model
    {
        public RestMergedModel merged_model_definition { get; set; }
    }

    public class nwf_metadata
    {
        public Guid version_id { get; set; }
        public long object_size { get; set; }
    }

    public class legacy_model_object_info
    {
        public Guid model_version_id { get; set; }
        public long object_size { get; set; }
    }

    public class batch_get_model_metadata
    {
        public IList<Guid> model_version_ids { get; set; }
    }

    public enum ModelFormat
    {
        fgf,
        nwd,
        nwf,
    }
}
