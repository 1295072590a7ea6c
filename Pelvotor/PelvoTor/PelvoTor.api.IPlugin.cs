namespace PelvoTor
{
    namespace api
    {
        namespace v0000
        {
            /// <summary>
            /// Base of every plug-in interface of this version; the loader tells the kinds apart by
            /// the interfaces that derive from it.
            /// </summary>
            public interface IPlugin
            {
            }

            /// <summary>
            /// One view onto a document, as listed by IViewersColl.
            /// </summary>
            public interface IViewer : PelvoTor.api.v0000.IObj
            {
            }
        }
        namespace v0600
        {
            /// <summary>
            /// Base of every plug-in interface of this version; the loader tells the kinds apart by
            /// the interfaces that derive from it.
            /// </summary>
            public interface IPlugin
            {
            }

            /// <summary>
            /// One view onto a document, as listed by IViewersColl.
            /// </summary>
            public interface IViewer : PelvoTor.api.v0600.IObj
            {
            }
        }
    }
}
