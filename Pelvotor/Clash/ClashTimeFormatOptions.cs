/*
 * Lazily builds a standing UI option set of three wide-string time format entries and registers it
 * under the tools.clash.timeformats path. Reading OptionSet calls DefineOptions first, so the set
 * exists by the time it is returned. UndefineOptions removes the registration and clears the
 * cached set, so the next read builds and registers it again.
 */
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Clash {
  using LcUOptionSet = PelvoTor.clr.LcUOptionSet;
  using LcUExOptionSet = PelvoTor.clr.LcUExOptionSet;
  using LcUOption = PelvoTor.clr.LcUOption;
  using LcUOptionSetProfile = PelvoTor.clr.LcUOptionSetNames.Profile;
  using LcUOptionSetFlag = PelvoTor.clr.LcUOptionSetNames.Flag;
  using LcUOptionSetMyFlag = PelvoTor.clr.LcUOptionSetNames.MyFlag;
  public static class ClashTimeFormatOptions {
    public static LcUOptionSet OptionSet {
      get {
        DefineOptions();
        return m_option_set;
      }
    }

    /// <summary>
    /// The null check makes repeated calls harmless: the set is built and registered only while no
    /// set is cached.
    /// </summary>
    internal static void DefineOptions() {
      if(m_option_set == null) {
        m_option_set = DefineOptionSet("F", "HH:mm:ss dd-MM-yyyy", "c");
        LcUOption.DefineSet(s_options_base, m_option_set, LcUOptionSetProfile.eOSP_UI, LcUOptionSetFlag.eOSF_STANDING);
      }
    }

    /// <summary>
    /// The three arguments become the default values of the entries, each defined with the UI
    /// profile, and the set carries the auto-refresh flag.
    /// </summary>
    private static LcUExOptionSet DefineOptionSet(string lastruntime, string clashtime, string animatortime) {
      LcUExOptionSet set = new LcUExOptionSet();
      set.SetMyFlags(LcUOptionSetMyFlag.eOSMF_AUTOREFRESH);
      set.DefineWideString("lastruntime", lastruntime, LcUOptionSetProfile.eOSP_UI);
      set.DefineWideString("clashtime", clashtime, LcUOptionSetProfile.eOSP_UI);
      set.DefineWideString("animatortime", animatortime, LcUOptionSetProfile.eOSP_UI);
      return set;
    }

    internal static void UndefineOptions() {
      if(m_option_set != null) {
        LcUOption.Undefine(s_options_base);
        m_option_set = null;
      }
    }

    private static string s_options_base = "tools.clash.timeformats";

    private static LcUOptionSet m_option_set = null;
  }
}
