/*
 * Backs the grid and level commands: toggles for grid location and grid visibility, display-level
 * modes, combos that choose the active grid system and its locked level, and above/below section
 * toggles. Each OnExecute changes document or option state, and each CanExecute sets Enabled, On
 * and, for combos, the items and the selection. Combo text comes from two dictionaries that are
 * rebuilt in collection order when models or grids change, so a combo index maps to a system or
 * level. Sectioning keeps two flags plus the heights it last placed, so DoSectioning disables only
 * planes that are still where it put them. Event watching starts when the main window loads and
 * stops when it closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Roamer.AIRLook;
using WP = System.Windows.Controls.Primitives;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    using PelvoTor.clr;
    using Autodesk.Pelvotor.Api.Interop;
    using LcUOption = PelvoTor.clr.LcUOption;
    public class GridsLevelCommands : NWCommandHandler
    {
        //
        // Use CTOR to start 'hook up' of main window events.
        //
        public GridsLevelCommands()
        {
            // BeginWatch is deferred to the main window's first Load; BeginWatch then removes this
            // handler, so the subscriptions happen once.
            NWForm.ApplicationMainWnd.Load += new EventHandler(MainWindowLoading);
        }

        //
        // Grids Level Commands
        //

        public void RoamerGUI_GRIDS_GRID_LOCATION_OnExecute(ToggleCommand command)
        {
            // Reads the option and writes its inverse, so each execution flips the grid location
            // display; an option that reads as false becomes true.
            bool _value = !IsGridLocationOn();
            LcUOption.SetBoolean("interface.display.hud.show_grid_location", _value);
        }

        /// <summary>
        /// Enabled only when the document has at least one grid system; otherwise the button is
        /// also shown unchecked, whatever the option holds.
        /// </summary>
        public void RoamerGUI_GRIDS_GRID_LOCATION_CanExecute(ToggleCommand command)
        {
            if (Application.MainDocument.Grids != null &&
                Application.MainDocument.Grids.Systems.Count > 0)
            {
                command.Enabled = true;
                command.On = IsGridLocationOn();
            }
            else
            {
                command.Enabled = false;
                command.On = false;
            }
        }

        public void RoamerGUI_GRIDS_SHOW_GRID_OnExecute(ToggleCommand command)
        {
            // Flips the application-wide grids option, not anything stored in the document.
            bool _value = Application.Options.Grids.Enabled;
            Application.Options.Grids.Enabled = !_value;
        }

        public void RoamerGUI_GRIDS_SHOW_GRID_CanExecute(ToggleCommand command)
        {
            if (Application.MainDocument.Grids != null &&
                Application.MainDocument.Grids.Systems.Count > 0)
            {
                command.Enabled = true;
                command.On = Application.Options.Grids.Enabled;
            }
            else
            {
                command.Enabled = false;
                command.On = false;
            }
        }

        public void RoamerGUI_GRIDS_OPTIONS_OnExecute(ToggleCommand command)
        {
            RoamerOptionsEditor.Launch("interface.grids", RoamerOptionsEditor.OptionsMode.eNORMAL);
        }

        public void RoamerGUI_GRIDS_OPTIONS_CanExecute(ToggleCommand command)
        {
            if (Application.MainDocument.Grids != null &&
                Application.MainDocument.Grids.Systems.Count > 0)
            {
                command.Enabled = true;
            }
            else
            {
                command.Enabled = false;
            }
        }

        //
        // Display Level
        //

        public void RoamerGUI_GRIDS_DISPLAY_LEVEL_ABOVE_OnExecute(ToggleCommand command)
        {
            // ResetSectioning turns both section toggles off and disables the clip planes it still
            // recognises as its own, so no section from the previous mode stays active.
            Application.MainDocument.Grids.RenderMode = GridsRenderMode.eLevelAbove;

            ResetSectioning();
        }

        /// <summary>
        /// The above, below, above-and-below and all-levels modes require a perspective camera.
        /// IsPerspective runs only after the grid checks pass, and for a non-perspective camera it
        /// also switches RenderMode to level isolated, so this query can change state. The check
        /// state is set even when the command is disabled, so the button still shows the current
        /// mode.
        /// </summary>
        public void RoamerGUI_GRIDS_DISPLAY_LEVEL_ABOVE_CanExecute(ToggleCommand command)
        {
            if (Application.MainDocument.Grids != null &&
                Application.MainDocument.Grids.Systems.Count > 0 &&
                IsPerspective())
            {
                command.Enabled = true;
            }
            else
            {
                command.Enabled = false;
            }

            if (Application.MainDocument.Grids.RenderMode == GridsRenderMode.eLevelAbove)
            {
                command.On = true;
            }
            else
            {
                command.On = false;
            }
        }

        public void RoamerGUI_GRIDS_DISPLAY_LEVEL_BELOW_OnExecute(ToggleCommand command)
        {
            Application.MainDocument.Grids.RenderMode = GridsRenderMode.eLevelBelow;

            ResetSectioning();
        }

        /// <summary>
        /// Same enable and check rules as the level-above command, applied to the level-below mode.
        /// </summary>
        public void RoamerGUI_GRIDS_DISPLAY_LEVEL_BELOW_CanExecute(ToggleCommand command)
        {
            if (Application.MainDocument.Grids != null &&
                Application.MainDocument.Grids.Systems.Count > 0 &&
                IsPerspective())
            {
                command.Enabled = true;
            }
            else
            {
                command.Enabled = false;
            }

            if (Application.MainDocument.Grids.RenderMode == GridsRenderMode.eLevelBelow)
            {
                command.On = true;
            }
            else
            {
                command.On = false;
            }
        }

        public void RoamerGUI_GRIDS_DISPLAY_LEVEL_ABOVEBELOW_OnExecute(ToggleCommand command)
        {
            Application.MainDocument.Grids.RenderMode = GridsRenderMode.eLevelAboveAndBelow;

            ResetSectioning();
        }

        /// <summary>
        /// Same enable and check rules as the level-above command, applied to the above-and-below
        /// mode.
        /// </summary>
        public void RoamerGUI_GRIDS_DISPLAY_LEVEL_ABOVEBELOW_CanExecute(ToggleCommand command)
        {
            if (Application.MainDocument.Grids != null &&
                Application.MainDocument.Grids.Systems.Count > 0 &&
                IsPerspective())
            {
                command.Enabled = true;
            }
            else
            {
                command.Enabled = false;
            }

            if (Application.MainDocument.Grids.RenderMode == GridsRenderMode.eLevelAboveAndBelow)
            {
                command.On = true;
            }
            else
            {
                command.On = false;
            }
        }


        public void RoamerGUI_GRIDS_DISPLAY_LEVEL_ALL_OnExecute(ToggleCommand command)
        {
            Application.MainDocument.Grids.RenderMode = GridsRenderMode.eAllLevels;

            ResetSectioning();
        }

        /// <summary>
        /// Same enable and check rules as the level-above command, applied to the all-levels mode.
        /// </summary>
        public void RoamerGUI_GRIDS_DISPLAY_LEVEL_ALL_CanExecute(ToggleCommand command)
        {
            if (Application.MainDocument.Grids != null &&
                Application.MainDocument.Grids.Systems.Count > 0 &&
                IsPerspective())
            {
                command.Enabled = true;
            }
            else
            {
                command.Enabled = false;
            }

            if (Application.MainDocument.Grids.RenderMode == GridsRenderMode.eAllLevels)
            {
                command.On = true;
            }
            else
            {
                command.On = false;
            }
        }


        public void RoamerGUI_GRIDS_DISPLAY_LEVEL_LOCKED_OnExecute(ToggleCommand command)
        {
            // Level isolated is the only mode in which the levels combo and the section toggles
            // are enabled.
            Application.MainDocument.Grids.RenderMode = GridsRenderMode.eLevelIsolated;

            ResetSectioning();
        }

        /// <summary>
        /// Unlike the other level modes, this one does not need perspective, so it stays available
        /// in orthographic views, where IsPerspective forces this mode on.
        /// </summary>
        public void RoamerGUI_GRIDS_DISPLAY_LEVEL_LOCKED_CanExecute(ToggleCommand command)
        {
            if (Application.MainDocument.Grids != null &&
                Application.MainDocument.Grids.Systems.Count > 0)
            {
                command.Enabled = true;
            }
            else
            {
                command.Enabled = false;
            }


            if (Application.MainDocument.Grids.RenderMode == GridsRenderMode.eLevelIsolated)
            {
                command.On = true;
            }
            else
            {
                command.On = false;
            }
        }

        //
        // Level Stuff
        //
        public void RoamerGUI_GRIDS_GRID_SYSTEMS_OnExecute(ComboCommand command, ComboCommandEventArgs e)
        {
            // e.NewValue is the combo index. It matches Systems only because the combo items are
            // built in Systems order with one item per system.
            if (Application.MainDocument.Grids != null &&
                Application.MainDocument.Grids.Systems.Count > e.NewValue)
            {
                // The new active system is set even when there is no state or viewer; only the
                // section reset and the redraw are skipped in that case.
                Application.MainDocument.Grids.ActiveSystem = Application.MainDocument.Grids.Systems[e.NewValue];
                var _current_state = Application.MainDocument.State;
                if (_current_state == null)
                {
                    return;
                }

                var _viewer = _current_state.GetViewer();
                if (_viewer == null)
                {
                    return;
                }

                // Stored section heights came from the previous system's levels, so sectioning is
                // reset before the redraw.
                ResetSectioning();
                LcRmUtils.RequestRedraw(_viewer);
            }
        }

        public void RoamerGUI_GRIDS_GRID_SYSTEMS_CanExecute(ComboCommand command)
        {
            if (Application.MainDocument.Grids != null &&
                Application.MainDocument.Grids.Systems.Count > 0)
            {
                command.Enabled = true;
            }
            else
            {
                command.Enabled = false;
            }

            // The command's item list is rebuilt only when it is empty or its count differs from
            // the dictionary's; items whose text changed while the count stayed the same are kept.
            // Example: three items listed and a dictionary of two, so the list is cleared and
            // refilled with two.
            if ((command.GetValidValues().Count == 0) ||
                (command.GetValidValues().Count != m_grids_systems_dictionary.Count))
            {
                command.Clear();

                // Values are never empty here, since UpdateRibbonGridSystemsCombo replaces a blank
                // name with the item's number, so each key adds one item and item indices line up
                // with Systems.
                foreach (string _key in m_grids_systems_dictionary.Keys)
                {
                    string _value = null;
                    m_grids_systems_dictionary.TryGetValue(_key, out _value);
                    if (!string.IsNullOrEmpty(_value))
                    {
                        command.AddItem(_value);
                    }
                }
            }

            // Keys are the systems' ToString() values, so the selection is looked up by the same
            // string; -1 leaves the combo with no selection.
            if ((Application.MainDocument.Grids.ActiveSystem != null) &&
                m_grids_systems_dictionary.ContainsKey(Application.MainDocument.Grids.ActiveSystem.ToString()))
            {
                command.CurrentItem = FindIndexInDictionary(m_grids_systems_dictionary,
                    Application.MainDocument.Grids.ActiveSystem.ToString());
            }
            else
            {
                command.CurrentItem = -1;
            }
        }

        public void RoamerGUI_GRIDS_LEVELS_OnExecute(ComboCommand command, ComboCommandEventArgs e)
        {
            // e.NewValue indexes Levels directly, which works because the levels combo gets one
            // item per level in Levels order.
            if (Application.MainDocument.Grids.ActiveSystem != null &&
                Application.MainDocument.Grids.ActiveSystem.Levels.Count > e.NewValue)
            {
                Application.MainDocument.Grids.SetSystemLockedLevel(
                    Application.MainDocument.Grids.ActiveSystem,
                    Application.MainDocument.Grids.ActiveSystem.Levels[e.NewValue]);

                // Moving the locked level changes the heights CalcSectionHeight returns, so active
                // sections are placed again at the new level; with both toggles off no plane is
                // touched.
                if (m_section_above || m_section_below)
                {
                    DoSectioning();
                }
            }
        }

        /// <summary>
        /// Enabled only in level isolated mode with an active system that has levels, matching the
        /// rule for the section toggles.
        /// </summary>
        public void RoamerGUI_GRIDS_LEVELS_CanExecute(ComboCommand command)
        {
            if (Application.MainDocument.Grids != null &&
                Application.MainDocument.Grids.ActiveSystem != null &&
                Application.MainDocument.Grids.ActiveSystem.Levels.Count > 0 &&
                Application.MainDocument.Grids.RenderMode == GridsRenderMode.eLevelIsolated)
            {
                command.Enabled = true;
            }
            else
            {
                command.Enabled = false;
            }

            if ((command.GetValidValues().Count == 0) ||
                (command.GetValidValues().Count != m_grids_levels_dictionary.Count))
            {
                command.Clear();

                foreach (string _key in m_grids_levels_dictionary.Keys)
                {
                    string _value = null;
                    m_grids_levels_dictionary.TryGetValue(_key, out _value);
                    if (!string.IsNullOrEmpty(_value))
                    {
                        command.AddItem(_value);
                    }
                    else
                    {
                        // A level with an empty name still gets an empty item, so each item index
                        // keeps matching the level's position in Levels.
                        command.AddItem(string.Empty);
                    }
                }
            }

            // Selection needs a locked level on the active system; without one, no item is
            // selected.
            if ((Application.MainDocument.Grids.ActiveSystem != null) &&
                (Application.MainDocument.Grids.ActiveSystem.LockedLevel != null) &&
                m_grids_levels_dictionary.ContainsKey(Application.MainDocument.Grids.ActiveSystem.LockedLevel.ToString()))
            {
                command.CurrentItem = FindIndexInDictionary(m_grids_levels_dictionary,
                    Application.MainDocument.Grids.ActiveSystem.LockedLevel.ToString());
            }
            else
            {
                command.CurrentItem = -1;
            }
        }

        //
        // Sectioning
        //

        public void RoamerGUI_GRIDS_SECTION_ABOVE_OnExecute(ToggleCommand command)
        {
            // DoSectioning places a plane when the flag becomes true and disables the plane it
            // placed when the flag becomes false.
            m_section_above = !m_section_above;

            DoSectioning();
        }

        /// <summary>
        /// The flag is shown as the check state even while the button is disabled outside level
        /// isolated mode.
        /// </summary>
        public void RoamerGUI_GRIDS_SECTION_ABOVE_CanExecute(ToggleCommand command)
        {
            if (Application.MainDocument.Grids != null &&
                Application.MainDocument.Grids.Systems.Count > 0)
            {
                // Only allow when locked
                command.Enabled = Application.MainDocument.Grids.RenderMode == GridsRenderMode.eLevelIsolated;

                command.On = m_section_above;
            }
            else
            {
                command.Enabled = false;
                command.On = false;
            }
        }



        public void RoamerGUI_GRIDS_SECTION_BELOW_OnExecute(ToggleCommand command)
        {
            m_section_below = !m_section_below;

            DoSectioning();
        }

        public void RoamerGUI_GRIDS_SECTION_BELOW_CanExecute(ToggleCommand command)
        {
            if (Application.MainDocument.Grids != null &&
                Application.MainDocument.Grids.Systems.Count > 0)
            {
                // Only allow when locked
                command.Enabled = Application.MainDocument.Grids.RenderMode == GridsRenderMode.eLevelIsolated;

                command.On = m_section_below;
            }
            else
            {
                command.Enabled = false;
                command.On = false;
            }
        }

        /// <summary>
        /// DoSectioning runs before the stored heights are cleared, so DidWeSet can still recognise
        /// and disable planes left from an earlier placement. It only sets the exclude mode when a
        /// toggle is on, which is never the case here.
        /// </summary>
        private void ResetSectioning()
        {
            // Clearing the flags first makes DoSectioning take its disable path for both planes.
            m_section_above = false;
            m_section_below = false;

            DoSectioning();

            // After this, DidWeSet returns false until DoClip stores a new height, so planes
            // placed before the reset are no longer recognised.
            m_current_section_top = double.NaN;
            m_current_section_bottom = double.NaN;
        }

        /// <summary>
        /// Works on a copy of the active view's viewpoint and writes it back at the end, so all
        /// plane changes land in one viewpoint update. Planes are sorted by alignment: one Above
        /// and one Below plane are reused, other enabled planes are left alone but keep the plane
        /// set enabled, and disabled planes of any other alignment become free slots.
        /// </summary>
        private void DoSectioning()
        {
            var _view = Application.MainDocument.ActiveView;

            var _viewpoint = _view.CreateViewpointCopy();

            var _planes = _viewpoint.ClipPlanes;

            ClipPlane _plane_above = null, _plane_below = null;

            bool _other_enabled = false;

            var _available_plane_idxs = new Queue<int>();

            for (int _i = 0; _i < 6; ++_i)
            {
                var _plane = _planes.Get(_i);

                // An Above or Below plane is picked up whether it is enabled or not, and if
                // several share an alignment the one at the highest index wins.
                if (_plane.Alignment == ClipPlaneAlignment.Above)
                {
                    _plane_above = _plane;
                }
                else if (_plane.Alignment == ClipPlaneAlignment.Below)
                {
                    _plane_below = _plane;
                }
                else if (_plane.Enabled)
                {
                    // Enabled planes with any other alignment are never modified here; they only
                    // keep the whole set enabled.
                    _other_enabled = true;
                }
                else
                {
                    // We're free to manipulate this, so might as well collect it now
                    _available_plane_idxs.Enqueue(_i);
                }
            }

            // Set up combine mode to exclude geometry if section is active
            if (m_section_above || m_section_below)
            {
                // Exclude mode is set only when a toggle is on; when both are off the set keeps
                // whatever mode it had.
                _planes.Mode = ClipPlaneSetMode.eExcludes;
            }

            // Clip Plane Above
            if (m_section_above)
            {
                // With no existing Above plane the first free slot is used; with none free, DoClip
                // receives null and nothing is placed.
                if (_plane_above == null && _available_plane_idxs.Any())
                {
                    _plane_above = _planes.Get(_available_plane_idxs.Dequeue());
                }

                DoClip(_plane_above, ClipPlaneAlignment.Above);
            }
            else if ((_plane_above != null) &&
                _plane_above.Enabled &&
                DidWeSet(_plane_above, ClipPlaneAlignment.Above))
            {
                // A plane is switched off only if DidWeSet finds it still at the height last
                // placed here, so a plane the user has moved stays as it is.
                _plane_above.Enabled = false;
            }


            // Clip Plane Below
            if (m_section_below)
            {
                if (_plane_below == null && _available_plane_idxs.Any())
                {
                    _plane_below = _planes.Get(_available_plane_idxs.Dequeue());
                }

                // Below takes the next free slot, so with one free slot already taken by Above, no
                // below plane is placed.
                DoClip(_plane_below, ClipPlaneAlignment.Below);
            }
            else if ((_plane_below != null) &&
                _plane_below.Enabled &&
                DidWeSet(_plane_below, ClipPlaneAlignment.Below))
            {
                _plane_below.Enabled = false;
            }

            // Example: above off, below on with a plane placed, and no other enabled plane gives
            // _set_above false and _set_below true, so the set is enabled. A toggle counts even if
            // DoClip placed nothing because its height was NaN.
            bool _set_above = m_section_above || (_plane_above != null && _plane_above.Enabled);
            bool _set_below = m_section_below || (_plane_below != null && _plane_below.Enabled);

            _planes.Enabled = _set_above || _set_below || _other_enabled;

            _viewpoint.ClipPlanes = _planes;

            _view.CopyViewpointFrom(_viewpoint, ViewChange.JumpTo);
            _view.RequestDelayedRedraw(ViewRedrawRequests.eSection);
        }

        /// <summary>
        /// Returns an offset along the up vector from the active grid origin: for Above, just below
        /// the next level up; for Below, the locked level's elevation. NaN when there is no active
        /// system, no locked level, or no level above the locked one. Example: levels at 0, 3.5 and
        /// 7 with 3.5 locked give 6.9999 above and 3.5 below; with 7 locked, above is NaN.
        /// </summary>
        private double CalcSectionHeight(ClipPlaneAlignment alignment)
        {
            var _gridSystem = Application.MainDocument.Grids.ActiveSystem;
            if (_gridSystem == null)
            {
                return double.NaN;
            }

            var _lockedLevel = _gridSystem.LockedLevel;
            if (_lockedLevel == null)
            {
                return double.NaN;
            }

            var _levels = _gridSystem.Levels;

            if (alignment == ClipPlaneAlignment.Above)
            {
                var _locked_level_idx = _levels.IndexOf(_lockedLevel);

                if (_locked_level_idx < _levels.Count - 1)
                {
                    var _next_level = _levels[_locked_level_idx + 1];
                    // Subtracting 0.0001 puts the top plane just under the next level's elevation
                    // instead of exactly on it.
                    return (_next_level.Elevation - 0.0001);
                }
                else
                {
                    return double.NaN;
                }
            }
            else if (alignment == ClipPlaneAlignment.Below)
            {
                return _lockedLevel.Elevation;
            }

            return double.NaN;
        }

        /// <summary>
        /// Only Above and Below have stored heights; any other alignment reads as NaN.
        /// </summary>
        private double GetPreviousSectionHeight(ClipPlaneAlignment alignment)
        {
            switch (alignment)
            {
                case ClipPlaneAlignment.Above:
                    return m_current_section_top;

                case ClipPlaneAlignment.Below:
                    return m_current_section_bottom;
            }
            return double.NaN;
        }

        /// <summary>
        /// Any other alignment is ignored, so nothing is stored for it.
        /// </summary>
        private void SetPreviousSectionHeight(double value, ClipPlaneAlignment alignment)
        {
            switch (alignment)
            {
                case ClipPlaneAlignment.Above:
                    m_current_section_top = value;
                    break;

                case ClipPlaneAlignment.Below:
                    m_current_section_bottom = value;
                    break;
            }
        }

        /// <summary>
        /// Decides whether a plane is one DoClip placed by rebuilding the origin DoClip would have
        /// used from the stored height and comparing it with the plane's origin. The current height
        /// is only checked for NaN, so without an active system and a locked level, or for Above
        /// without a level above, the answer is false.
        /// </summary>
        private bool DidWeSet(ClipPlane plane, ClipPlaneAlignment alignment)
        {
            var _height = CalcSectionHeight(alignment);

            if (!double.IsNaN(_height) && plane.Enabled)
            {
                var _previous_height = GetPreviousSectionHeight(alignment);

                if (!double.IsNaN(_previous_height))
                {
                    var _up_vector = Application.MainDocument.State.GetPartition().GetUpVector();

                    var _grid = Application.MainDocument.Grids.ActiveSystem;

                    var _plane_origin = _grid.Origin + (_up_vector * _previous_height);

                    // A squared distance below 0.0001 means the origins are within 0.01 units.
                    // Example: stored top 6.9999, up (0,0,1) and grid origin (0,0,0) give
                    // (0,0,6.9999); a plane at (0,0,6.995) is 0.0049 away, about 0.000024 squared,
                    // so it matches.
                    if (plane.Origin.DistanceToSquared(_plane_origin) < 0.0001)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Places a plane at the current section height for the alignment and records that height
        /// for DidWeSet. A null plane, left when no slot was free, is ignored; a NaN height leaves
        /// both the plane and the stored height unchanged.
        /// </summary>
        private void DoClip(ClipPlane plane, ClipPlaneAlignment alignment)
        {
            if (plane == null)
            {
                return;
            }

            var _state = Application.MainDocument.State;

            var _up_vector = _state.GetPartition().GetUpVector();
            // The up and front vectors set the plane's orientation; the origin moves from the grid
            // origin along up only.
            var _top_vector = _state.GetPartition().GetFrontVector();

            var _grid = Application.MainDocument.Grids.ActiveSystem;

            var _height = CalcSectionHeight(alignment);

            if (!double.IsNaN(_height))
            {
                plane.Enabled = true;
                plane.AlignToOrientation(alignment, _up_vector, _top_vector);
                plane.Origin = _grid.Origin + (_up_vector * _height);
                // Storing the height here is what lets a later DoSectioning recognise and disable
                // this plane.
                SetPreviousSectionHeight(_height, alignment);
            }
        }

        private void MainWindowLoading(object sender, EventArgs e)
        {
            BeginWatch();
        }

        /// <summary>
        /// The ribbon combos and both dictionaries are rebuilt only when WPF can be hosted;
        /// otherwise the dictionaries keep their previous contents.
        /// </summary>
        private void Grids_Changed(object sender, EventArgs e)
        {
            if (MainWindow.CanHostWpf)
                UpdateRibbonGridCombos();
        }

        /// <summary>
        /// NoInlining keeps this body, which touches the ribbon types, in a separate method, so
        /// they are reached only after the caller's CanHostWpf check passes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateRibbonGridCombos()
        {
            // With no ribbon instance nothing is rebuilt, including the dictionaries the combo
            // commands read.
            if (Autodesk.Pelvotor.Gui.Roamer.AIRLook.NWRibbonControl.Instance != null)
            {
                if (Autodesk.Pelvotor.Gui.Roamer.AIRLook.NWRibbonControl.Instance.FindItem("RoamerGUI_GRIDS_GRID_SYSTEMS", false) is NWRibbonCombo _grid_systems_combo)
                {
                    UpdateRibbonGridSystemsCombo(_grid_systems_combo);
                }

                if (Autodesk.Pelvotor.Gui.Roamer.AIRLook.NWRibbonControl.Instance.FindItem("RoamerGUI_GRIDS_LEVELS", false) is NWRibbonCombo _grid_levels_combo)
                {
                    UpdateRibbonGridLevelsCombo(_grid_levels_combo);
                }
            }
        }



        /// <summary>
        /// Removing the Load handler makes this run once; the Closed handler added here later
        /// undoes the two document subscriptions.
        /// </summary>
        private void BeginWatch()
        {
            Application.MainDocument.Models.CollectionChanged += Models_CollectionChanged;
            Application.MainDocument.Grids.Changed += Grids_Changed;

            NWForm.ApplicationMainWnd.Load -= new EventHandler(MainWindowLoading);
            NWForm.ApplicationMainWnd.Closed += new EventHandler(MainWindowClosed);
        }

        private void MainWindowClosed(object sender, EventArgs e)
        {
            EndWatch();
        }

        /// <summary>
        /// Only the document subscriptions are removed; the Closed handler stays attached.
        /// </summary>
        private void EndWatch()
        {
            Application.MainDocument.Models.CollectionChanged -= Models_CollectionChanged;
            Application.MainDocument.Grids.Changed -= Grids_Changed;
        }

        /// <summary>
        /// Returns true only when every link from state to camera exists and the camera projection
        /// is perspective.
        /// </summary>
        private bool IsPerspective()
        {
            var _state = Application.MainDocument.State;
            if (_state == null)
            {
                return false;
            }

            var _navigator = _state.GetViewer().GetNavigator();

            if (_navigator == null)
            {
                return false;
            }

            var _viewpoint = _navigator.GetViewPoint();

            if (_viewpoint == null)
            {
                return false;
            }

            var _camera = _viewpoint.GetCamera();

            if (_camera == null)
            {
                return false;
            }

            if (_camera.GetProjection() == ViewpointProjection.ePERSPECTIVE)
            {
                return true;
            }
            else
            {
                // Switch to level locked mode, so the feature doesn't become disabled
                // This is required for Ortho support
                if (Application.MainDocument.Grids.RenderMode != GridsRenderMode.eLevelIsolated)
                {
                    // The calling CanExecute handlers reach this only after their grid checks
                    // pass, since those checks come first in each condition.
                    Application.MainDocument.Grids.RenderMode = GridsRenderMode.eLevelIsolated;
                }
            }

            return false;
        }

        private void Models_CollectionChanged(object sender, EventArgs e)
        {
            // Flags and stored heights are cleared before the systems combo is rebuilt; the levels
            // combo is not rebuilt here.
            ResetSectioning();
            if (MainWindow.CanHostWpf)
                UpdateRibbonGridSystemsCombo();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateRibbonGridSystemsCombo()
        {
            if (Autodesk.Pelvotor.Gui.Roamer.AIRLook.NWRibbonControl.Instance != null)
            {
                if (Autodesk.Pelvotor.Gui.Roamer.AIRLook.NWRibbonControl.Instance.FindItem("RoamerGUI_GRIDS_GRID_SYSTEMS", false) is NWRibbonCombo _grid_systems_combo)
                {
                    UpdateRibbonGridSystemsCombo(_grid_systems_combo);
                }
            }
        }

        /// <summary>
        /// Returns the key's position in the dictionary's key enumeration, or -1 when the
        /// dictionary is null, empty or lacks the key. Example: keys "A", "B", "C" and key "B" give
        /// 1. The comparison is ordinal, like ContainsKey with the default comparer.
        /// </summary>
        private int FindIndexInDictionary(Dictionary<string, string> dictionary, string key)
        {
            if (dictionary != null && dictionary.Count > 0)
            {
                if (dictionary.ContainsKey(key))
                {
                    int idx = 0;
                    foreach (string _key in dictionary.Keys)
                    {
                        if (string.Equals(_key, key))
                        {
                            return idx;
                        }

                        idx++;
                    }
                }
            }

            return -1;
        }

        // Update ribbon grid combos
        private void UpdateRibbonGridSystemsCombo(NWRibbonCombo ribbonCombo)
        {
            // Both the ribbon items and the dictionary are cleared first, so with no grids or no
            // systems the combo ends up empty and CanExecute refills the command with no items.
            ribbonCombo.Items.Clear();

            m_grids_systems_dictionary.Clear();

            if (Application.MainDocument.Grids != null)
            {
                if (Application.MainDocument.Grids.Systems.Count > 0)
                {
                    int i = 0;
                    foreach (var _grid in Application.MainDocument.Grids.Systems)
                    {
                        // i is incremented before use, so the numbering is 1-based: a blank-named
                        // second system shows as "2".
                        i++;
                        var _comboItem = new NWRibbonComboItem();
                        _comboItem.Text = _grid.DisplayName;
                        if (string.IsNullOrWhiteSpace(_comboItem.Text))
                        {
                            _comboItem.Text = i.ToString();
                        }
                        ribbonCombo.Items.Add(_comboItem);

                        // Dictionary.Add throws on a duplicate key, so each system's ToString()
                        // must differ.
                        m_grids_systems_dictionary.Add(_grid.ToString(), _comboItem.Text);
                    }
                }
            }
        }

        // Update ribbon grid combos
        private void UpdateRibbonGridLevelsCombo(NWRibbonCombo ribbonCombo)
        {
            ribbonCombo.Items.Clear();

            m_grids_levels_dictionary.Clear();

            if (Application.MainDocument.Grids != null &&
                Application.MainDocument.Grids.ActiveSystem != null)
            {

                if (Application.MainDocument.Grids.ActiveSystem.Levels.Count > 0)
                {
                    foreach (var _level in Application.MainDocument.Grids.ActiveSystem.Levels)
                    {
                        var _comboItem = new NWRibbonComboItem();
                        // Unlike system names, a blank level name is kept as is; the levels
                        // CanExecute turns it into an empty item so positions still match.
                        _comboItem.Text = _level.DisplayName;
                        ribbonCombo.Items.Add(_comboItem);

                        m_grids_levels_dictionary.Add(_level.ToString(), _level.DisplayName);
                    }
                }
            }
        }

        /// <summary>
        /// The result is false unless TryGetBoolean writes true into _value.
        /// </summary>
        private bool IsGridLocationOn()
        {
            bool _value = false;
            LcUOption.TryGetBoolean("interface.display.hud.show_grid_location", ref _value);
            return _value;
        }

        // Query
        Dictionary<string, string> m_grids_systems_dictionary = new Dictionary<string, string>();
        /// <summary>
        /// Both dictionaries map a ToString() key to display text and are written only by the
        /// Update combo methods; the CanExecute handlers read them in enumeration order to build
        /// items and find the selection.
        /// </summary>
        Dictionary<string, string> m_grids_levels_dictionary = new Dictionary<string, string>();

        // Sectioning
        bool m_section_above;
        /// <summary>
        /// Section toggles flipped by the two section commands and cleared by ResetSectioning.
        /// </summary>
        bool m_section_below;
        /// <summary>
        /// Heights last placed by DoClip, as offsets along up from the grid origin. They start at 0
        /// and become NaN after ResetSectioning; NaN makes DidWeSet return false.
        /// </summary>
        double m_current_section_top;
        double m_current_section_bottom;
    }
}
