// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpCommentElement, the document element that holds
// comments: its class is registered, and each document state has one.
using System.Runtime.CompilerServices;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcOpCommentElement
    {
        private static readonly ConditionalWeakTable<PelvoTor.clr.LcOwDocument, LcOpCommentElement> s_elements =
            new ConditionalWeakTable<PelvoTor.clr.LcOwDocument, LcOpCommentElement>();

        public static System.Type GetClass()
        {
            return typeof(LcOpCommentElement);
        }

        public static LcOpCommentElement Get(PelvoTor.clr.LcOwDocument state)
        {
            return state == null ? null : s_elements.GetOrCreateValue(state);
        }
    }
}
