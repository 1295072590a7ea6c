using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Timeliner.VM;
using Autodesk.Pelvotor.Gui.Utilities;
using Microsoft.Practices.Prism;

namespace Autodesk.Pelvotor.Timeliner.View
{
  public partial class ConfigureTab : UserControl
  {
    // Some listed events (tag add or delete) are fired multiple times as we first remove then add columns
    // so we use this approach to take the last of those and consider it a change.
    private EventDeduplication                m_bindings_changed;

    public ConfigureTab()
    {
        // The handler is attached before InitializeComponent so a DataContext set or inherited
        // during load still reaches it.
        DataContextChanged += ConfigureTab_DataContextChanged;
        m_bindings_changed = new EventDeduplication();
        // Bursts of collection changes are collapsed into one UpdateBindings call.
        m_bindings_changed.Action += (s, e) => UpdateBindings();
        InitializeComponent();
    }

    void ConfigureTab_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // Remove the listener from the old VM
        if (m_vm != null)
        {
            // Unhooking keeps an old view model from refreshing this view after the DataContext
            // changes.
            m_vm.BindingStatuses.CollectionChanged -= BindingsChanged;
        }
        // Setup new VM, add listener and Update the bindings
        m_vm = DataContext as ConfigureTabVM;
        if (m_vm != null)
        {
            m_vm.BindingStatuses.CollectionChanged += BindingsChanged;
            UpdateBindings();
        }
    }

    private void BindingsChanged(Object sender, NotifyCollectionChangedEventArgs e)
    {
        m_bindings_changed.Trigger(sender, e);
    }

    private void UpdateBindings()
    {
        // This costs, but should be fine
        if (Resources["bindingStatuses"] is SimulationStatusVMCollection resource)
        {
            // The resource collection is rebuilt in full, so it always mirrors BindingStatuses in
            // the same order.
            resource.Clear();
            resource.AddRange(m_vm.BindingStatuses);
            // ReloadTypes runs only after the resource holds the new statuses.
            m_vm.ReloadTypes();
        }
    }

    ConfigureTabVM    m_vm;
  }
}
