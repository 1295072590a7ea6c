/*
 * Carries a unit mode together with working and display units for both linear and angular measures
 * as event data. The constructor stores all five values through the public properties, and every
 * setter is public, so any code holding an instance can read or replace any value afterwards.
 */
using System;

using PelvoTor.clr;


namespace Autodesk.Pelvotor.Gui.Logic
{
    using LcOaUnit = PelvoTor.clr.LcOaUnit;
    /// <summary>
    /// Custom EventArgs class carrying unit format settings.
    /// </summary>
    public class UnitFormatArgs : EventArgs
    {
        #region Private data

        /// <summary>
        /// Plain value holder; the defaults of degrees are always overwritten by the constructor.
        /// </summary>
        private eUnitType m_mode;
        private LcOaUnit.Linear m_linear_working;
        private LcOaUnit.Linear m_linear_display;
        private LcOaUnit.Angular m_angular_working = LcOaUnit.Angular.eDEGREES;
        private LcOaUnit.Angular m_angular_display = LcOaUnit.Angular.eDEGREES;

        #endregion

        #region Construction

        public UnitFormatArgs(eUnitType mode, LcOaUnit.Linear workingLinear, LcOaUnit.Linear displayLinear,
                                LcOaUnit.Angular workingAngular, LcOaUnit.Angular displayAngular)
        {
            // Each argument is stored exactly as given, with no validation, so an integer cast to
            // an enum value outside its declared members passes straight through.
            Mode = mode;
            LinearWorkingUnit = workingLinear;
            LinearDisplayUnit = displayLinear;
            AngularWorkingUnit = workingAngular;
            AngularDisplayUnit = displayAngular;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Mode is not linked to the unit properties, and changing it leaves all four units
        /// untouched.
        /// </summary>
        public eUnitType Mode
        {
            get
            {
                return m_mode;
            }
            set
            {
                m_mode = value;
            }
        }

        /// <summary>
        /// Working and display units are separate values that nothing here keeps in sync, so
        /// setting one never changes the other.
        /// </summary>
        public LcOaUnit.Linear LinearWorkingUnit
        {
            get
            {
                return m_linear_working;
            }
            set
            {
                m_linear_working = value;
            }
        }

        public LcOaUnit.Linear LinearDisplayUnit
        {
            get
            {
                return m_linear_display;
            }
            set
            {
                m_linear_display = value;
            }
        }

        public LcOaUnit.Angular AngularWorkingUnit
        {
            get
            {
                return m_angular_working;
            }
            set
            {
                m_angular_working = value;
            }
        }

        public LcOaUnit.Angular AngularDisplayUnit
        {
            get
            {
                return m_angular_display;
            }
            set
            {
                m_angular_display = value;
            }
        }
        #endregion

    }
}
