// Engine stand-in: Autodesk.Pelvotor.Api.Interop.ComApi.nwEObjectType, the kinds of object the COM
// API's state makes (ObjectFactory).
namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    public enum nwEObjectType
    {
        eObjectType_nwOaProperty,
        eObjectType_nwOaPropertyVec,
    }
}
