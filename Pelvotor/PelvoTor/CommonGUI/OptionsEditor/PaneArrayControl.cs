using System;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Events;
using PelvoTor.clr;
using System.Collections.Generic;

namespace PelvoTor.CommonGUI.OptionsEditor
{
  /// <summary>
  /// Allows the creation of an array of controls that in turn provide facilities
  /// to modify an array of options - generic is to allow a way of displaying these
  /// options, the way is given by a handle
  /// </summary>
  public class PaneArrayControl : SetControlHandle<LogContainer> , ArrayControl.IArrayPanel
  {
    // -------------------------------------------------------- Constructor(s)

    public PaneArrayControl(Option optSet, CreateSettings fromSettings) : base(optSet, fromSettings)
    {
      DoLayout(fromSettings);
    }

    //------------------------------------------------------------------------------
    public override void Refresh(CreateSettings fromSettings, RefreshState stateSettings)
    {
      using(CreateSettings nestSettings = new CreateSettings(fromSettings, MyControl))
      {
        LcUOptionSet set = Option.GetAsSet(nestSettings.Lock);
        Int32 num_subpanes = set.GetNumOptions();

        Int32 existing_subpanes = m_child_controls.Count;
        // A negative value means options were removed; panels are dropped from the end, always at
        // index num_subpanes, until the count matches.
        Int32 to_add = num_subpanes - existing_subpanes;

        // if we have less subpanes now, remove some
        if(to_add < 0)
        {
          for(Int32 opt_counter = 0; opt_counter != to_add; opt_counter--)
          {
            PanelHandle ph = m_child_controls[num_subpanes];
            m_child_controls.RemoveAt(num_subpanes);
            if(ph != null)
              MyControl.RemoveControl(ph.Control);
          }
        }
        // otherwise add some
        else
        {
          String fqn = Option.GetFullyQualifiedName(fromSettings.Lock);
          for(Int32 option_counter = 0; option_counter != to_add; option_counter++)
          {
            // New panels continue numbering from the existing ones, so option indexes match
            // positions in m_child_controls.
            Int32 my_option = option_counter + existing_subpanes;
            Option subopt = Option.CreateHandle(fqn, my_option, Option.Root);
            CreateSubPanel(subopt, nestSettings);
          }
        }

        // now we need to refresh any sub-panes that already exist - they may well have
        // been changed in some way by a change in this option
        foreach(PanelHandle handle in m_child_controls)
        {
          // Every panel is refreshed, old and new, since a change to the array can alter the
          // options it holds.
          if(handle != null)
            handle.Refresh(nestSettings, null);
        }
        
        // if we changed the existing layout, better update the layout
        if(Math.Abs(to_add) > 0)
        {
          MyControl.RefreshLayout();
        }
      }
    }

    private void CreateSubPanel(Option subopt, CreateSettings nestSettings)
    {
      // Reads the sub-option as a set before building its panel, so it must be a set.
      subopt.GetAsSet(nestSettings.Lock);

      PanelHandle my_handle = PanelHandle.CreatePanelHandle(subopt, nestSettings, 
        PanelHandle.eSpacer.kVertical, "PaneArray_SubPanel_" + m_panel_num++);

      // A null handle is kept as a null entry, so panel positions still match option indexes.
      m_child_controls.Add(my_handle);
      if (my_handle != null)
      {
        my_handle.MyControl.ShowBorder = true;
        IControlLayoutItem phl = m_flow_layout.AddControl(my_handle.Control);
        phl.LayoutProperties.Resize = NWDirection.Vertical;
      }
    }

    private void DoLayout(CreateSettings fromSettings)
    {
      Option myOpt = Option;
      LogContainer panel = MyControl;

      // to hold the styles in my array
      m_flow_layout = panel.Layout.AddFlowPanel(LayoutDirection.LTRctr, false);
      m_flow_layout.LayoutProperties.Dock = DockPosition.Fill;

      using(CreateSettings nestSettings = new CreateSettings(fromSettings, panel))
      {
        LcUOptionSet subgroups = myOpt.GetAsSet(nestSettings.Lock);

        Int32 num_subpanes = subgroups.GetNumOptions();
        String fqn = myOpt.GetFullyQualifiedName(fromSettings.Lock);
        for(Int32 option_counter = 0; option_counter != num_subpanes; option_counter++)
        {
          Option subopt = Option.CreateHandle(fqn, option_counter, myOpt.Root);
          CreateSubPanel(subopt, nestSettings);
        }
      }
    }

    // ------------------------------------------------------- IArrayPanel

    public Int32 Selection
    {
      get
      {
        Option opt = ChangeManager.SelectedOption;
        if(opt != null)
        {
          // An option inside a sub-panel reports its panel through ParentIndex; a top-level option
          // uses its own Index.
          if(opt.ParentIndex != -1)
            return opt.ParentIndex;
          return opt.Index;
        }

        return -1;
      }
      set
      {
        Int32 from_index = value;
        using(LcUOptionLock lk = new LcUOptionLock())
        {
          LcUOptionSet set = Option.GetAsSet(lk);
          Int32 num_options = set.GetNumOptions();
          // An index past the end is ignored; a negative one is not checked here.
          if(from_index >= num_options)
            return;

          PanelHandle panel = m_child_controls[from_index];
          if(panel == null)
            return;
          IEnumerator<ControlHandle> ctrl_enum = panel.ControlEnumerator;
          ControlHandle sel = null;

          // if we have a selected option already (at the moment we don't for the
          // top and bottom gems in the scripting gui), then look inside our sub-panel
          // for another control with a matching internal name - we then know that
          // they are the same type of thing, and can take that as the new selection
          Option prev_opt = ChangeManager.SelectedOption;
          if(prev_opt != null)
          {
            // A previous option outside the current range is not used to find a match.
            if(prev_opt.ParentIndex != -1)
            {
              if(prev_opt.ParentIndex >= num_options)
                prev_opt = null;
            }
            else if(prev_opt.Index >= num_options)
              prev_opt = null;
          }

          if(prev_opt != null)
          {
            String internal_name = prev_opt.GetInternalName(lk);
            while(ctrl_enum.MoveNext())
            {
              ControlHandle pch = ctrl_enum.Current;
              Option topt = pch.Option;
              if(topt.GetInternalName(lk) == internal_name)
              {
                sel = pch;
                break;
              }
            }

            // With no control of the same internal name, the panel itself takes focus.
            if(sel == null)
              sel = panel;
          }
          else
          {
            // With no previous option, the first control in the panel is chosen; this expects the
            // panel to have at least one.
            ctrl_enum.MoveNext();
            sel = ctrl_enum.Current;
          }

          sel.Control.SetFocus();
        }
      }
    }

    /// <summary>
    /// Allow DoOptionCommand to operate - if we can find an identical
    /// option in our children, then we will select it
    /// </summary>
    public override Boolean TrySelectOption(Option opt)
    {
      // I own a panel per external option, so map the required one to the required
      // panel
      Int32 options = opt.ParentIndex == -1 ? opt.Index : opt.ParentIndex;
      if(options >= m_child_controls.Count || m_child_controls[options] == null)
        return false;
      return m_child_controls[options].TrySelectOption(opt);
    }

    public ControlHandle Panel
    {
      get { return this; }
    }

    public Boolean LoseFocus()
    {
      // Always allows focus to leave.
      return true;
    }

    private List<PanelHandle> m_child_controls = new List<PanelHandle>();

    private IControlLayout m_flow_layout;

    private Int32 m_panel_num;
  }
}
