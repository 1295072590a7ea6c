// Host API stand-in: Autodesk.Pelvotor.Api.Bim360.IApplicationBim360, what Application.Bim360 answers
// with; the Glue REST back end (015 GlueRestImpl) implements it and the host is handed it through
// ApplicationImpl.SetBIM360.
using System;
using System.Collections.ObjectModel;

namespace Autodesk.Pelvotor.Api.Bim360
{
    public interface IApplicationBim360
    {
        ResourceInfo ParseBim360Uri(string input);
        bool TryParseBim360Uri(string input, out ResourceInfo resourceInfo);
        Collection<AccountInfo> Accounts { get; }
        object GetRestApi(AccountInfo accountInfo);
        object GetRestApiV3(AccountInfo accountInfo);
        bool IsSignedIn { get; }
        bool HasAnyBim360ModelOpen { get; }
        event EventHandler RefreshBeginning;
        event EventHandler RefreshComplete;
    }
}
