/*
 * Supplies display strings and unit-suffixed labels for the Roamer UI. Most string properties call
 * ResolveString, which uses the property's own name both to build a resource key and as the
 * fallback text, and keeps the first result in a per-name cache. ResolveExplicit is the only code
 * here that reads LcUResource, and its two-argument form returns the fallback instead while
 * IsInUnitTest is set. AppendLinearUnit and AppendAngularUnit add the current unit abbreviation
 * from the unit preferences, and two markup-extension and converter pairs let XAML bindings apply
 * them, each extension handing out one shared converter.
 */
using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common.View;
using System.Runtime.CompilerServices;
using System.Windows.Markup;
using System.Windows.Data;
using System.Globalization;

namespace Autodesk.Pelvotor.Roamer.UI
{
    using LcOaUnit = PelvoTor.clr.LcOaUnit;
    using LcOaUnitProps = PelvoTor.clr.LcOaUnitProps;
    using LcUResource = PelvoTor.clr.LcUResource;
    /// <summary>
    /// Static, so the cache and IsInUnitTest are process-wide: every caller and every XAML
    /// reference to these properties sees the same state.
    /// </summary>
    public static class UIStrings
    {
        /// <summary>
        /// Must be set before a string is first read to take effect for it: ResolveExplicit checks
        /// it on each call, but ResolveString keeps whatever it got first, so changing it later
        /// only affects PropertiesTitle and direct two-argument ResolveExplicit calls.
        /// </summary>
        public static bool IsInUnitTest { get; set; }
        /// <summary>
        /// Keyed by the property name, not the full resource key; entries are added on first read
        /// and never removed or refreshed, so a value read once stays for the rest of the process.
        /// </summary>
        private static readonly Dictionary<string, string> s_cache = new Dictionary<string, string>();

        /// <summary>
        /// Each getter like this one passes its own name through CallerMemberName, so OK reads the
        /// key "RoamerUI_UIStrings_OK" with fallback "OK"; renaming a property therefore changes
        /// the resource key it looks up.
        /// </summary>
        public static string OK => ResolveString();

        public static string Cancel => ResolveString();

        public static string Close => ResolveString();

        public static string Sort => ResolveString();

        public static string Delete => ResolveString();

        public static string Edit => ResolveString();

        public static string Editing => ResolveString();

        public static string Create => ResolveString();

        public static string Copy => ResolveString();

        public static string CopyToClipboard => ResolveString();

        public static string Save => ResolveString();

        public static string View => ResolveString();

        public static string Update => ResolveString();

        public static string Rename => ResolveString();

        public static string Play => ResolveString();

        public static string Add => ResolveString();

        public static string ClearAll => ResolveString();

        public static string Name => ResolveString();

        public static string Category => ResolveString();

        public static string Property => ResolveString();

        public static string Condition => ResolveString();

        public static string Value => ResolveString();

        public static string OpenFolder => ResolveString();
        public static string OpenURL => ResolveString();
        public static string FilterAllFiles => ResolveString();

        public static string OverrideTransparency => ResolveString();
        public static string OverrideTransform => ResolveString();

        public static string ExportNWD => ResolveString();
        public static string ExportOptions => ResolveString();
        public static string ExportExcludeHiddenItems => ResolveString();
        public static string ExportExcludeObjectProperties => ResolveString();
        public static string ExportEmbedXrefs => ResolveString();
        public static string ExportFileFormatLabel => ResolveString();

        public static string ImportExport => ResolveString();

        public static string SavedViewpointsTitle => ResolveString();
        public static string NewFolder => ResolveString();
        public static string SaveViewpoint => ResolveString();
        public static string AddViewpointAnimation => ResolveString();
        public static string AddViewpointAnimationCut => ResolveString();
        public static string EditViewpoint => ResolveString();
        public static string EditViewpoints => ResolveString();
        public static string EditViewpointAnimation => ResolveString();
        public static string EditViewpointAnimationCut => ResolveString();
        public static string EditViewpointAnimationCutDelayInSeconds => ResolveString();
        public static string EditViewpointCollision => ResolveString();
        public static string AddCopy => ResolveString();
        /// <summary>
        /// Two properties share this line; each still passes its own name, so DefaultViewName
        /// resolves "RoamerUI_UIStrings_DefaultViewName" independently of AddComment.
        /// </summary>
        public static string AddComment => ResolveString(); public static string DefaultViewName => ResolveString();
        public static string DefaultAnimationName => ResolveString();
        public static string DefaultCutName => ResolveString();
        public static string ImportViewpoints => ResolveString();
        public static string ExportViewpoints => ResolveString();
        public static string ExportViewpointsReport => ResolveString();
        public static string CurrentViewpoint => ResolveString();
        public static string CopyName => ResolveString();
        public static string Help => ResolveString();
        public static string Camera => ResolveString();
        public static string Position => ResolveString();
        public static string LookAt => ResolveString();
        public static string Roll => ResolveString();
        public static string Tilt => ResolveString();
        public static string Motion => ResolveString();
        public static string Duration => ResolveString();
        public static string Radius => ResolveString();
        public static string Angle => ResolveString();
        public static string Distance => ResolveString();
        public static string Enable => ResolveString();
        public static string ViewpointVerticalFoV => ResolveString();
        public static string ViewpointHorizontalFoV => ResolveString(); public static string ViewpointVerticalOffset => ResolveString();
        public static string ViewpointHorizontalOffset => ResolveString();
        public static string ViewpointLensSqueeze => ResolveString();
        public static string ViewpointLinearSpeed => ResolveString();
        public static string ViewpointAngularSpeed => ResolveString(); public static string ViewpointAttrsTitle => ResolveString();
        public static string ViewpointAttrHide => ResolveString();
        public static string ViewpointAttrAppearance => ResolveString();
        public static string ViewpointAnimLoop => ResolveString();
        public static string ViewpointAnimSmoothing => ResolveString();
        public static string ViewpointViewer => ResolveString();
        public static string ViewpointEyeOffset => ResolveString();
        public static string ViewpointThirdPerson => ResolveString();
        public static string ViewpointAutoZoom => ResolveString();
        public static string ViewpointAvatar => ResolveString();
        public static string ViewpointCollisionOptions => ResolveString();
        public static string ViewpointCollision => ResolveString();
        public static string ViewpointGravity => ResolveString();
        public static string ViewpointAutoCrouch => ResolveString(); public static string ViewpointHasVisOverrides => ResolveString();
        public static string ViewpointHasMatOverrides => ResolveString();
        /// <summary>
        /// The one property that skips ResolveString: it reads the fixed key "RoamerGUI_Properties"
        /// with fallback "Properties", so its key doesn't follow the property name, and it isn't
        /// cached, calling ResolveExplicit on every read.
        /// </summary>
        public static string PropertiesTitle => ResolveExplicit("RoamerGUI_Properties", "Properties");
        public static string PropsPanelPropertyHeading => ResolveString();
        public static string PropsPanelValueHeading => ResolveString(); public static string PropsPanelContextMenuCopyValue => ResolveString();
        public static string PropsPanelContextMenuCopyRow => ResolveString();
        public static string PropsPanelContextMenuCopyRows => ResolveString();
        public static string PropsPanelContextMenuCopyAll => ResolveString();
        public static string PropsPanelContextMenuCopyAllCsv => ResolveString();
        public static string PropsPanelContextMenuFindMatchingItems => ResolveString();
        public static string PropsPanelContextMenuCreateSearch => ResolveString();
        public static string PropsPanelContextMenuAddToExistingSearch => ResolveString();
        public static string PropsPanelContextMenuCreateSearchSet => ResolveString();
        public static string PropsPanelContextMenuDelete => ResolveString();
        public static string PropsPanelContextMenuRename => ResolveString();
        public static string PropsPanelContextMenuEditValues => ResolveString();
        public static string PropsPanelCustom => ResolveString(); public static string PropsPanelAddUserDataTab => ResolveString();
        public static string PropsPanelDeleteUserDataTab => ResolveString();
        public static string PropsPanelRenameUserDataTab => ResolveString();
        public static string PropsPanelInsertNewProperty => ResolveString();
        public static string PropsPanelString => ResolveString();
        public static string PropsPanelBoolean => ResolveString();
        public static string PropsPanelFloat => ResolveString();
        public static string PropsPanelInteger => ResolveString();
        public static string PropsPanelSingleList => ResolveString(); public static string PropsPanelAutoZoom => ResolveString();
        public static string PropsPanelBreadcrumbs => ResolveString();
        public static string PropsPanelSortCategories => ResolveString(); public static string PropsPanelUserDataTab => ResolveString();
        public static string PropsPanelNoItemsSelected => ResolveString();
        public static string PropsPanelHighlightChanges => ResolveString();
        public static string PropSetsAllSets => ResolveString();
        public static string PropSetsMultipleSets => ResolveString();
        public static string PropSetsManageSets => ResolveString();
        public static string PropSetsTitle => ResolveString();
        public static string PropSetsCreateTitle => ResolveString();
        public static string PropSetsEditTitle => ResolveString();
        public static string PropSetsEditDescription => ResolveString();
        public static string PropSetsViewTitle => ResolveString();
        public static string PropSetsSelectedCount => ResolveString();
        public static string PropSetsDeleteQuestionTitle => ResolveString();
        public static string PropSetsDeleteQuestion => ResolveString();

        public static string PublishNWD => ResolveString();
        public static string PublishOptions => ResolveString();
        public static string PublishTitle => ResolveString();
        public static string PublishSubject => ResolveString();
        public static string PublishAuthor => ResolveString();
        public static string PublishPublisher => ResolveString();
        public static string PublishPublishedFor => ResolveString();
        public static string PublishCopyright => ResolveString();
        public static string PublishKeywords => ResolveString();
        public static string PublishComments => ResolveString();
        public static string PublishPassword => ResolveString();
        public static string PublishConfirmPassword => ResolveString();
        public static string PublishDisplayAtPassword => ResolveString();
        public static string PublishExpires => ResolveString(); public static string PublishMayBeResaved => ResolveString();
        public static string PublishDisplayOnOpen => ResolveString();
        public static string PublishEmbedDataTools => ResolveString();
        public static string PublishAccWarning => ResolveString();
        public static string SunOnWarning => ResolveString();
        public static string EnterPassword => ResolveString();

        /// <summary>
        /// A string property like the others, unrelated to the resolving methods despite its name;
        /// it reads "RoamerUI_UIStrings_ResolveDialog".
        /// </summary>
        public static string ResolveDialog => ResolveString();
        public static string ResolveMessage => ResolveString();

        public static string ResolveReferringFile => ResolveString();
        public static string ResolveReferencedFile => ResolveString();
        public static string ResolveAddToSearchPath => ResolveString();
        public static string ResolveIgnore => ResolveString();
        public static string ResolveIgnoreAll => ResolveString();
        public static string Browse => ResolveString();
        public static string WindowSizeDialog => ResolveString();
        public static string WindowSizeType => ResolveString();
        public static string AspectRatio => ResolveString();

        public static string SceneStatsTitle => ResolveString();

        public static string CompareTitle => ResolveString();

        public static string SelInspTitle => ResolveString();
        public static string SelInspItemsSelected => ResolveString();
        public static string SelInspSaveSelection => ResolveString();
        public static string SelInspDeselect => ResolveString();
        public static string SelInspShowItem => ResolveString();
        public static string SelInspExport => ResolveString();
        public static string ExportToCSV => ResolveString();
        public static string ExportCSV => ResolveString();
        public static string ExportToExcel => ResolveString();
        public static string ExportExcel => ResolveString();
        public static string Width => ResolveString();
        public static string Height => ResolveString();

        public static string ModelUnits => ResolveString();
        public static string SheetUnits => ResolveString(); public static string Units => ResolveString();
        public static string FileTransform => ResolveString();
        public static string UnitsAndTransform => ResolveString();
        public static string Transform => ResolveString();
        public static string Origin => ResolveString();
        public static string ReflectedTransform => ResolveString();
        public static string Rotation => ResolveString();
        public static string RotateAbout => ResolveString();
        public static string Scale => ResolveString();
        public static string Uniform => ResolveString();
        public static string MultipleTransforms => ResolveString();

        public static string EditLinks => ResolveString();
        public static string EditLink => ResolveString();
        public static string AddLink => ResolveString();
        public static string AttachmentPoints => ResolveString();
        public static string LinkURL => ResolveString();

        public static string FindItemsTitle => ResolveString();

        public static string FindItemsAddCondition => ResolveString();

        public static string FindItemsSearchSettings => ResolveString();

        public static string FindItemsSearchOption => ResolveString();

        public static string FindItemsPruneBelow => ResolveString();

        public static string FindItemsImport => ResolveString();

        public static string FindItemsExport => ResolveString();

        public static string FindItemsFirst => ResolveString();

        public static string FindItemsNext => ResolveString();

        public static string FindItemsAll => ResolveString();

        public static string FindItemsIgnoreCase => ResolveString();

        public static string FindItemsIgnoreDiacritics => ResolveString();

        public static string FindItemsIgnoreWidths => ResolveString();

        public static string FindItemsMatchCase => ResolveString();

        public static string FindItemsMatchDiacritics => ResolveString();

        public static string FindItemsMatchWidths => ResolveString();

        public static string FindItemsOR => ResolveString();

        public static string FindItemsNegate => ResolveString();

        public static string FindItemsDeleteOne => ResolveString();

        public static string FindItemsDeleteAll => ResolveString();

        public static string FindItemsInsertBelow => ResolveString();

        public static string FindItemsDuplicate => ResolveString();

        public static string FindItemsNoneFound => ResolveString();
        public static string FindItemsFindRestart => ResolveString();

        public static string LogicalOR => ResolveString();

        public static string LogicalAND => ResolveString();

        public static string LogicalNOT => ResolveString();

        public static string CommentsTitle => ResolveString();

        public static string FindCommentsTitle => ResolveString();

        public static string SelectionSetsTitle => ResolveString();
        public static string SelectionSetsSetCurrentSelection => ResolveString();
        public static string SelectionSetsDuplicate => ResolveString();
        public static string SelectionSetsHide => ResolveString();
        public static string SelectionSetsShow => ResolveString();
        public static string SelectionSetsUnhide => ResolveString();
        public static string SelectionSetsSaveSelection => ResolveString();
        public static string SelectionSetsSaveSearch => ResolveString();

        public static string SavedSelection => ResolveString();
        public static string SavedSearch => ResolveString();

        public static string SelectionTreeCollapseAll => ResolveString();

        public static string TreeSearchCollapseAll => ResolveString();

        public static string TreeSearchFindNext => ResolveString();

        public static string Default => ResolveString();

        public static string RulesEditorTitle => ResolveString();
        public static string RuleName => ResolveString();
        public static string RuleTemplates => ResolveString();
        public static string RuleDescription => ResolveString();
        public static string RuleSelectingValueFor => ResolveString();
        public static string RuleSwitchTitle => ResolveString();
        public static string RuleSwitchQuestion => ResolveString();

        /// <summary>
        /// Underscores in the name carry into the key unchanged, giving
        /// "RoamerUI_UIStrings_EditLinks_Add" with fallback "EditLinks_Add".
        /// </summary>
        public static string EditLinks_Add => ResolveString();
        public static string EditLinks_Edit => ResolveString();
        public static string EditLinks_Follow => ResolveString();
        public static string EditLinks_Delete => ResolveString();
        public static string EditLinks_MakeDefault => ResolveString();
        public static string EditLinks_MoveUp => ResolveString();
        public static string EditLinks_MoveDown => ResolveString();

        public static string SetsEditDescription => ResolveString();

        public static string ViewpointsEditDescription => ResolveString();

        /// <summary>
        /// CallerMemberName fills property_name with the calling member's name, so called from a
        /// getter it receives that property's name. On a cache miss it resolves once through
        /// ResolveExplicit with the prefixed key and the bare name as fallback, stores the result,
        /// and later reads of the same property return the stored string without touching
        /// resources.
        /// </summary>
        private static string ResolveString([CallerMemberName] string property_name = "")
        {
            if (!s_cache.TryGetValue(property_name, out string str))
            {
                str = ResolveExplicit("RoamerUI_UIStrings_" + property_name, property_name);
                // Reached only when the lookup missed, so Add doesn't meet an existing key here;
                // the stored value is whatever ResolveExplicit returned, including the bare
                // fallback name.
                s_cache.Add(property_name, str);
            }

            return str;
        }
        /// <summary>
        /// Reads the current linear unit and format preferences on every call, so the suffix
        /// follows the preference at the moment of the call; dimensions goes straight to
        /// GetUnitAbbreviation, and the linear converter below passes 1. Example: text "Width" with
        /// an abbreviation u gives "Width (u)".
        /// </summary>
        public static string AppendLinearUnit(string text, int dimensions)
        {
            LcOaUnit.GetUnitAbbreviation(LcOaUnitProps.GetLinearUnitPref(), LcOaUnitProps.GetLinearFormatPref(), out var unit, dimensions);
            // A null text still yields a result, since string concatenation treats null as empty:
            // null becomes " (u)".
            return text + " (" + unit + ")";
        }

        /// <summary>
        /// Same pattern as AppendLinearUnit but with the angular unit and format preferences and no
        /// dimension argument, so the suffix tracks the angular preference at call time.
        /// </summary>
        public static string AppendAngularUnit(string text)
        {
            LcOaUnit.GetUnitAbbreviation(LcOaUnitProps.GetAngularUnitPref(), LcOaUnitProps.GetAngularFormatPref(), out var unit);
            return text + " (" + unit + ")";
        }

        /// <summary>
        /// The name is used as the whole key, with no prefix and no fallback; unlike the
        /// two-argument overload it ignores IsInUnitTest and always goes to
        /// LcUResource.FindStringRequired.
        /// </summary>
        public static string ResolveExplicit(string property_name)
        {
            return LcUResource.FindStringRequired(property_name);
        }

        /// <summary>
        /// Used by ResolveString and PropertiesTitle. While IsInUnitTest is true it returns
        /// default_name without touching LcUResource; otherwise it hands both the key and
        /// default_name to LcUResource.FindString.
        /// </summary>
        public static string ResolveExplicit(string property_name, string default_name)
        {
            return IsInUnitTest ? default_name : LcUResource.FindString(property_name, default_name);
        }
    }

    /// <summary>
    /// Lets XAML create the linear-unit converter inline as a markup extension; the attribute
    /// declares the converter type that ProvideValue returns.
    /// </summary>
    [MarkupExtensionReturnType(typeof(AppendLinearUnitValueConverter))]
    public sealed class AppendLinearUnitsValueConverterExtension : MarkupExtension
    {
        /// <summary>
        /// Static, so one converter instance is shared by every use of this extension in all XAML
        /// that references it; it is created on the first ProvideValue.
        /// </summary>
        static AppendLinearUnitValueConverter m_converter;
        public AppendLinearUnitsValueConverterExtension() { }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // serviceProvider is ignored; the first call creates the converter and every later
            // call returns that same instance.
            if (m_converter == null) m_converter = new AppendLinearUnitValueConverter();
            return m_converter;
        }
    }

    /// <summary>
    /// Turns a label string into the label plus the current linear unit suffix by way of
    /// UIStrings.AppendLinearUnit; the attribute declares a string-to-string conversion.
    /// </summary>
    [ValueConversion(typeof(string), typeof(string))]
    public sealed class AppendLinearUnitValueConverter : ValueConverterBase<string, string, object>
    {
        protected override bool ConvertBackCore(string value, Type targetType, object parameter, CultureInfo culture, out string output)
        {
            // The unit suffix is for display only; nothing converts back.
            output = null;
            return false;
        }

        /// <summary>
        /// Always returns true with the suffixed text, passing 1 as dimensions; because
        /// AppendLinearUnit reads the preferences at each conversion, a binding shows the unit in
        /// force when it last converted.
        /// </summary>
        protected override bool ConvertCore(string value, Type targetType, object parameter, CultureInfo culture, out string output)
        {
            output = UIStrings.AppendLinearUnit(value, 1);
            return true;
        }
    }

    /// <summary>
    /// Angular counterpart of AppendLinearUnitsValueConverterExtension, with its own static
    /// converter shared by all its XAML uses.
    /// </summary>
    [MarkupExtensionReturnType(typeof(AppendAngularUnitValueConverter))]
    public sealed class AppendAngularUnitsValueConverterExtension : MarkupExtension
    {
        static AppendAngularUnitValueConverter m_converter;
        public AppendAngularUnitsValueConverterExtension() { }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Same lazy creation as the linear extension: the first call builds the converter,
            // later calls return it, and serviceProvider is unused.
            if (m_converter == null) m_converter = new AppendAngularUnitValueConverter();
            return m_converter;
        }
    }

    /// <summary>
    /// Appends the angular unit suffix through UIStrings.AppendAngularUnit; conversion back is
    /// refused as in the linear converter.
    /// </summary>
    [ValueConversion(typeof(string), typeof(string))]
    public sealed class AppendAngularUnitValueConverter : ValueConverterBase<string, string, object>
    {
        protected override bool ConvertBackCore(string value, Type targetType, object parameter, CultureInfo culture, out string output)
        {
            // The unit suffix is for display only; nothing converts back.
            output = null;
            return false;
        }

        /// <summary>
        /// Always returns true; the suffix reflects the angular unit preference at the moment of
        /// conversion, and a null value yields just the bracketed unit.
        /// </summary>
        protected override bool ConvertCore(string value, Type targetType, object parameter, CultureInfo culture, out string output)
        {
            output = UIStrings.AppendAngularUnit(value);
            return true;
        }
    }
}
