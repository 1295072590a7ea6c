/*
 * Holds the legacy toolbar and menu display settings as plain read-write properties over private
 * fields, implementing ICommandOptions, with no validation or change notification.
 */
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.LegacyToolbars
{
    public class LegacyToolbarOptions : ICommandOptions
    {
        private bool m_large_icons;
        private bool m_full_menus;
        private bool m_shortcuts_in_tooltips;
        private NWDropDownStyle m_dropdown_style;

        /// <summary>
        /// On a new instance FullMenuDelay and ShowTooltips start true, the other flags start false
        /// and MenuAnimation holds the default value of NWDropDownStyle.
        /// </summary>
        private bool m_full_menu_delay = true;
        private bool m_show_tooltips = true;

        public LegacyToolbarOptions( )  { }

        public bool LargeIcons
        {
            get { return m_large_icons; }
            set { m_large_icons = value; }
        }

        public bool FullMenus
        {
            get { return m_full_menus; }
            set { m_full_menus = value; }
        }

        public bool FullMenuDelay
        {
            get { return m_full_menu_delay; }
            set { m_full_menu_delay = value; }
        }

        public bool ShowTooltips
        {
            get { return m_show_tooltips; }
            set { m_show_tooltips = value; }
        }

        public bool ShortcutsInTooltips
        {
            get { return m_shortcuts_in_tooltips; }
            set { m_shortcuts_in_tooltips = value; }
        }

        /// <summary>
        /// MenuAnimation reads and writes the dropdown style field, so its name differs from the
        /// field's.
        /// </summary>
        public NWDropDownStyle MenuAnimation
        {
            get { return m_dropdown_style; }
            set { m_dropdown_style = value; }
        }

    }
}
