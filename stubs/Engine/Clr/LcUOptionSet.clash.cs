// Engine stand-in: PelvoTor.clr.LcUOptionSet members the clash options use: the newer names of the option
// set's profile and flag values that the clash options pass (LcUOptionSetNames, aliased by those
// files), each standing for the value it names in the older enums.
using System.Runtime.InteropServices;

namespace PelvoTor.clr
{
    public partial class LcUOptionSet
    {
    }

    public static class LcUOptionSetNames
    {
        public static class Profile
        {
            public const LcUOptionSet.Profile COULD_PROFILE = LcUOptionSet.Profile.ePROFILE_NORMAL;
            public const LcUOptionSet.Profile LCUOPTSET_PROF_UI = LcUOptionSet.Profile.ePROFILE_NORMAL;
            public const LcUOptionSet.Profile eOSP_UI = LcUOptionSet.Profile.ePROFILE_NORMAL;
        }

        public static class Flag
        {
            public const LcUOptionSet.Flag IsCheckNoUpdate = LcUOptionSet.Flag.InUI;
            public const LcUOptionSet.Flag LCUOPTSET_FLAG_SAVE = LcUOptionSet.Flag.Default;
            public const LcUOptionSet.Flag eOSF_STANDING = LcUOptionSet.Flag.Default;
        }

        public static class MyFlag
        {
            public const LcUOptionSet.MyFlag IsCheckBox = LcUOptionSet.MyFlag.CanUserModify;
            public const LcUOptionSet.MyFlag LCUOPTSET_MY_DONT_PROPAGATE = LcUOptionSet.MyFlag.eFLAG_NO_CACHE;
            public const LcUOptionSet.MyFlag eOSMF_AUTOREFRESH = LcUOptionSet.MyFlag.eFLAG_NO_CACHE;
        }
    }
}
