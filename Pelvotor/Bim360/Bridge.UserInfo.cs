// The program's own missing member of Bridge (the rest stands in Bridge.cs), written from its caller
// (UserDictionary): a user's details looked up on the Glue service under the document's root model's
// account, false (as the other Bridge calls) when there is no cloud root or the service fails.
using System;
using Autodesk.Bim360.Glue.Entities;
using Autodesk.Glue;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Bim360;

namespace Autodesk.Pelvotor.Bim360
{
  internal static partial class Bridge
  {
    static public bool TryGetUserInfo(Document document, string companyId, string loginName, out user_info_response_v1 info)
    {
      info = null;
      Bim360DocumentInfo modelrefList = new Bim360DocumentInfo(document);
      if (modelrefList.RootModel == null)
      {
        return false;
      }

      GlueRESTAPI glueRestAPI = Autodesk.Pelvotor.Api.Application.Bim360.GetRestApi(new AccountInfo { AccountId = modelrefList.RootModel.AccountId }) as GlueRESTAPI;
      if (glueRestAPI == null)
      {
        return false;
      }

      try
      {
        info = glueRestAPI.user_info(loginName);
      }
      catch (Exception) //ignore
      {
      }
      return info != null && glueRestAPI.mAPISuccess;
    }
  }
}
