// Engine stand-in: Autodesk.Pelvotor.Api.Interop.ComApi.InwOpState10, the COM API's view of the
// document: it makes property objects and keeps the user-defined property tabs set on model items
// (by model index and item path id), which the properties window shows and a caller reads back.
using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    public class InwOpState10
    {
        private readonly Dictionary<Tuple<int, string, string>, InwOaPropertyVec> m_user_defined = new Dictionary<Tuple<int, string, string>, InwOaPropertyVec>();

        public object ObjectFactory(nwEObjectType type, object a, object b)
        {
            switch (type)
            {
                case nwEObjectType.eObjectType_nwOaProperty: return new InwOaProperty();
                case nwEObjectType.eObjectType_nwOaPropertyVec: return new InwOaPropertyVec();
                default: return null;
            }
        }

        /// <summary>Sets (replaces) the user-defined tab of that name on the item.</summary>
        public void SetUserDefined(int modelIndex, string pathId, string tabName, InwOaPropertyVec properties)
        {
            lock (m_user_defined) { m_user_defined[Tuple.Create(modelIndex, pathId, tabName)] = properties; }
        }

        /// <summary>The user-defined tab of that name on the item, or null.</summary>
        public InwOaPropertyVec GetUserDefined(int modelIndex, string pathId, string tabName)
        {
            lock (m_user_defined) { return m_user_defined.TryGetValue(Tuple.Create(modelIndex, pathId, tabName), out var v) ? v : null; }
        }
    }
}
