/*
 * Combinable bit flags; eNONE is zero and each other value occupies one distinct bit.
 */
using System;

namespace Pelvotor.Options.UI
{
    [Flags]
    public enum EditFlags
    {
        eNONE = 0,
        eNO_TREE = 1,
        eIGNORE_LOCKS = 1 << 1,
        eADVANCED_OPTIONS = 1 << 2,
        eSAVE_XML = 1 << 3
    }
}
