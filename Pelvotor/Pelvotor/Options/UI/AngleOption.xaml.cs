/*
 * Connects an angle option to an angle editor view model. When the control's data context becomes
 * an OptionDataVM, it builds a new AngularUnitVm seeded from the option's data. Each later change
 * on that view model writes its Value back to the option.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Api;

using CV = System.Convert;

namespace Pelvotor.Options.UI
{
    /// <summary>
    /// Interaction logic for AngleOption.xaml
    /// </summary>
    internal partial class AngleOption : UserControl  
    {
        /// <summary>
        /// The OptionDataVM backing this option.
        /// </summary>
        OptionDataVM m_base_option;

        /// <summary>
        /// Gets the AngularUnitVm backing this control.
        /// </summary>
        public AngularUnitVm VM { get; private set; }

        public AngleOption() {
            this.DataContextChanged += AngleOption_DataContextChanged;
            
            InitializeComponent();
        }

        private void AngleOption_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
            m_base_option = this.DataContext as OptionDataVM;
            if (m_base_option != null) {
                VM = new AngularUnitVm(null, true);
                VM.Value = CV.ToDouble(m_base_option.Data);
                VM.PropertyChanged += AngleVM_PropertyChanged;
            } else {
                VM = null;
            }
        }

        private void AngleVM_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            // Any property change, not only Value, writes the current Value back to the option.
            m_base_option.Data = VM.Value;
        }
    }
}
