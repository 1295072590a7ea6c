/*
 * Declares a parameterless callback that ribbon controls can implement for idle-time updates, and
 * a table of string constants naming the XML elements and attributes used for ribbon, tab and
 * quick access toolbar state, with "RibbonState" as the root element name.
 */
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Gui.Roamer.AIRLook
{
    /// <summary>
    /// An interface for objects to provide idle update for a ribbon control.
    /// </summary>
    public interface IIdleUpdate
    {
        /// <summary>
        /// Takes no arguments and returns nothing, so any update acts only on the implementer's own
        /// state.
        /// </summary>
        void IdleUpdate();
    }

    public static class RibbonXml
    {
        public const string NODE_RIBBONS = "Ribbons";
        public const string NODE_RIBBON = "Ribbon";
        public const string NODE_RIBBON_CONTROL = "RibbonControl";
        public const string NODE_RIBBON_TABS = "Tabs";
        public const string NODE_RIBBON_TAB = "Tab";
        public const string NODE_RIBBON_TAB_ATTR_COOKIE = "Cookie";
        public const string NODE_RIBBON_TAB_ATTR_ISACTIVE = "IsActive";
        /// <summary>
        /// Has the same value, "ContentFile", as NODE_QAT_ATTR, so the two constants differ only by
        /// the element they are used on.
        /// </summary>
        public const string NODE_RIBBON_ATTR = "ContentFile";
        public const string NODE_QATS = "QuickAccessToolBars";
        public const string NODE_QAT = "QuickAccessToolBar";
        public const string NODE_QAT_ATTR = "ContentFile";
        public const string NODE_ROOT = "RibbonState";
        public const string NODE_APPFRAME = "ApplicationFrame";
    }
}
