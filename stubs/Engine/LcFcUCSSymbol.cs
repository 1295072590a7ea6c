// Engine stand-in: the native calls of 025's UCS symbol wrapper (Api.Interop.LcFcUCSSymbol calls them
// as its own nXxx members). The symbol's position, X and Y directions and sizes are kept on the native
// object (EngineBag) and read back; Z is X x Y. Drawing and the drawn symbol's box are the renderer's
// and give the empty value.
using System;

namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcFcUCSSymbol
    {
        private static unsafe global::LcLPos3f.Values Vector(global::LcFcUCSSymbol* self, string key)
        {
            var v = EngineBag.Get<global::LcLPos3f.Values>(self, key);
            if (v == null)
                EngineBag.Set(self, key, v = new global::LcLPos3f.Values());
            return v;
        }

        private static unsafe void Store(global::LcFcUCSSymbol* self, string key, void* from)
        {
            var v = NativeObjects.State<global::LcLVec3f.Values>(from);
            var to = Vector(self, key);
            to.X = v.X; to.Y = v.Y; to.Z = v.Z;
        }

        private static unsafe void Load(global::LcFcUCSSymbol* self, string key, void* to)
        {
            var from = Vector(self, key);
            var v = NativeObjects.State<global::LcLVec3f.Values>(to);
            v.X = from.X; v.Y = from.Y; v.Z = from.Z;
        }

        internal static unsafe void nSetPosition(global::LcFcUCSSymbol* self, global::LcLPos3f* pos)
        {
            var v = NativeObjects.State<global::LcLPos3f.Values>(pos);
            var to = Vector(self, "position");
            to.X = v.X; to.Y = v.Y; to.Z = v.Z;
        }

        internal static unsafe global::LcLPos3f* nGetPosition(global::LcFcUCSSymbol* self)
        {
            var from = Vector(self, "position");
            global::LcLPos3f* copy = NativeObjects.New<global::LcLPos3f>();
            var v = NativeObjects.State<global::LcLPos3f.Values>(copy);
            v.X = from.X; v.Y = from.Y; v.Z = from.Z;
            return copy;
        }

        internal static unsafe void nSetDirections(global::LcFcUCSSymbol* self, global::LcLUnitVec3f* x, global::LcLUnitVec3f* y) { Store(self, "x", x); Store(self, "y", y); }
        internal static unsafe void nSetXDirection(global::LcFcUCSSymbol* self, global::LcLUnitVec3f* x) { Store(self, "x", x); }
        internal static unsafe void nSetYDirection(global::LcFcUCSSymbol* self, global::LcLUnitVec3f* y) { Store(self, "y", y); }
        internal static unsafe void nGetXDirection(global::LcFcUCSSymbol* self, global::LcLUnitVec3f* x) { Load(self, "x", x); }
        internal static unsafe void nGetYDirection(global::LcFcUCSSymbol* self, global::LcLUnitVec3f* y) { Load(self, "y", y); }

        internal static unsafe void nGetZDirection(global::LcFcUCSSymbol* self, global::LcLUnitVec3f* z)
        {
            global::LcLPos3f.Values x = Vector(self, "x"), y = Vector(self, "y");
            var v = NativeObjects.State<global::LcLVec3f.Values>(z);
            v.X = x.Y * y.Z - x.Z * y.Y;
            v.Y = x.Z * y.X - x.X * y.Z;
            v.Z = x.X * y.Y - x.Y * y.X;
        }

        internal static unsafe void nGetDirections(global::LcFcUCSSymbol* self, global::LcLUnitVec3f* x, global::LcLUnitVec3f* y, global::LcLUnitVec3f* z)
        {
            nGetXDirection(self, x);
            nGetYDirection(self, y);
            nGetZDirection(self, z);
        }

        internal static unsafe bool nSetSize(global::LcFcUCSSymbol* self, double headRadius, double headLen, double shaftRadius, double shaftLen, uint sizes)
        {
            EngineBag.Set(self, "size", new[] { headRadius, headLen, shaftRadius, shaftLen, sizes });
            return true;
        }

        internal static unsafe void nRender(global::LcFcUCSSymbol* self, global::LcOaViewer* viewer) { }
        internal static unsafe void nGetBoundingBox(global::LcFcUCSSymbol* self, global::LcLBox3f* box, global::LcOaViewer* viewer) { }
    }
}
