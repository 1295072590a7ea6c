// Host API stand-in: Autodesk.Pelvotor.Api.Bim360.AccountInfo, a BIM 360 account and its user token.
using System;

namespace Autodesk.Pelvotor.Api.Bim360
{
    public class AccountInfo
    {
        public string AccountId { get; set; }
        public Guid AccountGuid { get; set; }
        public string Name { get; set; }
        public string UserType { get; set; }
        public string AuthToken { get; set; }
    }
}
