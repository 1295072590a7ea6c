// Engine stand-in: the constructors of 028's Glue descriptor wrappers (Api.Interop LcGr*) that the Glue
// REST back end (015) and the Glue UI (033) call. Natively each makes a descriptor object; here each
// makes a native block whose values (EngineBag, under the keys the getters in Module1.Glue.cs,
// NativeMethods.Glue.cs and LcGr.Natives.cs read) are the ones it was made with; a copy copies them.
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    internal static class LcGrNew
    {
        internal static unsafe T* Block<T>(NativeHandle wrapper) where T : unmanaged
        {
            T* p = NativeObjects.New<T>();
            wrapper.m_handle = (IntPtr)p;
            wrapper.m_ownership = NativeHandleOwnership.Owned;
            return p;
        }

        internal static unsafe void Copy(NativeHandle from, void* to)
        {
            if (from != null)
            {
                EngineBag.CopyValues((void*)from.m_handle, to);
            }
        }

        internal static long Ticks(DateTime time) { return time.ToUniversalTime().Ticks; }
    }

    public partial class LcGrUriDesc
    {
        public unsafe LcGrUriDesc() { LcGrNew.Block<global::LcGrUriDesc>(this); }

        public unsafe LcGrUriDesc(LcGrUriDesc other) { LcGrNew.Copy(other, LcGrNew.Block<global::LcGrUriDesc>(this)); }

        public LcGrUriDesc(string accountId, Guid projectId, Guid resourceId, Guid versionId, LcGrUriDescUriType uriType)
            : this(accountId, projectId, Guid.Empty, resourceId, versionId, uriType)
        {
        }

        public unsafe LcGrUriDesc(string accountId, Guid projectId, Guid parentId, Guid resourceId, Guid versionId, LcGrUriDescUriType uriType)
        {
            var p = LcGrNew.Block<global::LcGrUriDesc>(this);
            EngineBag.Set(p, "account", accountId ?? "");
            EngineBag.Set(p, "project", projectId);
            if (parentId != Guid.Empty) { EngineBag.Set(p, "parent", parentId); }
            EngineBag.Set(p, "resource", resourceId);
            EngineBag.Set(p, "version", versionId);
            EngineBag.Set(p, "type", (global::LcGrUriDesc.UriType)(int)uriType);
        }
    }

    public partial class LcGrAccountDesc
    {
        public unsafe LcGrAccountDesc(LcGrAccountDesc other) { LcGrNew.Copy(other, LcGrNew.Block<global::LcGrAccountDesc>(this)); }

        public unsafe LcGrAccountDesc(string id, string name, string userType, Guid guid)
        {
            var p = LcGrNew.Block<global::LcGrAccountDesc>(this);
            EngineBag.Set(p, "id", id ?? "");
            EngineBag.Set(p, "name", name ?? "");
            EngineBag.Set(p, "user_type", userType ?? "");
            EngineBag.Set(p, "guid", guid);
        }
    }

    public partial class LcGrProjectDesc
    {
        public unsafe LcGrProjectDesc(LcGrProjectDesc other) { LcGrNew.Copy(other, LcGrNew.Block<global::LcGrProjectDesc>(this)); }

        public unsafe LcGrProjectDesc(Guid id, string name, string accountId)
        {
            var p = LcGrNew.Block<global::LcGrProjectDesc>(this);
            EngineBag.Set(p, "id", id);
            EngineBag.Set(p, "name", name ?? "");
            EngineBag.Set(p, "account", accountId ?? "");
        }
    }

    public partial class LcGrChangeDesc
    {
        public unsafe LcGrChangeDesc(LcGrChangeDesc other) { LcGrNew.Copy(other, LcGrNew.Block<global::LcGrChangeDesc>(this)); }

        public LcGrChangeDesc(LcGrChangeDescDataType dataType, LcGrChangeDescChangeType changeType, Guid id, Guid parentId, Guid projectId, int serialNumber)
            : this(dataType, changeType, id.ToString(), parentId, projectId, serialNumber)
        {
            unsafe { EngineBag.Set((void*)m_handle, "guid", id); }
        }

        public unsafe LcGrChangeDesc(LcGrChangeDescDataType dataType, LcGrChangeDescChangeType changeType, string id, Guid parentId, Guid projectId, int serialNumber)
        {
            var p = LcGrNew.Block<global::LcGrChangeDesc>(this);
            EngineBag.Set(p, "data_type", (global::LcGrChangeDesc.DataType)(int)dataType);
            EngineBag.Set(p, "change_type", (global::LcGrChangeDesc.ChangeType)(int)changeType);
            EngineBag.Set(p, "string_id", id ?? "");
            EngineBag.Set(p, "parent", parentId);
            EngineBag.Set(p, "project", projectId);
            EngineBag.Set(p, "serial", serialNumber);
        }
    }

    public partial class LcGrFileDesc
    {
        public unsafe LcGrFileDesc(LcGrFileDesc other) { LcGrNew.Copy(other, LcGrNew.Block<global::LcGrFileDesc>(this)); }

        public unsafe LcGrFileDesc(Guid id, string name, LcGrFileDescFileType type, string accountId, Guid projectId, LcGrFileDescParseStatus status,
            Guid parentId, int versionNum, Guid versionId, DateTime modified, DateTime created, string createdBy)
        {
            var p = LcGrNew.Block<global::LcGrFileDesc>(this);
            EngineBag.Set(p, "id", id);
            EngineBag.Set(p, "name", name ?? "");
            EngineBag.Set(p, "type", (int)type);
            EngineBag.Set(p, "account", accountId ?? "");
            EngineBag.Set(p, "project", projectId);
            EngineBag.Set(p, "status", (int)status);
            EngineBag.Set(p, "parent", parentId);
            EngineBag.Set(p, "version_num", versionNum);
            EngineBag.Set(p, "version", versionId);
            EngineBag.Set(p, "modified", LcGrNew.Ticks(modified));
            EngineBag.Set(p, "created", LcGrNew.Ticks(created));
            EngineBag.Set(p, "created_by", createdBy ?? "");
            // The file's URI descriptor (Ids) names it: a folder by its project only.
            var uri = global::NativeMethods.LcGrFileDescGetUriDesc(p);
            EngineBag.Set(uri, "account", accountId ?? "");
            EngineBag.Set(uri, "project", projectId);
            if (parentId != Guid.Empty) { EngineBag.Set(uri, "parent", parentId); }
            EngineBag.Set(uri, "resource", id);
            EngineBag.Set(uri, "version", versionId);
            var uriType = type == LcGrFileDescFileType.MergedModel ? LcGrUriDescUriType.MergedModel : type == LcGrFileDescFileType.Model ? LcGrUriDescUriType.Model : LcGrUriDescUriType.Project;
            EngineBag.Set(uri, "type", (global::LcGrUriDesc.UriType)(int)uriType);
        }
    }

    public partial class LcGrErrorDesc
    {
        public unsafe LcGrErrorDesc(LcGrErrorDesc other) { LcGrNew.Copy(other, LcGrNew.Block<global::LcGrErrorDesc>(this)); }

        public unsafe LcGrErrorDesc(string taskName, string jobId, string description, string details, LcGrErrorDescErrorState state, DateTime created)
        {
            var p = LcGrNew.Block<global::LcGrErrorDesc>(this);
            EngineBag.Set(p, "task", taskName ?? "");
            EngineBag.Set(p, "job", jobId ?? "");
            EngineBag.Set(p, "description", description ?? "");
            EngineBag.Set(p, "details", details ?? "");
            EngineBag.Set(p, "state", (int)state);
            EngineBag.Set(p, "created", LcGrNew.Ticks(created));
        }
    }

    public partial class LcGrDataLock
    {
        public unsafe LcGrDataLock() { LcGrNew.Block<global::LcGrDataLock>(this); }
    }

    public partial class LcGrSynchContext
    {
        // What one synchronisation has already fetched: the latest file of a resource, the file of a version.
        private readonly System.Collections.Generic.Dictionary<Guid, LcGrFileDesc> m_resources = new System.Collections.Generic.Dictionary<Guid, LcGrFileDesc>();
        private readonly System.Collections.Generic.Dictionary<Guid, LcGrFileDesc> m_versions = new System.Collections.Generic.Dictionary<Guid, LcGrFileDesc>();

        public unsafe LcGrSynchContext() { LcGrNew.Block<global::LcGrSynchContext>(this); }

        public bool IsResourceSynched(Guid resourceId) { return m_resources.ContainsKey(resourceId); }
        public void SetResourceSynched(Guid resourceId, LcGrFileDesc file) { m_resources[resourceId] = file; }
        public LcGrFileDesc GetCachedResourceFileDesc(Guid resourceId) { return m_resources.TryGetValue(resourceId, out var f) ? f : null; }
        public bool IsVersionSynched(Guid versionId) { return m_versions.ContainsKey(versionId); }
        public void SetVersionSynched(Guid versionId, LcGrFileDesc file) { m_versions[versionId] = file; }
    }

    public partial class LcGrFileInfo
    {
        public LcGrFileInfo(Guid id, Guid versionId) { unsafe { var p = LcGrNew.Block<global::LcGrFileInfo>(this); EngineBag.Set(p, "id", id); EngineBag.Set(p, "version", versionId); } }
        public unsafe Guid GetId() { return EngineBag.Get((void*)m_handle, "id", Guid.Empty); }
        public unsafe Guid GetVersionId() { return EngineBag.Get((void*)m_handle, "version", Guid.Empty); }
    }

    public partial class LcGrInterface
    {
        // Glue unit codes: 8193 is metres (the callers' default), the other Api.Units follow in order.
        private const int GlueMeters = 8193;

        public static void UnitsToGlueUnits(Units units, ref int glueUnits) { glueUnits = GlueMeters + (int)units - (int)Units.Meters; }

        public static void GlueUnitsToUnits(int glueUnits, ref Units units)
        {
            int idx = glueUnits - GlueMeters + (int)Units.Meters;
            if (Enum.IsDefined(typeof(Units), idx)) { units = (Units)idx; }
        }
    }

    /// <summary>The sub-models of an aggregate (merged model) definition, kept with its native block.</summary>
    internal class LcGrAggregateModels
    {
        internal Guid InstanceId, ModelId, VersionId;
        internal string Name;
        // A loaded scene's sub-model keeps its own account and project; else they are the aggregate's.
        internal string Account;
        internal Guid Project;
        internal Units HintUnits = Units.Meters;
        internal Units? UnitsOverride;
        internal Transform3D Transform;

        internal static unsafe System.Collections.Generic.List<LcGrAggregateModels> Of(void* aggregate)
        {
            var list = EngineBag.Get<System.Collections.Generic.List<LcGrAggregateModels>>(aggregate, "models");
            if (list == null) { EngineBag.Set(aggregate, "models", list = new System.Collections.Generic.List<LcGrAggregateModels>()); }
            return list;
        }

        internal static unsafe bool IdsFor(void* aggregate, int idx, global::LcGrUriDesc* ids)
        {
            var list = Of(aggregate);
            if (idx < 0 || idx >= list.Count) { return false; }
            var own = global::NativeMethods.LcGrAggregateDefGetIds((global::LcGrAggregateDef*)aggregate);
            EngineBag.Set(ids, "account", list[idx].Account ?? EngineBag.Get(own, "account", ""));
            EngineBag.Set(ids, "project", list[idx].Account != null ? list[idx].Project : EngineBag.Get(own, "project", Guid.Empty));
            EngineBag.Set(ids, "resource", list[idx].ModelId);
            EngineBag.Set(ids, "version", list[idx].VersionId);
            EngineBag.Set(ids, "type", (global::LcGrUriDesc.UriType)(int)LcGrUriDescUriType.Model);
            return true;
        }
    }

    public partial class LcGrAggregateDef
    {
        public unsafe LcGrAggregateDef() { LcGrNew.Block<global::LcGrAggregateDef>(this); }

        private unsafe System.Collections.Generic.List<LcGrAggregateModels> Models { get { return LcGrAggregateModels.Of((void*)m_handle); } }

        private unsafe void Add(Guid instanceId, Guid modelId, Guid versionId, Transform3D transform, Units? unitsOverride, string name)
        {
            Models.Add(new LcGrAggregateModels { InstanceId = instanceId, ModelId = modelId, VersionId = versionId, Transform = transform, UnitsOverride = unitsOverride, Name = name });
        }

        private static Transform3D Compose(double tx, double ty, double tz, double sx, double sy, double sz, double sox, double soy, double soz, double rx, double ry, double rz)
        {
            Transform3D scale = new Transform3D();
            scale.Matrix.L = new double[] { sx, 0, 0, 0, sy, 0, 0, 0, sz };
            Transform3D rotation = new Transform3D(Rotation3D.CreateFromEulerAngles(rx * Math.PI / 180.0, ry * Math.PI / 180.0, rz * Math.PI / 180.0));
            return Transform3D.Multiply(Transform3D.Multiply(scale, rotation), Transform3D.CreateTranslation(new Vector3D(tx, ty, tz)));
        }

        public void AddModel(Guid instanceId, Guid modelId, Guid versionId, string name) { Add(instanceId, modelId, versionId, null, null, name); }

        public void AddModel(Guid instanceId, Guid modelId, Guid versionId, Units unitsOverride, string name) { Add(instanceId, modelId, versionId, null, unitsOverride, name); }

        public void AddModel(Guid instanceId, Guid modelId, Guid versionId, double tx, double ty, double tz, double sx, double sy, double sz,
            double sox, double soy, double soz, double rx, double ry, double rz, LcGrAggregateDefNullableReverses reverses, string name)
        {
            Add(instanceId, modelId, versionId, Compose(tx, ty, tz, sx, sy, sz, sox, soy, soz, rx, ry, rz), null, name);
        }

        public void AddModel(Guid instanceId, Guid modelId, Guid versionId, double tx, double ty, double tz, double sx, double sy, double sz,
            double sox, double soy, double soz, double rx, double ry, double rz, LcGrAggregateDefNullableReverses reverses, Units unitsOverride, string name)
        {
            Add(instanceId, modelId, versionId, Compose(tx, ty, tz, sx, sy, sz, sox, soy, soz, rx, ry, rz), unitsOverride, name);
        }

        public Guid GetModelRefId(int idx) { return Models[idx].InstanceId; }
        public Guid GetSubModelId(int idx) { return Models[idx].ModelId; }
        public Guid GetSubModelVersionId(int idx) { return Models[idx].VersionId; }

        public bool GetSubModelUnits(int idx, ref Units units)
        {
            if (!Models[idx].UnitsOverride.HasValue) { return false; }
            units = Models[idx].UnitsOverride.Value;
            return true;
        }

        /// <summary>Copies the sub-model's transform into transform; false when it has none.</summary>
        public bool GetSubModelTransform(int idx, Transform3D transform, ref bool hintUnitsExist)
        {
            hintUnitsExist = true;
            if (Models[idx].Transform == null) { return false; }
            transform.Matrix.L = (double[])Models[idx].Transform.Matrix.L.Clone();
            transform.Matrix.T = (double[])Models[idx].Transform.Matrix.T.Clone();
            return true;
        }

        private unsafe Vector3D Direction(string key) { return EngineBag.Get<Vector3D>((void*)m_handle, key); }
        private unsafe void SetDirection(string key, Vector3D v) { EngineBag.Set((void*)m_handle, key, v); }
        public Vector3D GetWorldUp() { return Direction("world_up"); }
        public Vector3D GetWorldFront() { return Direction("world_front"); }
        public Vector3D GetWorldNorth() { return Direction("world_north"); }
        public void SetWorldUp(Vector3D v) { SetDirection("world_up", v); }
        public void SetWorldFront(Vector3D v) { SetDirection("world_front", v); }
        public void SetWorldNorth(Vector3D v) { SetDirection("world_north", v); }

        public unsafe LcGrAggregateDef(LcGrUriDesc ids, string name)
        {
            var p = LcGrNew.Block<global::LcGrAggregateDef>(this);
            EngineBag.Set(p, "name", name ?? "");
            LcGrNew.Copy(ids, global::NativeMethods.LcGrAggregateDefGetIds(p));
        }
    }
}
