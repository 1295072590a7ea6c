/*
 * Data-contract enum with two members, image and solarstudy, each serialized by its name.
 */
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Autodesk.Pelvotor.RenderPlugin.Raas
{
    [DataContract]
    public enum RenderingType
    {
        [EnumMember]
        image,

        [EnumMember]
        solarstudy,
    }
}
