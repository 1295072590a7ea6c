using System;
using System.Runtime.CompilerServices;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Generic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using CV = System.Convert;

using Autodesk.Pelvotor.Api.Plugins;

namespace Pelvotor.Options.UI
{
    using PelvoTor.clr;
    /// <summary>
    /// A view model which wraps an existing structure of options data.
    /// The View binds to properties exposed on this view model.
    /// </summary>
    internal class AutoSaveOptionsVM : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised when a value already tied to an option property on this object changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region AutoSave Options

        /// <summary>
        /// Gets or sets a value indicating if the folder mode option is
        /// set to custom location
        /// </summary>
        public bool FolderModeCustomLocation {
            // True maps to the custom location and false to next to the file, so the two
            // properties below are always opposites.
            get { return FolderMode.Value.ToBoolean(); }
            set {
                // Both names are raised because writing one choice flips the other; raising only
                // one would leave the other radio button stale.
                FolderMode.Data = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("FolderModeCustomLocation"));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("FolderModeNextToFile"));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating if the folder mode option is
        /// set to next to file.
        /// </summary>
        public bool FolderModeNextToFile {
            get { return !FolderMode.Value.ToBoolean(); }
            set {
                // The stored flag is inverted here so that choosing next to file stores false.
                FolderMode.Data = !value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("FolderModeCustomLocation"));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("FolderModeNextToFile"));
            }
        }

        #region Option instances
        
        /// <summary>
        /// Gets the VM which holds the Auto Save location mode option.
        /// </summary>
        public OptionDataVM FolderMode { get; }

        /// <summary>
        /// Gets the VM which holds the Auto Save location option.
        /// </summary>
        public OptionDataVM Folder { get; }

        /// <summary>
        /// Gets the VM which holds whether disk space should be managed.
        /// </summary>
        public OptionDataVM ManageDiskSpace { get; }

        /// <summary>
        /// Gets the VM which holds the Auto Save memory limit.
        /// </summary>
        public OptionDataVM MemLimit { get; }
        
        #endregion

        #region External properties

        /// <summary>
        /// Gets the resource string for the first Folder Mode choice.
        /// </summary>
        /// <remarks>
        /// This property is exposed for binding.
        /// </remarks>
        public string FolderMode_0 { get { return LcUResource.FindString("lcuopt." + FolderMode.OptionPath + ":0", ""); } }
        /// <summary>
        /// Gets the resource string for the second Folder Mode choice.
        /// </summary>
        /// <remarks>
        /// This property is exposed for binding.
        /// </remarks>
        public string FolderMode_1 { get { return LcUResource.FindString("lcuopt." + FolderMode.OptionPath + ":1", ""); } }

        #endregion

        #endregion 

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoSaveOptionsVM"/> class.
        /// The supplied option is expected to have children options which share the
        /// names of the exposed properties.
        /// </summary>
        /// <param name="base_option">The option which mirrors the options XML.</param>
        public AutoSaveOptionsVM(OptionsListVM base_option) {
            // Each First throws when its named child is missing, so the options list must hold all
            // four names.
            FolderMode = base_option.Data.First(n => n.Name == "folder_mode") as OptionDataVM;
            Folder = base_option.Data.First(n => n.Name == "folder") as OptionDataVM;
            ManageDiskSpace = base_option.Data.First(n => n.Name == "manage_disk_space") as OptionDataVM;
            MemLimit = base_option.Data.First(n => n.Name == "mem_limit") as OptionDataVM;
        }
    }

    /// <summary>
    /// A user control which displays a UI for the data in its associated VM.
    /// </summary>
    internal partial class AutoSaveOptions : UserControl 
    {
        /// <summary>
        /// The OptionsListVM backing this option.
        /// </summary>
        OptionsListVM m_base_option;

        /// <summary>
        /// Gets the <see cref="AutoSaveOptionsVM"/> backing this control.
        /// </summary>
        public AutoSaveOptionsVM VM { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoSaveOptions"/> class.
        /// </summary>
        public AutoSaveOptions() {
            this.DataContextChanged += OnDataContextChanged;

            InitializeComponent();
        }

        /// <summary>
        /// A new AutoSaveOptionsVM replaces the old one whenever the DataContext changes; other
        /// context types leave VM null.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
            m_base_option = this.DataContext as OptionsListVM;
            if (m_base_option != null) {
                VM = new AutoSaveOptionsVM(m_base_option);
            } else {
                VM = null;
            }
        }
    }
}
