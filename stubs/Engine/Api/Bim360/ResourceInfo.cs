// Host API stand-in: Autodesk.Pelvotor.Api.Bim360.ResourceInfo, what a bim360:// URI names.
using System;

namespace Autodesk.Pelvotor.Api.Bim360
{
    public class ResourceInfo
    {
        public string AccountId { get; set; }
        public Guid ProjectId { get; set; }
        public Guid Id { get; set; }
        public Guid VersionId { get; set; }
        public Guid? ParentId { get; set; }
        public string DisplayName { get; set; }
        public ResourceType Type { get; set; }
    }
}
