namespace PelvoTor
{
    namespace api
    {
        namespace v0000
        {
            /// <summary>
            /// A scene object's attribute (or a scene node seen as one), named like any scene object.
            /// </summary>
            public interface IAttribute : PelvoTor.api.v0000.ISceneBase
            {
            }
        }
        namespace v0600
        {
            /// <summary>
            /// A scene object's attribute (or a scene node seen as one), named like any scene object.
            /// </summary>
            public interface IAttribute : PelvoTor.api.v0600.ISceneBase
            {
            }
        }
    }
}
