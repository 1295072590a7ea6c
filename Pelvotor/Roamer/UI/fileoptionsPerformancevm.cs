/*
 * Exposes the Performance tab's rendering settings to bindings as properties that read and write
 * Options.m_od_options directly and raise a change notification after each write. Three nullable
 * flags present the single TranslucencyAlgorithm string as mutually exclusive choices. Selecting
 * one goes through PropagateTransparencyAlgo, which replaces m_od_options with a new object, so
 * every property reads whichever instance is current at the time. The constructor seeds page-fault
 * avoidance and the translucency flag from the stored options, and ApplyOptions pushes the edits
 * with notifications suspended.
 */
using System;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Roamer.Interop;


namespace Autodesk.Pelvotor.Roamer.UI
{
    /// <summary>
    /// A view model onto the file options Performance tab.
    /// </summary>
    internal class FileOptionsPerformanceVM : BaseVM
    {
        /// <summary>
        /// The translucency algorithm is matched case-insensitively here but compared
        /// case-sensitively in the property getters.
        /// </summary>
        public FileOptionsPerformanceVM(FileOptions options)
            : base("FileOptionsPerformanceVM")
        {
            Options = options;
            // Assigning the stored value to itself goes through the setter, which writes the same
            // value back and raises its change notification.
            Auto_PageFaultAvoidanceEnabled = Options.m_od_options.AutoPageFaultAvoidance;

            //We are currently updating the OD view windows, meaning we must propagate all changes to
            //the odrender clr options object and apply them here.
            String trans_algo = Options.m_od_options.TranslucencyAlgorithm.ToLower();
            // Example: a stored "colourcombination" selects Trans_ColourCombination here, but that
            // setter's case-sensitive test sees a mismatch and calls
            // PropagateTransparencyAlgo("ColourCombination"), so the stored string is rewritten in
            // that casing. An unmatched string sets no flag and leaves i_checked at 0.
            if (trans_algo == "transparentpolygonsorting")
            {
                // When the stored value already matches exactly, this lands in the setter's
                // unchanged branch rather than propagating again.
                Trans_PolygonSorting = true;
            }
            else if (trans_algo == "colourcombination")
            {
                Trans_ColourCombination = true;
            }
            else if (trans_algo == "fragmentlistsorting")
            {
                Trans_FragmentList = true;
            }
        }

        /// <summary>
        /// Sets the algorithm on the current options, then replaces m_od_options with a new
        /// instance carrying over transparency and noise before setting the algorithm again on it.
        /// </summary>
        void PropagateTransparencyAlgo(String algo)
        {
            Options.m_od_options.SetTransparencyAlgo(algo); //Update the clr options
            // The old instance is kept only so that its transparency and noise values can be
            // copied; no other setting is carried over to the new instance here.
            OdDisplayPerfsOptionsVM od_options = Options.m_od_options;
            // After this line every property in this class reads and writes the new object, so
            // anything still holding the old one stops seeing later edits.
            Options.m_od_options = new OdDisplayPerfsOptionsVM(); //Create a new window 
            Options.m_od_options.OrderIndependentTransparencyEnabled = od_options.OrderIndependentTransparencyEnabled; //Copy the values to the new window
            Options.m_od_options.Noise = od_options.Noise;
            Options.m_od_options.SetTransparencyAlgo(algo); //Set the correct algorithm
        }

        /// <summary>
        /// All settings live on Options.m_od_options rather than in this class, so they reflect
        /// whatever instance that field holds when they are read.
        /// </summary>
        public FileOptions Options { get; private set; }

        public bool? OrderIndependentTransparency
        {
            get { return Options.m_od_options.OrderIndependentTransparencyEnabled; }
            set
            {
                Options.m_od_options.OrderIndependentTransparencyEnabled = value;
                OnPropertyChanged("OrderIndependentTransparency");
            }
        }

        /// <summary>
        /// The three translucency flags act as radio buttons over one string. A true value selects
        /// that algorithm; a false value is not stored.
        /// </summary>
        public bool? Trans_PolygonSorting
        {
            get { return String.Equals(Options.m_od_options.TranslucencyAlgorithm, "TransparentPolygonSorting"); }
            set
            {
                // Comparing a bool with a bool? treats null as different from both true and false,
                // so a null value enters this branch and, not being true, takes the restore path
                // below.
                if (String.Equals(Options.m_od_options.TranslucencyAlgorithm, "TransparentPolygonSorting") != value)
                {
                    if (value == true)
                    {
                        PropagateTransparencyAlgo("TransparentPolygonSorting");
                        OnPropertyChanged("Trans_PolygonSorting");
                    }
                    else
                    {
                        // Reassigning the current match re-enters this setter with a value that
                        // now matches, so it falls into the unchanged branch; unchecking the
                        // selected option therefore leaves it selected.
                        Trans_PolygonSorting = String.Equals(Options.m_od_options.TranslucencyAlgorithm, "TransparentPolygonSorting");
                        i_checked = Trans_PolygonSorting == true ? 1 : i_checked;
                        i_checked = Trans_ColourCombination == true ? 2 : i_checked;
                        // i_checked records the last true flag, 1 to 3; it keeps its old value
                        // when none are true.
                        i_checked = Trans_FragmentList == true ? 3 : i_checked;
                        // When FragmentListSorting is the current algorithm, the message is shown
                        // and Trans_FragmentList is reassigned its current value, which re-enters
                        // that setter's unchanged branch so the view rechecks that option.
                        if (i_checked == 3)
                        {
                            System.Windows.Forms.MessageBox.Show("Fragment List Sorting is the only option");
                            Trans_FragmentList = String.Equals(Options.m_od_options.TranslucencyAlgorithm, "FragmentListSorting");
                        }
                    }
                }
                else
                {
                    // Reached when the requested value already matches, for example when polygon
                    // sorting is checked again while selected; only the FragmentListSorting
                    // message check runs.
                    i_checked = Trans_PolygonSorting == true ? 1 : i_checked;
                    i_checked = Trans_ColourCombination == true ? 2 : i_checked;
                    i_checked = Trans_FragmentList == true ? 3 : i_checked;
                    if (i_checked == 3)
                    {
                        System.Windows.Forms.MessageBox.Show("Fragment List Sorting is the only option");
                        Trans_FragmentList = String.Equals(Options.m_od_options.TranslucencyAlgorithm, "FragmentListSorting");
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same branches as Trans_PolygonSorting, keyed on "ColourCombination".
        /// </summary>
        public bool? Trans_ColourCombination
        {
            get { return String.Equals(Options.m_od_options.TranslucencyAlgorithm, "ColourCombination"); }
            set
            {
                if (String.Equals(Options.m_od_options.TranslucencyAlgorithm, "ColourCombination") != value)
                {
                    if (value == true)
                    {
                        PropagateTransparencyAlgo("ColourCombination");
                        OnPropertyChanged("Trans_ColourCombination");
                    }
                    else
                    {
                        Trans_ColourCombination = String.Equals(Options.m_od_options.TranslucencyAlgorithm, "ColourCombination");
                        i_checked = Trans_PolygonSorting == true ? 1 : i_checked;
                        i_checked = Trans_ColourCombination == true ? 2 : i_checked;
                        i_checked = Trans_FragmentList == true ? 3 : i_checked;
                        if (i_checked == 3)
                        {
                            System.Windows.Forms.MessageBox.Show("Fragment List Sorting is the only option");
                            Trans_FragmentList = String.Equals(Options.m_od_options.TranslucencyAlgorithm, "FragmentListSorting");
                        }
                    }
                }
                else
                {
                    i_checked = Trans_PolygonSorting == true ? 1 : i_checked;
                    i_checked = Trans_ColourCombination == true ? 2 : i_checked;
                    i_checked = Trans_FragmentList == true ? 3 : i_checked;
                    if (i_checked == 3)
                    {
                        System.Windows.Forms.MessageBox.Show("Fragment List Sorting is the only option");
                        Trans_FragmentList = String.Equals(Options.m_od_options.TranslucencyAlgorithm, "FragmentListSorting");
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same branches as Trans_PolygonSorting, keyed on "FragmentListSorting".
        /// </summary>
        public bool? Trans_FragmentList
        {
            get { return String.Equals(Options.m_od_options.TranslucencyAlgorithm, "FragmentListSorting"); }
            set
            {
                if (String.Equals(Options.m_od_options.TranslucencyAlgorithm, "FragmentListSorting") != value)
                {
                    if (value == true)
                    {
                        PropagateTransparencyAlgo("FragmentListSorting");
                        OnPropertyChanged("Trans_FragmentList");
                    }
                    else
                    {
                        // Example: unchecking fragment list sorting while it is selected passes
                        // true back into this setter, which matches and goes to the unchanged
                        // branch.
                        Trans_FragmentList = String.Equals(Options.m_od_options.TranslucencyAlgorithm, "FragmentListSorting");
                        i_checked = Trans_PolygonSorting == true ? 1 : i_checked;
                        i_checked = Trans_ColourCombination == true ? 2 : i_checked;
                        i_checked = Trans_FragmentList == true ? 3 : i_checked;
                        if (i_checked == 3)
                        {
                            System.Windows.Forms.MessageBox.Show("Fragment List Sorting is the only option");
                            Trans_FragmentList = String.Equals(Options.m_od_options.TranslucencyAlgorithm, "FragmentListSorting");
                        }
                    }
                }
                else
                {
                    i_checked = Trans_PolygonSorting == true ? 1 : i_checked;
                    i_checked = Trans_ColourCombination == true ? 2 : i_checked;
                    i_checked = Trans_FragmentList == true ? 3 : i_checked;
                    if (i_checked == 3)
                    {
                        System.Windows.Forms.MessageBox.Show("Fragment List Sorting is the only option");
                        // Raising the change here, instead of assigning Trans_FragmentList as the
                        // other setters do, keeps this branch from calling its own setter again
                        // and again.
                        OnPropertyChanged("Trans_FragmentList");
                    }
                }
            }
        }

        //retaining previous state of algorithm selection
        int i_checked = 0;
        
        
        /// <summary>
        /// This property and the ones after it are plain pass-throughs; each setter writes without
        /// range checks and raises only its own property name.
        /// </summary>
        public int FragmentMemory
        {
            get { return Options.m_od_options.FragmentMemory; }
            set
            {
                Options.m_od_options.FragmentMemory = value;
                OnPropertyChanged("FragmentMemory");
            }
        }

        public int OrderIndependentTransparencyNoise
        {
            get { return Options.m_od_options.Noise; }
            set { Options.m_od_options.Noise = value; OnPropertyChanged("OrderIndependentTransparencyNoise"); }
        }

        /// <summary>
        /// The value is nullable on both sides, so an indeterminate check state is stored as null.
        /// </summary>
        public bool? Auto_PageFaultAvoidanceEnabled
        {
            get { return Options.m_od_options.AutoPageFaultAvoidance; }
            set
            {
                Options.m_od_options.AutoPageFaultAvoidance = value;
                OnPropertyChanged("Auto_PageFaultAvoidanceEnabled");
            }
        }

        public int TextureBudgetPercent
        {
            get { return Options.m_od_options.TextureBudget; }
            set { Options.m_od_options.TextureBudget = value; OnPropertyChanged("TextureBudgetPercent"); }
        }

        public int GeometryMemoryMegabytes
        {
            get { return Options.m_od_options.GeometryCacheMB; }
            set { Options.m_od_options.GeometryCacheMB = value; OnPropertyChanged("GeometryMemoryMegabytes"); }
        }

        public bool EmulateStereoEnabled
        {
            get { return Options.m_od_options.EmulateStereo; }
            set { Options.m_od_options.EmulateStereo = value; OnPropertyChanged("EmulateStereoEnabled"); }
        }

        public int CpuToGpuRatio
        {
            get { return Options.m_od_options.CPUToGPURatio; }
            set { Options.m_od_options.CPUToGPURatio = value; OnPropertyChanged("CpuToGpuRatio"); }
        }

       
        /// <summary>
        /// The two MSAA flags share one value: 2 or 4 means on, and clearing either one writes 1.
        /// </summary>
        public bool? AntiAliased_X2MSAA
        {
            get { return Options.m_od_options.AntiAliased == 2; }
            // Only this flag's change is raised. Setting it to true moves AntiAliased from 4 to 2,
            // so AntiAliased_X4MSAA turns false without the view being told.
            set { Options.m_od_options.AntiAliased = (value == true ? 2 : 1); OnPropertyChanged("AntiAliased_X2MSAA"); }
        }

        public bool? AntiAliased_X4MSAA
        {
            get { return Options.m_od_options.AntiAliased == 4; }
            // Clearing this flag writes 1 whatever the value was. For example, if AntiAliased is 2
            // and false arrives here, the value becomes 1 and AntiAliased_X2MSAA also reads false.
            set { Options.m_od_options.AntiAliased = (value == true ? 4 : 1); OnPropertyChanged("AntiAliased_X4MSAA"); }
        }

        /// <summary>
        /// Notifications are suspended while changes are applied.
        /// </summary>
        public void ApplyOptions()
        {
            // If ApplyChanges throws, EnableNotification is not reached and notifications stay
            // suspended.
            DisableNotification();
            Options.ApplyChanges();
            EnableNotification();
        }
    }
}
