namespace Autodesk.Pelvotor.Gui
{
    using LcUError = PelvoTor.clr.LcUError;
    using LcOaUnit = PelvoTor.clr.LcOaUnit;
    using LcUSysError = PelvoTor.clr.LcUSysError;
    using System;
    using System.Drawing;
    using Microsoft.Win32;
    using PelvoTor.clr;

    /// <summary>
    /// Central hub for Pelvotor GUI Graphics settings 
    /// </summary>
    public static class DisplaySettings
    {
        private static bool m_initialised = false;
        /// <summary>
        /// The flag is set before InitFont, so Initialised already reads true while the font is
        /// being built. Calling this twice subscribes the handlers twice, and Terminate removes
        /// only one pair.
        /// </summary>
        public static void Initialise()
        {
            m_initialised = true;
            InitFont(); 
            SystemEvents.DisplaySettingsChanged += OnSystemDisplaySettingsChanged;
            SystemEvents.UserPreferenceChanged += OnUserPreferenceChanged;
        }

        /// <summary>
        /// SystemEvents holds static references to its handlers, so they must be removed to end
        /// notification. DialogFont keeps its last value after this.
        /// </summary>
        public static void Terminate()
        {
            SystemEvents.DisplaySettingsChanged -= OnSystemDisplaySettingsChanged;
            SystemEvents.UserPreferenceChanged -= OnUserPreferenceChanged;
            m_initialised = false;
        }

        public static bool Initialised { get { return m_initialised; } }

        #region Display Settings changed event
        private static void OnSystemDisplaySettingsChanged(object sender, EventArgs e)
        {
        }
        #endregion Display settings changed event

        #region User preferance changed event
        /// <summary>
        /// The category is read but nothing is done with it, so preference changes do not update
        /// the font.
        /// </summary>
        private static void OnUserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
        {
            UserPreferenceCategory category = e.Category;
        }
        #endregion User Preferance changed event

        #region Dialog font

        // FontFamily.GenericSansSerif is not used because it is too big,
        // and each client may have a different Generic-Sans-Serif font.
        private static void InitFont()
        {
            // Search order: the font named in resources wins at once; otherwise Tahoma, then
            // Arial. If none is installed, the system icon title font is used.
            FontFamily dlgFamily = null;
            // Disposing the collection does not affect FontFamily objects already obtained from
            // it, which are still used after the block.
            using (System.Drawing.Text.InstalledFontCollection coll = new System.Drawing.Text.InstalledFontCollection())
            {
                string strFontName = NWString.TryGetResString("GenericGUI_DialogFont_FontFamily");
                FontFamily family_Tahoma = null;
                FontFamily family_Arial = null;

                foreach (FontFamily family in coll.Families)
                {
                    // If the resource name is null or missing, Equals with OrdinalIgnoreCase never
                    // matches, and the Tahoma or Arial fallback applies.
                    if (family.Name.Equals(strFontName, StringComparison.OrdinalIgnoreCase))
                    {
                        dlgFamily = family;
                        break;
                    }
                    else if (family.Name.Equals("Tahoma", StringComparison.OrdinalIgnoreCase))
                    {
                        family_Tahoma = family; // second chioce - Tahoma
                    }
                    else if (family.Name.Equals("Arial", StringComparison.OrdinalIgnoreCase))
                    {
                        family_Arial = family; // third chioce - Arial
                    }
                }

                if (dlgFamily == null)
                {
                    if (family_Tahoma != null)
                        dlgFamily = family_Tahoma;
                    else dlgFamily = family_Arial;
                }
            }

            if (dlgFamily != null) // if it's null, it means it's not wise to create new font settings.
            {
                float sizeInPoints = 0.0f;
                // default size is SystemFonts.IconTitleFont.SizeInPoints
                string strFontSize = NWString.TryGetResString("GenericGUI_DialogFont_PointSize");
                // "*" or an empty value means the default size; a value that parses to 0 or less
                // also falls back to it.
                if (!string.IsNullOrEmpty(strFontSize) && !strFontSize.Equals("*", StringComparison.OrdinalIgnoreCase))
                    sizeInPoints = (float)LcOaUnit.ParseDecimalOrFraction(strFontSize);

                if (sizeInPoints <= 0.0f)
                    sizeInPoints = System.Drawing.SystemFonts.IconTitleFont.SizeInPoints;

                // The style follows the icon title font, so only family and size come from
                // resources.
                m_dlg_font = new Font(dlgFamily, sizeInPoints, SystemFonts.IconTitleFont.Style);
            }
            else
                m_dlg_font = SystemFonts.IconTitleFont;
        }

        /// <summary>
        /// The menu font of the user's interface settings (PopupMenu gives it to context menus).
        /// </summary>
        public static Font MenuFont
        {
            get { return SystemFonts.MenuFont; }
        }

        private static Font m_dlg_font;
        public static Font DialogFont
        {
            get
            {
                return m_dlg_font;
            }
            set
            {
                // This compares references, so assigning a new Font equal in value still raises
                // FontChanged. InitFont writes the field directly and does not raise it.
                if (m_dlg_font != value)
                {
                    m_dlg_font = value;
                    // notify the changed event
                    if (FontChanged != null)
                        FontChanged(null, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Raised with a null sender because the class is static.
        /// </summary>
        public static event EventHandler FontChanged;
        #endregion Dialog font

        #region Directories

        /// <summary>
        /// Both values are fixed; there are getters but no setters.
        /// </summary>
        private static string m_layout_subdirectory = "Layout";
        public static string ImageSubDir
        {
            get { return m_image_subdirectory; }
        }

        private static string m_image_subdirectory = "Images";
        public static string LayoutSubDir
        {
            get { return m_layout_subdirectory; }
        }

        #endregion Directories

        #region LogMessages
        /// <summary>
        /// Sends a missing image error message to the launcheroutput stream
        /// </summary>
        /// <param name="filepath">the full path to the missing file</param>
        ///<returns>The message that was sent to the launcher output</returns>
        public static string LogMissingImage(string filepath)
        {
            // Throws FormatException if the resource string has a malformed placeholder; the
            // newline is added because the log expects line-ended text.
            string ret_msg = String.Format(NWString.GetResString("GenericGUI_MissingImage"), filepath) + "\n";
            LcUError.LogWideString(ret_msg);
            return ret_msg;
        }
        /// <summary>
        /// Sends a missing command file error message to the launcheroutput stream
        /// </summary>
        /// <param name="filepath">the full path to the missing file</param>
        /// <param name="abort">whether to confirm that this is a fatal error</param>
        /// <returns>The returned message</returns>
        public static string LogMissingCommandFile(string filepath, bool abort)
        {
            string ret_msg = String.Format(NWString.GetResString("GenericGUI_MissingCommandFile"), filepath) + "\n";
            // Abort posts the message as an error-severity report; otherwise it is only logged.
            // The message text is the same either way.
            if (abort)
                LcUError.PostWideString(LcUSysError.Severity.eERROR, ret_msg);
            else
                LcUError.LogWideString(ret_msg);

            return ret_msg;
        }
        #endregion LogMessages
    }
}
