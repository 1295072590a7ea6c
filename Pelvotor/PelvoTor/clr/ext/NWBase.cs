/*
 * Holds a clr.NWBase in the protected m_autogen field and exposes it read-only as AUTOGEN.
 */
using PelvoTor.api.v0000;
using System.Runtime.CompilerServices;

namespace PelvoTor.clr.ext
{
    public class NWBase
    {
        protected clr.NWBase m_autogen;
        public clr.NWBase AUTOGEN
        {
            get { return m_autogen; }
        }
    }
}
