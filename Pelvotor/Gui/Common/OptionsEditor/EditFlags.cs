/*
 * Bit flags, each a distinct power of two, combined with bitwise OR.
 */
namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    using System;

    [Flags]
    public enum EditFlags
    {
        /// <summary>
        /// Zero value, meaning no flags are set.
        /// </summary>
        eNONE = 0,
        eNO_TREE = 1,
        eIGNORE_LOCKS = 2,
        eADVANCED_OPTIONS = 4,
        eSAVE_XML = 8
    }
}
