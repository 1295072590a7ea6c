/*
 * Shows a ribbon combo box whose items, selection and enabled state come from a combo command
 * looked up by the control's Id. The static constructor registers one routed command as a class
 * binding, and its static handlers find the target combo through the sender's DataContext. Idle
 * updates and can-execute queries both go through CanExecute. CanExecute asks the command for the
 * selected index, the enabled state and a configuration id, and rebuilds the item list only when
 * that id changes. OnExecute passes the index of the clicked item back to the command.
 */
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Interface;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Pelvotor.Gui.Roamer.AIRLook
{
  public class NWRibbonCombo : Autodesk.Windows.RibbonCombo, IIdleUpdate
  {
    /// <summary>
    /// A single routed command shared by all instances, so its handlers are static and must find
    /// the combo from the sender.
    /// </summary>
    public static System.Windows.Input.RoutedCommand ComboItemCommand
    {
      get { return s_comboItemCommand; }
    }

    /// <summary>
    /// static class constructor
    /// </summary>
    static NWRibbonCombo()
    {
      s_comboItemCommand = new System.Windows.Input.RoutedCommand();
      System.Windows.Input.CommandBinding binding = new System.Windows.Input.CommandBinding(ComboItemCommand, OnExecuteCommand, CanExecuteCommand);
      // The binding is registered on the ribbon item control class rather than on this class, so
      // the command is handled wherever such a control raises it.
      System.Windows.Input.CommandManager.RegisterClassCommandBinding(typeof(Autodesk.Windows.RibbonItemControl), binding);
    }

    /// <summary>
    /// constructor
    /// </summary>
    public NWRibbonCombo()
    {
      ItemTemplate = (System.Windows.DataTemplate)System.Windows.Application.Current.Resources["AIRLook_NWRibbonComboItemTemplate"];
      Initialized += NWRibbonCombo_Initialized;
      // A hidden placeholder shown as Current when the list is empty or the command's index falls
      // outside it.
      m_dummy_item = new NWRibbonComboItem();
      m_dummy_item.IsVisible = false;
    }

    /// <summary>
    /// Initializer for the NWRibbonCombo
    /// </summary>
    protected virtual void NWRibbonCombo_Initialized(object sender, EventArgs e)
    {
      NWRibbonUtil.InitializeRibbonItem(this);
    }

    public void IdleUpdate()
    {
      CanExecute();
    }
    private static void OnExecuteCommand(Object sender, System.Windows.Input.ExecutedRoutedEventArgs args)
    {
      // The combo comes from the sender's DataContext, because this static handler is shared by
      // every instance.
      NWRibbonCombo combo = ((System.Windows.FrameworkElement)sender).DataContext as NWRibbonCombo;
      if (combo != null)
        combo.OnExecute(sender, args);
    }

    private static void CanExecuteCommand(Object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
    {
      NWRibbonCombo combo = ((System.Windows.FrameworkElement)sender).DataContext as NWRibbonCombo;
      if (combo != null)
        combo.CanExecute();
      // The command is always reported as executable; the instance's CanExecute sets IsEnabled to
      // control whether the combo is enabled.
      e.CanExecute = true;
    }
    protected virtual void OnExecute(Object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
    {
      // Nothing runs if no command is registered under this Id or if it does not implement
      // IComboCommand.
      IComboCommand combo_cmd = Autodesk.Pelvotor.Gui.Command.CommandManager.FindCommand(Id) as IComboCommand;
      if (combo_cmd == null)
        return;

      // The clicked item's position in the combo's Items is the index passed to the command, so
      // the third item gives 2; if either DataContext lookup fails, nothing runs.
      Autodesk.Windows.RibbonItem ribbon_item = ((System.Windows.FrameworkElement)e.OriginalSource).DataContext as Autodesk.Windows.RibbonItem;
      NWRibbonCombo ribbon_combo = ((System.Windows.FrameworkElement)sender).DataContext as NWRibbonCombo;
      if ((ribbon_item != null) && (ribbon_combo != null))
        combo_cmd.Execute(this, ribbon_combo.Items.IndexOf(ribbon_item), Api.Interop.LcUCIPExecutionContext.lcUCIPExecutionContextRibbon);
    }

    protected virtual void CanExecute()
    {
      IComboCommand combo_cmd = Autodesk.Pelvotor.Gui.Command.CommandManager.FindCommand(Id) as IComboCommand;
      if (combo_cmd == null)
      {
        // Without a command the combo is disabled, and its list and selection are left as they
        // were.
        IsEnabled = false;
        return;
      }

      int sel = 0;
      int config;
      bool enabled = combo_cmd.CanExecute(this, out sel, out config);
      // The configuration id from the command decides when the list is rebuilt; rebuilding only on
      // a change keeps idle updates from clearing the items each time. The first update always
      // builds the list.
      if (!m_configSet || (config != m_configId))
      {
        RebuildGUI(combo_cmd);
        m_configId = config;
        m_configSet = true;
      }
      if (Items.Count > 0)
      {
        // With 3 items, sel 2 selects the third item, while sel -1 or 3 shows the placeholder.
        if ((sel >= 0) && (sel < Items.Count))
          Current = Items[sel] as NWRibbonComboItem;
        else
          Current = m_dummy_item;
      }
      else
      {
        Current = m_dummy_item;
      }
      IsEnabled = enabled;
    }

    /// <summary>
    /// Rebuilds the combo list.
    /// </summary>
    /// <param name="cmd"></param>
    private void RebuildGUI(IComboCommand cmd)
    {
      if (cmd == null)
        return;

      Items.Clear();

      IList<string> valid_values = cmd.GetValidValues();
      IList<string> icons = null;
      bool has_icons = cmd.HasIcons;
      if (has_icons)
      {
        // Icons are read at the same index as the values, and each entry is parsed as a Uri.
        icons = cmd.GetIcons();
      }
      for (int i = 0; i < valid_values.Count; i++)
      {
        NWRibbonComboItem citem = new NWRibbonComboItem();
        citem.Text = valid_values[i];
        if (has_icons)
          citem.Image = new System.Windows.Media.Imaging.BitmapImage(new Uri(icons[i]));
        
        Items.Add(citem);
       
      }
    }


    private int m_configId;
    /// <summary>
    /// Separates "no list built yet" from a configuration id of 0, which m_configId alone cannot.
    /// </summary>
    private bool m_configSet;
    private static System.Windows.Input.RoutedCommand s_comboItemCommand;

    private NWRibbonComboItem m_dummy_item;
    
  }
}
