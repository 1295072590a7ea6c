/*
 * Resolves a login name to a "first last" display name, caching each successful lookup in a static
 * dictionary and falling back to the login name itself.
 */
using System.Collections.Generic;
using System.Web;
using Autodesk.Bim360.Glue.Entities;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Bim360
{
    public static class UserDictionary
    {
        /// <summary>
        /// Entries are only ever added here, never removed.
        /// </summary>
        static Dictionary<string, string> m_users = new Dictionary<string, string>();

        public static string GetDisplayName(string loginName)
        {
            if (m_users.ContainsKey(loginName))
            {
                return m_users[loginName];
            }

            // Failed lookups are not cached, so later calls for that login retry.
            if (Bridge.TryGetUserInfo(Autodesk.Pelvotor.Api.Application.ActiveDocument, "", loginName, out user_info_response_v1 info))
            {
                m_users[loginName] = info.first_name + " " + info.last_name;
                return m_users[loginName];
            }

            return loginName;
        }
    }
}
