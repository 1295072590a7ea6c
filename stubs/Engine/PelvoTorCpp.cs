// Engine stand-in: the native C++ helpers that PelvoTor.clr.LcOaURLDef and the link definition vectors
// call through PelvoTorCpp (array new/delete, the runtime class name, the link definition constructor).
namespace PelvoTorCpp
{
    internal static unsafe class global_cpp
    {
        internal static void* @new_array(uint size, global::LcUMemory.Alignment alignment)
        {
            return global::Module1.@new(size);
        }

        internal static void delete_array_dtor(void* p)
        {
            global::Module1.delete(p);
        }

        internal static string marshal_string(void* obj, sbyte* name)
        {
            return new string(global::Module1.cxb(obj, name));
        }
    }

    // A new link definition has no name and no link.
    internal static unsafe class LcOaURLDef
    {
        internal static global::LcOaURLDef* ctor(global::LcOaURLDef* p)
        {
            return p;
        }
    }
}
