using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using System.Resources;

namespace Pelvotor.Options.UI
{
    using PelvoTor.clr;
    // The view model backing the AppendMergeOptions control.
    internal class AppendMergeOptionsVM : BaseVM
    {
        /// <summary>
        /// The Mode option exposed through this vm.
        /// </summary>
        public OptionDataVM Mode { get; }
        
        /// <summary>
        /// Gets or sets a value indicating if the mode is one.
        /// </summary>
        public bool IsMode_1 {
            // A cast from a boxed value other than int throws, which the catch turns into false so
            // no radio button shows as selected.
            get {
                try {
                    // The stored mode values run 1 to 3, while the resource keys below use indexes
                    // 0 to 2.
                    return (int)Mode.Data == 1;
                } catch (Exception) { return false; }
            } set { if (value) Mode.Data = 1; }
        }

        /// <summary>
        /// Gets or sets a value indicating if the mode is two.
        /// </summary>
        public bool IsMode_2 {
            // Setting false is ignored; only the radio button being checked writes the mode, so
            // unchecking the old one leaves the new value in place.
            get {
                try {
                    return (int)Mode.Data == 2;
                } catch (Exception) { return false; }
            } set { if (value) Mode.Data = 2; }
        }

        /// <summary>
        /// Gets or sets a value indicating if the mode is three.
        /// </summary>
        public bool IsMode_3 {
            get {
                try {
                    return (int)Mode.Data == 3;
                } catch (Exception) { return false; }
            } set { if (value) Mode.Data = 3; }
        }

        /// <summary>
        /// Gets the resource string for the mode 1 option.
        /// </summary>
        public string Mode_1 { get { return LcUResource.FindString("lcuopt." + Mode.OptionPath + ":0", ""); } }

        /// <summary>
        /// Gets the resource string for the mode 2 option.
        /// </summary>
        public string Mode_2 { get { return LcUResource.FindString("lcuopt." + Mode.OptionPath + ":1", ""); } }

        /// <summary>
        /// Gets the resource string for the mode 3 option.
        /// </summary>
        public string Mode_3 { get { return LcUResource.FindString("lcuopt." + Mode.OptionPath + ":2", ""); } }


        /// <summary>
        /// Initializes a new instance of the <see cref="AppendMergeOptionsVM"/> class.
        /// The supplied option is expected to have children options which share the
        /// names of the exposed properties.
        /// </summary>
        /// <param name="base_option">The option which mirrors the options XML.</param>
        public AppendMergeOptionsVM(OptionsListVM base_option) : base("AppendMergeOptionsVM") {
            // First throws if no child is named "mode"; a child that is not an OptionDataVM leaves
            // Mode null and the properties above then throw.
            Mode = base_option.Data.First(n => n.Name == "mode") as OptionDataVM;
        }
    }

    /// <summary>
    /// A user control which displays a UI for the data in its associated VM.
    /// </summary>
    internal partial class AppendMergeOptions : UserControl 
    {
        /// <summary>
        /// The OptionsListVM backing this option.
        /// </summary>
        OptionsListVM m_base_option;

        /// <summary>
        /// Gets the AppendMergeOptionsVM backing this control.
        /// </summary>
        public AppendMergeOptionsVM VM { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AppendMergeOptions"/> class.
        /// </summary>
        public AppendMergeOptions() {
            this.DataContextChanged += OnDataContextChanged;

            InitializeComponent();
        }

        /// <summary>
        /// Each change of DataContext replaces the view model, so bindings must target VM afresh; a
        /// context of the wrong type sets VM to null.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
            m_base_option = this.DataContext as OptionsListVM;
            if (m_base_option != null) {
                VM = new AppendMergeOptionsVM(m_base_option);
            }
            else {
                VM = null;
            }
        }
    }
}
