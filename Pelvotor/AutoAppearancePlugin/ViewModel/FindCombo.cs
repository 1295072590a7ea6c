/*
 * Defines the entries a find combo box can list, and every entry supplies its visible text through
 * one abstract DisplayName. A named-constant entry shows its constant's name. A data entry formats
 * its value in its units. The load-more and none entries read a plugin string resource and fall
 * back to fixed text when it is missing.
 */
using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui;
using NamedConstant = Autodesk.Pelvotor.Api.NamedConstant;

namespace Autodesk.Pelvotor.AutoAppearancePlugin.ViewModel 
{
    using LcOaUnitProps = PelvoTor.clr.LcOaUnitProps;

    /// <summary>
    /// Base for every combo entry; the protected constructor means only subclasses can be created.
    /// </summary>
    public abstract class FindComboItem
    {
        public abstract string DisplayName { get; }
        protected FindComboItem() { }
    }
    public class FindComboNamedConstantItem : FindComboItem
    {
        public bool CurrentlyExists { get; set; }
        public NamedConstant Value { get; set; }
        public override string DisplayName { get { return Value.DisplayName; } }
        /// <summary>
        /// CurrentlyExists defaults to true when the caller does not pass it.
        /// </summary>
        public FindComboNamedConstantItem(NamedConstant v, bool currentlyExists = true) { Value = v; CurrentlyExists = currentlyExists; }
    }
    public class FindComboVariantDataItem : FindComboItem
    {
        public VariantData Value { get; set; }
        public Units Units { get; set; }
        /// <summary>
        /// The value is formatted again on every read, so a change to Value or Units shows up in
        /// the next read.
        /// </summary>
        public override string DisplayName { get { return PrettyPrint(Value, Units); } }

        public FindComboVariantDataItem(VariantData value, Units units) { Value = value; Units = units; }

        /// <summary>
        /// Formats the value in the given units with decimal angles; a null result from the
        /// conversion becomes an empty string, so DisplayName is never null.
        /// </summary>
        public static string PrettyPrint(VariantData value, Units units)
        {
            var lunits = LcOaUnitProps.GetLinearUnitPref();
            string str;
            LcOaData.ConvertAndPrettyPrint(value, units, LcOaUnitAngular.eDEGREES, out str, true);
            return str ?? "";
        }
    }
    public class FindComboLoadMoreItem : FindComboItem
    {
        public override string DisplayName
        {
            get
            {
                // Falls back to " ..." when the plugin string resource cannot be found.
                return AutoAppearanceDockPane.TryGetPluginString("AutoAppearance_FindMoreItems", "AutoAppearanceDockPane.Pelvotor") ??
                       " ...";
            }
        }
        public FindComboLoadMoreItem() { }
    }
    public class FindComboNoneItem : FindComboItem
    {
        public override string DisplayName
        {
            get
            {
                return AutoAppearanceDockPane.TryGetPluginString("AutoAppearance_NoneItem", "AutoAppearanceDockPane.Pelvotor") ?? " <none>";
            }
        }
        public FindComboNoneItem() { }
    }
}
