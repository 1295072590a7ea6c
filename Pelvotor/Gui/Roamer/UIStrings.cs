/*
 * Exposes UI text as static properties whose getters all call ResolveString, which uses the
 * calling property's name, filled in through CallerMemberName, both as the cache key and as the
 * suffix of a resource name. On the first read of a property, the prefixed name is looked up
 * through LcUResource.FindString, with the bare property name passed as the default name, and the
 * result is cached in a dictionary. Later reads return the cached string without another lookup.
 * Nothing in the class removes entries, so a value resolved once stays for the life of the
 * process.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    using LcUResource = PelvoTor.clr.LcUResource;
  /// <summary>
  /// Adding a text needs only a new property whose body is ResolveString(); its name decides the
  /// resource key, so Close looks up "RoamerGUI_UIStrings_Close".
  /// </summary>
  static class UIStrings
  {
    /// <summary>
    /// Each getter passes no argument, so the compiler supplies the property's own name; renaming a
    /// property changes which resource it reads.
    /// </summary>
    public static string MessageCenterTitle => ResolveString();
    public static string MessageCenterClear => ResolveString();

    public static string Close => ResolveString();

    public static string PivotLocked => ResolveString();
    public static string PivotUnlocked => ResolveString();

    public static string StartPoint => ResolveString();
    public static string EndPoint => ResolveString();
    public static string PointDifference => ResolveString();
    public static string MeasureCopyWithUnits => ResolveString();
    public static string Copy => ResolveString();

    /// <summary>
    /// Each Info property is a separate key with its own resource, and it is resolved and cached
    /// independently of its partner.
    /// </summary>
    public static string AlignmentTitle => ResolveString();
    public static string AlignmentPathGroup => ResolveString();
    public static string AlignmentPickPath => ResolveString();
    public static string AlignmentStartStation => ResolveString();
    public static string AlignmentCurrentStation => ResolveString();
    public static string AlignmentEndStation => ResolveString();

    public static string AlignmentEyeGroup => ResolveString();
    public static string AlignmentTargetGroup => ResolveString();

    public static string AlignmentLookHorizontal => ResolveString();
    public static string AlignmentLookHorizontalInfo => ResolveString();
    public static string AlignmentLookAlong => ResolveString();
    public static string AlignmentLookAlongInfo => ResolveString();
    public static string AlignmentLookAt => ResolveString();
    public static string AlignmentLookAtInfo => ResolveString();

    public static string AlignmentNavigationGroup => ResolveString();
    public static string AlignmentWithSectionPlane => ResolveString();
    public static string AlignmentWithSectionPlaneInfo => ResolveString();

    public static string AlignmentDriveSpeed => ResolveString();
    public static string AlignmentDriveSpeedInfo => ResolveString();
    public static string AlignmentEyeHeight => ResolveString();
    public static string AlignmentEyeHeightInfo => ResolveString();
    public static string AlignmentEyeOffset => ResolveString();
    public static string AlignmentEyeOffsetInfo => ResolveString();
    public static string AlignmentEyeSetback => ResolveString();
    public static string AlignmentEyeSetbackInfo => ResolveString();
    public static string AlignmentTargetHeight => ResolveString();
    public static string AlignmentTargetHeightInfo => ResolveString();
    public static string AlignmentTargetOffset => ResolveString();
    public static string AlignmentTargetOffsetInfo => ResolveString();

    public static string AlignmentGoToStartStation => ResolveString();
    public static string AlignmentGoToStartStationInfo => ResolveString();
    public static string AlignmentGoToPrevStation => ResolveString();
    public static string AlignmentGoToPrevStationInfo => ResolveString();
    public static string AlignmentGoToPrevIncStation => ResolveString();
    public static string AlignmentGoToPrevIncStationInfo => ResolveString();
    public static string AlignmentGoToNextIncStation => ResolveString();
    public static string AlignmentGoToNextIncStationInfo => ResolveString();
    public static string AlignmentGoToNextStation => ResolveString();
    public static string AlignmentGoToNextStationInfo => ResolveString();
    public static string AlignmentGoToEndStation => ResolveString();
    public static string AlignmentGoToEndStationInfo => ResolveString();

    public static string AlignmentPlayPause => ResolveString();
    public static string AlignmentPlayPauseInfo => ResolveString();
    public static string AlignmentStepInc => ResolveString();
    public static string AlignmentStepIncInfo => ResolveString();

    public static string AppManTitle => ResolveString();
    public static string AppManEnabled => ResolveString();
    public static string AppManAuthor => ResolveString();
    public static string AppManVersion => ResolveString();
    public static string AppManInstallPath => ResolveString();
    public static string AppManComponents => ResolveString();
    public static string AppManOpenStore => ResolveString();
    public static string AppManUpdateAvailable => ResolveString();
    public static string AppManGetUpdate => ResolveString();

    public static string FileVersionTitle => ResolveString();
    public static string FileVersionContent => ResolveString();
    public static string FileVersionExpandedContent => ResolveString();

    public static string NWIATabName => ResolveString();
    public static string NWIAGetStarted => ResolveString();
    public static string NWIAUsage => ResolveString();
    public static string NWIAFindAddin => ResolveString();
    public static string NWIAOpenProductPage => ResolveString();
    public static string NWIALearnMore => ResolveString();
    public static string PropertyFavouritesTitle => ResolveString();

    /// <summary>
    /// For example, AppManTitle is cached under "AppManTitle" and looked up as
    /// "RoamerGUI_UIStrings_AppManTitle".
    /// </summary>
    private static string ResolveString([CallerMemberName] string property_name = "")
    {
      string value;

      // Only a cache miss does the lookup. Whatever FindString returns is cached, so a key is
      // never looked up a second time.
      if ( !s_cache.TryGetValue( property_name, out value ) )
      {
        string name = "RoamerGUI_UIStrings_" + property_name;

        value = ResolveExplicit( name, property_name );

        // Add throws on a duplicate key; here it runs only after TryGetValue has found no entry.
        s_cache.Add( property_name, value );
      }

      return value;
    }

    /// <summary>
    /// The parameter named property_name receives the full prefixed resource name, and default_name
    /// receives the bare property name; both go to FindString in that order.
    /// </summary>
    private static string ResolveExplicit( string property_name, string default_name )
    {
      return LcUResource.FindString( property_name, default_name );
    }

    /// <summary>
    /// Keyed by bare property name and filled lazily, one entry per property on its first read.
    /// </summary>
    private static readonly Dictionary<string, string> s_cache =
      new Dictionary<string, string>();
  }
}
