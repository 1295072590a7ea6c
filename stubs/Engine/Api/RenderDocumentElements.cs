// Engine stand-in: where the engine keeps a document's render elements (render settings, tone
// mapping, lights, texture spaces) and their element classes. Keyed by the document's native handle;
// an element exists once it was first edited (the lights element, from the document's start).
using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    internal static class RenderDocumentElements
    {
        private static readonly Dictionary<IntPtr, Dictionary<Type, object>> s_elements = new Dictionary<IntPtr, Dictionary<Type, object>>();
        private static readonly Dictionary<Type, PelvoTor.clr.LcOpElementClass> s_classes = new Dictionary<Type, PelvoTor.clr.LcOpElementClass>();

        /// <summary>The document's element of type T; null when there is none and create is false.</summary>
        public static T Find<T>(PelvoTor.clr.LcOpState state, bool create, Func<T> make) where T : class
        {
            if (state == null)
                return null;
            lock (s_elements)
            {
                Dictionary<Type, object> elements;
                if (!s_elements.TryGetValue(state.Handle, out elements))
                    s_elements[state.Handle] = elements = new Dictionary<Type, object>();
                object element;
                if (!elements.TryGetValue(typeof(T), out element) && create)
                    elements[typeof(T)] = element = make();
                return element as T;
            }
        }

        /// <summary>The engine's element class of T (one per element type).</summary>
        public static unsafe PelvoTor.clr.LcOpElementClass ClassOf<T>()
        {
            lock (s_classes)
            {
                PelvoTor.clr.LcOpElementClass c;
                if (!s_classes.TryGetValue(typeof(T), out c))
                    s_classes[typeof(T)] = c = NativeHandleImpl.WrapOlder<PelvoTor.clr.LcOpElementClass>((IntPtr)NativeObjects.New<global::LcOpElementClass>());
                return c;
            }
        }

        /// <summary>A native block for a stand-in element wrapper.</summary>
        public static unsafe NativeHandleInit NewInit()
        {
            return new NativeHandleInit(NativeObjects.New<long>(), NativeHandleOwnership.Owned, null);
        }
    }
}
