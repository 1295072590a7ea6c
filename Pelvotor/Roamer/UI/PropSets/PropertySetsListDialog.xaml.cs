/*
 * Lists the property sets held by the store and offers create, edit, view, open-folder and delete
 * actions for each row. Each row handler reads the set from the sender's DataContext and returns
 * quietly if either cast fails. The list is reloaded after a confirmed create, edit or delete, but
 * not after viewing.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Shapes;
using System.IO;
using System.Diagnostics;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Interop.ComApi;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Roamer;
using Autodesk.Pelvotor.Gui;

namespace Autodesk.Pelvotor.Roamer.UI.PropSets
{
  public partial class ListDialog : Window
  {
    public ListDialog()
    {
      // This handler is subscribed before InitializeComponent so it is in place when the window
      // handle is created.
      this.SourceInitialized += ListDialog_SourceInitialized;

      InitializeComponent();
      CommandBindings.Add( new CommandBinding( ApplicationCommands.Help, ShowHelp ) );
      LoadList();
    }

    /// <summary>
    /// Handles the Help command by opening the property sets help topic. The ignore flag is cleared
    /// first so that the request is not dropped.
    /// </summary>
    private void ShowHelp( object sender, ExecutedRoutedEventArgs e )
    {
      Gui.NWHelp.IgnoreHelpRequest = false;
      Gui.NWHelp.ShowHelp( Gui.NWHelp.DefaultHelpFile, "guid:Display_Property_Sets" );
      e.Handled = true;
    }

    /// <summary>
    /// A CanMinimize window keeps its minimize box and only loses maximize. CanResize modes lose
    /// both boxes, and NoResize is left as it is.
    /// </summary>
    private void ListDialog_SourceInitialized( object sender, EventArgs e )
    {
      if ( this.ResizeMode != ResizeMode.NoResize )
      {
        if ( this.ResizeMode == ResizeMode.CanMinimize )
          DialogHelper.HideMaximizeBox( this );
        else
          DialogHelper.HideMinimizeAndMaximizeBoxes( this );
      }
    }
    
    /// <summary>
    /// Clearing ItemsSource first makes the list rebind even when NamedSets returns the same
    /// collection instance.
    /// </summary>
    private void LoadList()
    {
      u_list.ItemsSource = null;
      u_list.ItemsSource = PropertyNameSetStore.Instance.NamedSets;
    }

    private void CreateNew( object sender, RoutedEventArgs e )
    {
      Window dlg = EditDialog.ForNew();
      dlg.Owner = this;
      // The list is reloaded only when the dialog closes with a true result.
      if ( DialogHelper.ShowModal( dlg ) == true )
      {
        LoadList();
      }
    }

    private void EditSet( object sender, RoutedEventArgs e )
    {
      FrameworkElement source = sender as FrameworkElement;
      if ( source == null )
        return;
      Roamer.PropertyNameSet pset = source.DataContext as Roamer.PropertyNameSet;
      if ( pset == null )
        return;
      Window dlg = EditDialog.ForEdit( pset );
      dlg.Owner = this;
      if ( DialogHelper.ShowModal( dlg ) == true )
      {
        LoadList();
      }
    }

    private void OpenSetFolder( object sender, RoutedEventArgs e )
    {
      FrameworkElement source = sender as FrameworkElement;
      if ( source == null )
        return;
      Roamer.PropertyNameSet namedSet = source.DataContext as Roamer.PropertyNameSet;
      if ( namedSet == null )
        return;
      // Opens the directory that holds the set's file through the shell.
      Process.Start( System.IO.Path.GetDirectoryName( namedSet.Filename ) );
    }


    private void ViewSet( object sender, RoutedEventArgs e )
    {
      FrameworkElement source = sender as FrameworkElement;
      if ( source == null )
        return;
      Roamer.PropertyNameSet pset = source.DataContext as Roamer.PropertyNameSet;
      if ( pset == null )
        return;
      Window dlg = EditDialog.ForView( pset );
      dlg.Owner = this;
      // The result is ignored, because view mode cannot change the set.
      DialogHelper.ShowModal( dlg );
    }

    private void DeleteSet( object sender, RoutedEventArgs e )
    {
      FrameworkElement source = sender as FrameworkElement;
      if ( source == null )
        return;
      Roamer.PropertyNameSet pset = source.DataContext as Roamer.PropertyNameSet;
      if ( pset == null )
        return;
      // The set is removed only after the user answers Yes.
      if ( Gui.NWMessageBox.Show( String.Format( UIStrings.PropSetsDeleteQuestion, pset.Name ), UIStrings.PropSetsDeleteQuestionTitle, Gui.Interface.DialogButtons.YesNo, Gui.NWMessageBox.Icon.Question ) == Gui.Interface.NWDialogResult.Yes )
      {
        //user said yes
        PropertyNameSetStore.Instance.Remove( pset );
        LoadList();
      }
    }

    private void DoClose( object sender, RoutedEventArgs e )
    {
      this.Close();
    }
  }
}
