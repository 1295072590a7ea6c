using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    using PelvoTor.clr;
    using Autodesk.Pelvotor.Api.Interop;
  /// <summary>
  /// Implementation of the c++ LcOpGizmoTool target handler interface.  This is the base class for the gizmo handlers.
  /// </summary>
  internal abstract class BaseSectionGizmoHandler : LcOpSwigTargetHandler
  {
    #region Register / Deregister Gizmos

    /// <summary>
    /// Register the gizmo handler with the section plane gizmo.
    /// </summary>
    public void RegisterGizmo( )
    {
      // If there is no gizmo tool, registration is skipped without any error.
      LcOpGizmoTool gizmo_tool = (( LcOpKernelEx ) Application.MainDocument.State).GetGizmoTool( );

      if ( gizmo_tool == null )
      {
        return;
      }

      LcOpGizmo gizmo = gizmo_tool.GetGizmo( GetGizmoType( ) );

      gizmo.SetTargetHandler( this );
    }

    /// <summary>
    /// Deregister the gizmo handler with the section plane gizmo.
    /// </summary>
    public void DeregisterGizmo( )
    {
      LcOpGizmoTool gizmo_tool = (( LcOpKernelEx ) Application.MainDocument.State).GetGizmoTool( );

      if ( gizmo_tool == null )
      {
        return;
      }

      LcOpGizmo gizmo = gizmo_tool.GetGizmo( GetGizmoType( ) );

      if ( gizmo != null )
      {
        // Clearing the handler detaches this object from the native gizmo.
        gizmo.SetTargetHandler( null );
      }
    }

    /// <summary>
    ///  Exposed by the derived class to get the specific gizmo type
    /// </summary>
    protected abstract LcOpKernelToolGizmoType GetGizmoType( );

    #endregion Register / Deregister Gizmos

    #region Base implementation

    /// <summary>
    /// Returns true if the provided target is valid for this gizmo.  Ensures that the document 
    /// is not clear and the clip plane set is valid and enabled.
    /// </summary>
    public override bool IsTargetValid( )
    {
      if ( Application.MainDocument.IsClear )
      {
        return false;
      }

      ClipPlaneSet clip_plane_set = SectionBarCommands.GetClipPlaneSet( );

      if ( clip_plane_set == null || !clip_plane_set.Enabled )
      {
        return false;
      }

      // Gizmo should not be available in plane mode if it is the scale gizmo or the current plane is disabled.

      if ( clip_plane_set.Mode == ClipPlaneSetMode.Plane )
      {
        // In plane mode the scale gizmo is never offered, and no gizmo is offered while the
        // current plane is disabled. Box mode has no such restriction.
        if ( (( LcOpKernelTool ) Application.MainDocument.State).GetGizmoType( ) == LcOpKernelToolGizmoType.eSECTION_GIZMO_SCALE ||
             !SectionBarCommands.CurrentPlaneEnabled( ) )
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Returns true if the provided LcOaFragment can be snapped to.  False in this case.
    /// </summary>
    public override bool CanSnapToFragment( LcOaFragment in_fragment )
    {
      return false;
    }

    /// <summary>
    /// Called when the gizmo is attached or reset - it retrieves the initial transform needed 
    /// to keep the gizmo aligned with the selected section plane.
    /// </summary>
    public override Transform3D SwigGetInitialTransform( )
    {
      ClipPlaneSet clip_plane_set = SectionBarCommands.GetClipPlaneSet( );

      if ( Application.MainDocument.IsClear || clip_plane_set == null )
      {
        // With no document or no clip plane set, the identity transform is returned.
        return new Transform3D( );
      }

      LcOpGizmo gizmo = GizmoUtils.GetGizmo( GetGizmoType( ) );

      // Enable specific parts of the Scale, Translation and Rotation Gizmos depending on if
      // we are in clip plane or clip box mode.

      gizmo.EnablePart( "Plane", clip_plane_set.Mode == ClipPlaneSetMode.Plane );
      // Exactly one of the Plane and ClipBox parts is enabled for each mode, and this is refreshed
      // every time the gizmo is attached or reset.
      gizmo.EnablePart( "ClipBox", clip_plane_set.Mode == ClipPlaneSetMode.Box );

      // Get the vertical or perpendicular transform depending on the selected plane.

      return clip_plane_set.GetTransform( clip_plane_set.CurrentPlaneIndex );
    }

    /// <summary>
    /// Defines if the gizmo must be reset when transformed. We do this here because 
    /// selecting a new plane will reset the gizmo to the correct transform.
    /// </summary>
    public override bool ShouldResetOnTransform( )
    {
      // Always true, so the gizmo returns to the plane-aligned transform from
      // SwigGetInitialTransform after each transform.
      return true;
    }

    #endregion Base implementation

    #region Shared methods

    /// <summary>
    /// Get the localized message that describes the last edit performed.
    /// </summary>
    protected string GetGizmoUndoMessage( )
    {
      // NOTE: due to the design of this particular gizmo, the message depends on the current mode
      // also. As the Section Plane gizmo displays the box in both modes hopefully we don't need 
      // more nuanced messages, but if they are required then this can be adjusted to check
      // the gizmo type and mode.

      ClipPlaneSet clip_plane_set = SectionBarCommands.GetClipPlaneSet( );

      switch ( GetGizmoType( ) )
      {
        case LcOpKernelToolGizmoType.eSECTION_GIZMO_TRANSLATE:
          return LcUResource.FindString( clip_plane_set.Mode == ClipPlaneSetMode.Box ? "RoamerGUI_Section_Undo_Box_Translate" : "RoamerGUI_Section_Undo_Plane_Translate" );

        case LcOpKernelToolGizmoType.eSECTION_GIZMO_ROTATE:
          return LcUResource.FindString( clip_plane_set.Mode == ClipPlaneSetMode.Box ? "RoamerGUI_Section_Undo_Box_Rotate" : "RoamerGUI_Section_Undo_Plane_Rotate" );

        case LcOpKernelToolGizmoType.eSECTION_GIZMO_SCALE:
          return LcUResource.FindString( "RoamerGUI_Section_Undo_Box_Scale" );
      }

      // Reached only for a gizmo type other than the three handled above.
      return "Gizmo type error.";
    }

    /// <summary>
    /// Update the transform of the current clip plane based on a new transform.
    /// This replaces the translation and rotation of the current clip plane.
    /// </summary>
    protected void ApplyTransform( Transform3D transform, bool commit )
    {
      LcOpKernel kernel = Application.MainDocument.State;

      if ( kernel == null )
      {
        return;
      }

      // Drags pass false, so many small updates do not each create an undo step. Keyboard commits
      // pass true, so each of them becomes one undoable edit.
      if ( commit )
      {
        string message = GetGizmoUndoMessage( );

        kernel.BeginEdit( message );
      }

      // The change is made on a copy of the viewpoint and then copied back as a whole. CopyFrom is
      // the step that updates the document and raises the Changed event.
      Viewpoint vp = Application.MainDocument.CurrentViewpoint.CreateCopy( );

      ClipPlaneSet clip_planes = vp.ClipPlanes;

      clip_planes.SetTransform( clip_planes.CurrentPlaneIndex, transform );

      Application.MainDocument.CurrentViewpoint.CopyFrom( vp );

      if ( commit )
      {
        kernel.EndEdit( );
      }
    }

    #endregion Shared methods

    #region Current Viewpoint watching

    /// <summary>
    /// Set to true to avoid duplicate transforms while clip plane is being updated locally
    /// </summary>
    protected static bool SuppressWatching { get; set; } = false;

    /// <summary>
    /// Holds the state from the last reset, shared by every handler type. The -1 index never
    /// matches a real plane, so the first change always resets the gizmo.
    /// </summary>
    private static int m_last_current_plane = -1;
    private static ClipPlaneAlignment m_last_current_plane_align = ClipPlaneAlignment.NONE;
    private static ClipPlaneSetMode m_last_plane_mode = ClipPlaneSetMode.Box;

    private static Transform3D m_last_transform = new Transform3D( );

    /// <summary>
    /// Start to watch the viewpoint to ensure gizmo always reflects current settings.
    /// </summary>
    public static void BeginWatch( )
    {
      // Each call adds another subscription. BeginWatch and EndWatch need to be paired, or the
      // handler will run more than once per change.
      Application.MainDocument.CurrentViewpoint.Changed += OnCurrentViewpointChanged;
    }

    /// <summary>
    /// End the watching of viewpoint changes
    /// </summary>
    public static void EndWatch( )
    {
      Application.MainDocument.CurrentViewpoint.Changed -= OnCurrentViewpointChanged;
    }

    /// <summary>
    /// Reset the gizmo when the transform in the clip plane changes or plane is indexed
    /// </summary>
    public static void OnCurrentViewpointChanged( object sender, System.EventArgs args )
    {
      // We suppress watching if we are modifying the clip plane via the gizmo directly

      if ( SuppressWatching )
      {
        // Skipped while a drag is in progress, so the viewpoint updates made by the handlers
        // themselves do not reset the gizmo in the middle of a drag.
        return;
      }

      ClipPlaneSet set = SectionBarCommands.GetClipPlaneSet( );

      if ( set == null )
      {
        return;
      }

      Transform3D transform = set.GetTransform( set.CurrentPlaneIndex );

      // The gizmo is reset only when the plane index, the mode, the alignment or the transform
      // (within tolerance) differs from the last seen values. Other viewpoint changes leave the
      // gizmo alone.
      if ( ( m_last_current_plane != set.CurrentPlaneIndex ) ||
           ( m_last_plane_mode != set.Mode) ||
           ( m_last_current_plane_align != set.CurrentPlane.Alignment) ||
           !m_last_transform.TolerantEquals( transform ) )
      {
        // Need to reset the gizmo transform - there might be a way to do this in a more straight forward manner

        GizmoUtils.ResetActiveGizmo( );

        m_last_current_plane = set.CurrentPlaneIndex;
        m_last_plane_mode = set.Mode;
        m_last_current_plane_align = set.CurrentPlane.Alignment;
        // A separate copy is stored, so later changes to the transform returned by the set cannot
        // change the comparison baseline.
        m_last_transform = new Transform3D( transform );
      }
    }

    #endregion Current Viewpoint watching
  }

  //---------------------------------------------------------------
  //  SectionGizmoTranslateHandler

  /// <summary>
  /// Specific implementation of a Section Translation gizmo handler
  /// </summary>
  internal class SectionGizmoTranslateHandler : BaseSectionGizmoHandler
  {
    /// <summary>
    ///  Provide the specific Translate gizmo type
    /// </summary>
    protected override LcOpKernelToolGizmoType GetGizmoType( )
    {
      return LcOpKernelToolGizmoType.eSECTION_GIZMO_TRANSLATE;
    }

    #region Translate specific code

    /// <summary>
    /// Called by native code to start the drag. Store the starting transformation
    /// </summary>
    public override void StartDrag( )
    {
      // Set before the early returns below, so watching stays suppressed even if no starting
      // transform is captured. Only EndDrag clears the flag again.
      BaseSectionGizmoHandler.SuppressWatching = true;

      LcOpKernel kernel = Application.MainDocument.State;

      if ( kernel == null )
      {
        return;
      }

      LcOpGizmoTool gizmo_tool = ( ( LcOpKernelEx ) kernel ).GetGizmoTool( );

      if ( gizmo_tool == null )
      {
        return;
      }

      // The gizmo's own transform is captured here, not the plane's, because EndDrag compares it
      // with the gizmo's final transform.
      m_starting_transform = new Transform3D( gizmo_tool.GetActiveGizmo( ).GetTransform( ) );

      // Resets the running total, so the first InDrag delta is measured from zero.
      m_prev_translation = new Vector3D( 0, 0, 0 );
    }

    /// <summary>
    /// Called repeatedly within the drag, and takes an incremental translation and adds it to the current clip plane.
    /// </summary>
    /// <param name="transform"> The target's transformation </param>
    public override void InDrag( Transform3D transform )
    {
      LcOpKernel kernel = Application.MainDocument.State;

      if ( kernel == null )
      {
        return;
      }

      // Get the new delta translation vector

      Vector3D trans = transform.Translation;

      // Only the change since the previous InDrag call is applied, because the gizmo reports its
      // translation as a running total from the start of the drag. For example, totals of (1,0,0)
      // and then (3,0,0) give deltas of (1,0,0) and (2,0,0), so the plane moves 3 units overall
      // rather than 4.
      var delta_vec = trans - m_prev_translation;

      Viewpoint vp = Application.MainDocument.CurrentViewpoint.CreateCopy( );

      ClipPlaneSet clip_planes = vp.ClipPlanes;

      clip_planes.Translate( clip_planes.CurrentPlaneIndex, delta_vec );

      Application.MainDocument.CurrentViewpoint.CopyFrom( vp );

      m_prev_translation = trans;
    }

    /// <summary>
    /// Called by native code upon finish of the drag.  Calculate the old and new pose and
    /// set the command accordingly.
    /// </summary>
    public override void EndDrag( )
    {
      LcOpKernel kernel = Application.MainDocument.State;

      if ( kernel == null )
      {
        return;
      }

      LcOpGizmoTool gizmo_tool = ( ( LcOpKernelEx ) kernel ).GetGizmoTool( );

      if ( gizmo_tool == null )
      {
        return;
      }

      Transform3D final_transform = gizmo_tool.GetActiveGizmo( ).GetTransform( );

      Vector3D final_translation = final_transform.Translation - m_starting_transform.Translation;

      // Need to negate as the gizmo retains its translation during the drag and we need to remove this as
      // we are moving the reference plane.

      final_translation = final_translation.Negate( );

      Viewpoint vp = Application.MainDocument.CurrentViewpoint.CreateCopy( );

      ClipPlaneSet clip_planes = vp.ClipPlanes;

      clip_planes.Translate( clip_planes.CurrentPlaneIndex, final_translation );

      Application.MainDocument.CurrentViewpoint.CopyFrom( vp );

      // Cleared last, after the final CopyFrom. If it were cleared earlier, the Changed event from
      // that copy would reset the gizmo while the drag is still finishing. The early returns above
      // skip this line and leave watching suppressed.
      BaseSectionGizmoHandler.SuppressWatching = false;
    }

    /// <summary>
    /// Keyboard-triggered update
    /// </summary>
    /// <param name="transform"> The target's transformation </param>
    public override void CommitTransform(Transform3D transform)
    {
      LcOpKernel kernel = Application.MainDocument.State;

      if ( kernel == null )
      {
        return;
      }

      string message = GetGizmoUndoMessage( );

      kernel.BeginEdit( message );

      Vector3D trans = transform.Translation;

      Viewpoint vp = Application.MainDocument.CurrentViewpoint.CreateCopy( );

      ClipPlaneSet clip_planes = vp.ClipPlanes;

      // For keyboard input the given translation is applied directly as the offset, inside one
      // edit block, so it can be undone in one step.
      clip_planes.Translate( clip_planes.CurrentPlaneIndex, trans );

      Application.MainDocument.CurrentViewpoint.CopyFrom( vp );

      kernel.EndEdit();
    }

    private Transform3D m_starting_transform = new Transform3D( );

    private Vector3D m_prev_translation;

    #endregion Translate specific code
  }

  //---------------------------------------------------------------
  //  SectionGizmoRotateHandler

  /// <summary>
  /// Specific implementation of a Section Rotation gizmo handler
  /// </summary>
  internal class SectionGizmoRotateHandler : BaseSectionGizmoHandler
  {
    /// <summary>
    ///  Provide the specific Rotate gizmo type
    /// </summary>
    protected override LcOpKernelToolGizmoType GetGizmoType( )
    {
      return LcOpKernelToolGizmoType.eSECTION_GIZMO_ROTATE;
    }

    #region Rotate-specific code

    /// <summary>
    /// Called by native code to start the drag. Store the starting transformation
    /// </summary>
    public override void StartDrag( )
    {
      BaseSectionGizmoHandler.SuppressWatching = true;

      LcOpKernel kernel = Application.MainDocument.State;

      if ( kernel == null )
      {
        return;
      }

      LcOpGizmoTool gizmo_tool = ( ( LcOpKernelEx ) kernel ).GetGizmoTool( );

      if ( gizmo_tool == null )
      {
        return;
      }

      ClipPlaneSet clip_plane_set = SectionBarCommands.GetClipPlaneSet( );

      m_starting_transform = new Transform3D( clip_plane_set.GetTransform( clip_plane_set.CurrentPlaneIndex ) );
    }

    /// <summary>
    /// Called repeatedly within the drag, and takes an incremental transform and adds it to the current clip plane.
    /// </summary>
    /// <param name="transform"> The target's transformation </param>
    public override void InDrag( Transform3D transform )
    {
      // The gizmo has already been transformed, so we just need to take the delta translation and rotation and apply
      // to the current clip plane.

      var final_transform = new Transform3D( m_starting_transform );

      // The incoming transform is combined with the plane transform captured at StartDrag, not
      // with the current one. This keeps each update absolute, so repeated InDrag calls do not
      // build on one another.
      final_transform = Transform3D.Multiply( final_transform, transform );

      ApplyTransform( final_transform, false );
    }

    /// <summary>
    /// Called by native code upon finish of the drag.
    /// </summary>
    public override void EndDrag( )
    {
      // Rotation applies the plane transform during InDrag, so the only thing left to do at the
      // end of the drag is to resume watching.
      BaseSectionGizmoHandler.SuppressWatching = false;
    }

    /// <summary>
    /// Keyboard-triggered update
    /// </summary>
    /// <param name="transform"> The target's transformation </param>
    public override void CommitTransform(Transform3D transform)
    {
      // Uses the current transform of the current plane as the starting point.
      ClipPlaneSet clip_plane_set = SectionBarCommands.GetClipPlaneSet( );

      var final_transform = new Transform3D( clip_plane_set.GetTransform( clip_plane_set.CurrentPlaneIndex ) );

      final_transform = Transform3D.Multiply( final_transform, transform );

      ApplyTransform( final_transform, true );
    }

    private Transform3D m_starting_transform = new Transform3D( );

    #endregion Rotate-specific code
  }

  //---------------------------------------------------------------
  //  SectionGizmoScaleHandler

  /// <summary>
  /// Implementation of a Section Scale gizmo handler
  /// </summary>
  internal class SectionGizmoScaleHandler : BaseSectionGizmoHandler
  {
    /// <summary>
    ///  Provide the specific Scale gizmo type
    /// </summary>
    protected override LcOpKernelToolGizmoType GetGizmoType( )
    {
      return LcOpKernelToolGizmoType.eSECTION_GIZMO_SCALE;
    }

    #region Scale-specific code

    /// <summary>
    /// Called by native code to start the drag. Store the starting transformation
    /// </summary>
    public override void StartDrag( )
    {
      BaseSectionGizmoHandler.SuppressWatching = true;

      LcOpKernel kernel = Application.MainDocument.State;

      if ( kernel == null )
      {
        return;
      }

      LcOpGizmoTool gizmo_tool = ( ( LcOpKernelEx ) kernel ).GetGizmoTool( );

      if ( gizmo_tool == null )
      {
        return;
      }

      ClipPlaneSet clip_plane_set = SectionBarCommands.GetClipPlaneSet( );

      m_starting_transform = new Transform3D( clip_plane_set.GetTransform( clip_plane_set.CurrentPlaneIndex ) );
    }

    /// <summary>
    /// Called repeatedly within the drag, and takes an incremental transform and adds it to the current clip plane.
    /// </summary>
    /// <param name="transform"> The target's transformation </param>
    public override void InDrag( Transform3D transform )
    {
      // The gizmo has already been transformed, so we just need to take the delta transform and apply
      // to the current clip plane.

      var final_transform = new Transform3D( m_starting_transform );

      final_transform = Transform3D.Multiply( final_transform, transform );

      ApplyTransform( final_transform, false );
    }

    /// <summary>
    /// Called by native code upon finish of the drag.
    /// </summary>
    public override void EndDrag( )
    {
      BaseSectionGizmoHandler.SuppressWatching = false;
    }

    /// <summary>
    /// Keyboard-triggered update
    /// </summary>
    /// <param name="transform"> The target's transformation </param>
    public override void CommitTransform(Transform3D transform)
    {
      ClipPlaneSet clip_plane_set = SectionBarCommands.GetClipPlaneSet( );

      var final_transform = new Transform3D( clip_plane_set.GetTransform( clip_plane_set.CurrentPlaneIndex ) );

      final_transform = Transform3D.Multiply( final_transform, transform );

      ApplyTransform( final_transform, true );
    }

    private Transform3D m_starting_transform = new Transform3D( );

    #endregion Scale-specific code
  }
}
