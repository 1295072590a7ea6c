/*
 * Bit flags, combined with |, that set options-editor behaviour.
 */
using System;

namespace PelvoTor.CommonGUI.OptionsEditor
{
[Flags]
public enum EditFlags {
    eNONE = 0,
    eNO_TREE=1,
    eIGNORE_LOCKS=2,
    eADVANCED_OPTIONS=4,
    eSAVE_XML=8 }

}
