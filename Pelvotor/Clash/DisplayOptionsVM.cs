/*
 * Exposes the clash display settings to the UI as bindable properties, each reading and writing
 * straight through to Service.DisplaySettings. Highlight toggles publish ObjectHighlightingChanged
 * on the event aggregator, and this same instance subscribes to that event to re-raise
 * notifications for the highlight and swatch properties, so any publisher keeps the view in step.
 * The viewpoint mode is one choice derived from the AutoSave and AutoLoad flags, and setting it
 * writes back a fixed combination of AutoLoad, AutoSave and AutoZoom.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;

namespace Autodesk.Pelvotor.Clash
{
  public class DisplayOptionsVM : ClashBaseVM
  {
    /// <summary>
    /// Used as the integer HighlightingType for binding; by declaration order UseItemColors is 0
    /// and UseStatusColor is 1.
    /// </summary>
    private enum HighlightingTypes
    {
      UseItemColors,
      UseStatusColor,
    }

    /// <summary>
    /// Maps each viewpoint mode to the flag combination it writes; the ViewpointMode setter looks
    /// modes up here.
    /// </summary>
    private readonly Dictionary<ViewpointModes, Action> m_viewpoint_actions;
    /// <summary>
    /// Null until first read or set; once filled, the getter stops deriving the mode from
    /// DisplaySettings.
    /// </summary>
    private ViewpointModes? m_viewpoint_mode;
    private IEventAggregator m_event_aggregator;

    public DisplayOptionsVM
    (
      IClashService service,
      IUIService uiService,
      IEventAggregator eventAggregator
    ) 
      : base(service, uiService, nameof(DisplayOptionsVM))
    {
      m_event_aggregator = eventAggregator;

      ViewIsPressedCommand = new DelegateCommand<bool?>(ViewCurrentIssueMouseDown);
      // Enabled only while a current issue exists; the subscription below re-queries CanExecute
      // whenever the current issue changes, so the bound control's enabled state follows it.
      FocusOnClashCommand = new DelegateCommand(Service.FocusOnCurrentClash, () => UIService.CurrentIssue != null);
      m_event_aggregator.GetEvent<CurrentIssueChanged>().Subscribe(x => FocusOnClashCommand.RaiseCanExecuteChanged());

      // Any ObjectHighlightingChanged publish, including from this instance's own setters,
      // refreshes the highlight checkboxes and swatch visibilities; the payload is ignored.
      m_event_aggregator.GetEvent<ObjectHighlightingChanged>().Subscribe(x => KickObjectHighlightProperties());
      m_event_aggregator.GetEvent<GlobalPropsChanged>()
        .Subscribe
        (
          x =>
          {
            // The custom colours are read fresh from LcOpClashElement on each get, so a
            // notification is enough to show new values.
            OnPropertyChanged(() => CustomHighlightColorItem1);
            OnPropertyChanged(() => CustomHighlightColorItem2);
          }
        );

      // Arguments are load, save, zoom: AutoUpdate turns all three on, AutoLoad turns load and
      // zoom on but save off, Manual turns all three off.
      m_viewpoint_actions = new Dictionary<ViewpointModes, Action>
      {
        {ViewpointModes.AutoUpdate, () => {SetDisplaySettings(true, true, true);}},
        {ViewpointModes.AutoLoad, () => {SetDisplaySettings(true, false, true);}},
        {ViewpointModes.Manual, () => {SetDisplaySettings(false, false, false);}}
      };
    }

    public DelegateCommand FocusOnClashCommand {get; set;}

    public ICommand ViewIsPressedCommand { get; private set; }

    private void ViewCurrentIssueMouseDown(bool? isPressed)
    {
      // A null pressed state from the binding counts as not pressed.
      Service.ViewCurrentIssue(isPressed.GetValueOrDefault());
    }

    public bool IsolationDimOther
    {
      get => Service.DisplaySettings.DimOther;
      set
      {
        // The equality guard, plus clearing the other flag only when enabling, keeps dim and hide
        // mutually exclusive without endless recursion: enabling dim sets hide to false, and that
        // setter either returns early or clears HideOther and stops because its value is false.
        if ( value == Service.DisplaySettings.DimOther )
        {
          return;
        }
        Service.DisplaySettings.DimOther = value;
        if (value)
        {
          IsolationHideOther = false;
        }

        OnPropertyChanged(() => IsolationDimOther);
      }
    }

    public bool IsolationHideOther
    {
      get => Service.DisplaySettings.HideOther;
      set
      {
        if ( value == Service.DisplaySettings.HideOther )
        {
          return;
        }
        Service.DisplaySettings.HideOther = value;
        if (value)
        {
          // Turning hide on clears dim through its setter so dim's notification fires as well.
          IsolationDimOther = false;
        }
        OnPropertyChanged(() => IsolationHideOther);
      }
    }
    
    public bool HighlightingItem1
    {
      get => Service.DisplaySettings.Object1Highlight;
      set
      {
        if ( Service.DisplaySettings.Object1Highlight != value )
        {
          Service.DisplaySettings.Object1Highlight = value;
          OnObjectHighlightingChanged();
        }
      }
    }

    public bool HighlightingItem2
    {
      get => Service.DisplaySettings.Object2Highlight;
      set
      {
        if ( Service.DisplaySettings.Object2Highlight != value )
        {
          Service.DisplaySettings.Object2Highlight = value;
          OnObjectHighlightingChanged();
        }
      }
    }

    
    public Brush CustomHighlightColorItem1 => LcOpClashElement.CustomHighlightColorObject1.AsBrush();

    public Brush CustomHighlightColorItem2 => LcOpClashElement.CustomHighlightColorObject2.AsBrush();

    /// <summary>
    /// Shows only when item 1 is highlighted and custom colours are on; Hidden rather than
    /// Collapsed keeps the swatch's layout space.
    /// </summary>
    public Visibility OverrideHighlightColorsSwatchVisibilityItem1 =>
      HighlightingItem1 && Service.DisplaySettings.CustomHighlightColors ? Visibility.Visible : Visibility.Hidden;

    public Visibility OverrideHighlightColorsSwatchVisibilityItem2 =>
      HighlightingItem2 && Service.DisplaySettings.CustomHighlightColors ? Visibility.Visible : Visibility.Hidden;


    /// <summary>
    /// On set, only 0 (UseItemColors) turns custom colours on; any other value, such as 1, turns
    /// them off.
    /// </summary>
    public int HighlightingType
    {
      get => Service.DisplaySettings.CustomHighlightColors ? (int) HighlightingTypes.UseItemColors : (int) HighlightingTypes.UseStatusColor;
      set
      {
        var customHighlightColors = value == (int) HighlightingTypes.UseItemColors;
        if ( Service.DisplaySettings.CustomHighlightColors == customHighlightColors )
        {
          return;
        }
        Service.DisplaySettings.CustomHighlightColors = customHighlightColors;
        OnPropertyChanged(() => HighlightingType);
        // Publishing refreshes the swatch visibilities, which depend on CustomHighlightColors.
        OnObjectHighlightingChanged();
      }
    }

    private void OnObjectHighlightingChanged()
    {
      m_event_aggregator.GetEvent<ObjectHighlightingChanged>().Publish(true);
    }

    private void KickObjectHighlightProperties()
    {
      OnPropertyChanged(() => HighlightingItem1);
      OnPropertyChanged(() => HighlightingItem2);
      OnPropertyChanged(() => OverrideHighlightColorsSwatchVisibilityItem1);
      OnPropertyChanged(() => OverrideHighlightColorsSwatchVisibilityItem2);
    }

    /// <summary>
    /// These plain setters write and notify even when the value is unchanged.
    /// </summary>
    public bool HighlightAll
    {
      get => Service.DisplaySettings.HighlightAll;
      set
      {
        Service.DisplaySettings.HighlightAll = value;
        OnPropertyChanged(() => HighlightAll);
      }
    }

    public bool TransparentDimming
    {
      get => Service.DisplaySettings.TransparentDimming;
      set
      {
        Service.DisplaySettings.TransparentDimming = value;
        OnPropertyChanged(() => TransparentDimming);
      }
    }
    
    public bool AutoReveal
    {
      get => Service.DisplaySettings.AutoReveal;
      set
      {
        Service.DisplaySettings.AutoReveal = value;
        OnPropertyChanged(() => AutoReveal);
      }
    }

    public bool LockPivot
    {
      get => Service.DisplaySettings.LockPivot;
      set
      {
        Service.DisplaySettings.LockPivot = value;
        OnPropertyChanged(() => LockPivot);
      }
    }

    public bool AnimateTransitions
    {
      get => Service.DisplaySettings.AnimateTransitions;
      set
      {
        Service.DisplaySettings.AnimateTransitions = value;
        OnPropertyChanged(() => AnimateTransitions);
      }
    }

    public bool AutoSimulate
    {
      get => Service.DisplaySettings.AutoSimulate;
      set
      {
        Service.DisplaySettings.AutoSimulate = value;
        OnPropertyChanged(() => AutoSimulate);
      }
    }

    public ViewContextMode ViewContextMode
    {
      get => Service.DisplaySettings.ViewContextMode;
      set
      {
        Service.DisplaySettings.ViewContextMode = value;
        OnPropertyChanged(() => ViewContextMode);
      }
    }

    public ViewpointModes ViewpointMode
    {
      get
      {
        // AutoSave wins over AutoLoad: with AutoSave on the mode is AutoUpdate whatever AutoLoad
        // is; Manual only when both are off.
        if (m_viewpoint_mode == null)
        {
          if (Service.DisplaySettings.AutoSave)
          {
            m_viewpoint_mode = ViewpointModes.AutoUpdate;
          }
          else if (Service.DisplaySettings.AutoLoad)
          {
            m_viewpoint_mode = ViewpointModes.AutoLoad;
          }
          else
          {
            m_viewpoint_mode = ViewpointModes.Manual;
          }
        }
        return m_viewpoint_mode.Value;
      }
      set
      {
        // Comparing with the nullable field means a set made before any read always applies its
        // action.
        if ( value == m_viewpoint_mode )
        {
          return;
        }
        m_viewpoint_mode = value;
        // A mode not in the map is cached without writing any flag.
        if ( m_viewpoint_actions.TryGetValue(value, out var action) )
        {
          action();
        }
      }
    }

    public void SetDisplaySettings(bool AutoLoadOn, bool AutoSaveOn, bool AutoZoomOn)
    {
      LcClClashDisplaySettings settings = Service.DisplaySettings;
      settings.AutoLoad = AutoLoadOn;
      settings.AutoZoom = AutoZoomOn;
      settings.AutoSave = AutoSaveOn;
    }
    
  }
}
