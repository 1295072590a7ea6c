using System;

namespace PelvoTor.Gui.Events
{
    /// <summary>
    /// Event arguments used when changing the number of decimal places displayed by a control
    /// </summary>
    public class DecimalPlacesArgs : System.EventArgs
    {
        // the new number of decimal places to display on a decimal value control
        private int m_num_places;

        /// <summary>
        /// Initializes a new instance of the DecimalPlacesArgs class
        /// </summary>
        /// <param name="numPlaces">the new number of decimal places</param>
        public DecimalPlacesArgs(int numPlaces)
        {
            // Stored as given; negative counts are not rejected here, though the spin box ignores
            // them.
            NumPlaces = numPlaces;
        }

        #region properties
        /// <summary>
        /// Gets or sets the new number of decimal places
        /// </summary>
        public int NumPlaces
        {
            get
            {
                return m_num_places;
            }
            set
            {
                m_num_places = value;
            }
        }
        #endregion
    }
}
