// Engine stand-in: Autodesk.Pelvotor.Api.Interop.ComApi.InwOaPropertyVec, a list of properties.
using System.Collections.ObjectModel;

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    public class InwOaPropertyVec
    {
        private readonly Collection<InwOaProperty> m_properties = new Collection<InwOaProperty>();

        public Collection<InwOaProperty> Properties()
        {
            return m_properties;
        }
    }
}
