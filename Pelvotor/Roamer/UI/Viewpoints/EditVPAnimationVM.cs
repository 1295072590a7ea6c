/*
 * Edits a saved viewpoint animation's duration, looping and smoothing. The constructor builds the
 * localised smoothing choices without AccelerateDecelerate. Load reads the current values and
 * records the starting duration, and Save writes them back, passing the duration as the ratio of
 * the old value to the new one.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Roamer.Interop;

namespace Autodesk.Pelvotor.Roamer.UI.Viewpoints
{
  public class EditVPAnimationVM : BaseVM
  {
    /// <summary>
    /// Recorded by Load; Save divides it by the edited Duration to get a scale, so Load must run
    /// before Save.
    /// </summary>
    double initialDuration;

    public double                             Duration       { get; set; }
    public bool                               Loops          { get; set; }
    public LocalisedEnum<SavedViewpointAnimationSmoothing>                    Smoothing      { get; set; }
    public IEnumerable<LocalisedEnum<SavedViewpointAnimationSmoothing>>       SmoothingOptions
    {
      get;
    }

    public EditVPAnimationVM() : base( "EditVPAnimationVM")
    {
      var smoothingOptions = LocalisedEnum<SavedViewpointAnimationSmoothing>.Create("RoamerUI");
      var remove = LocalisedEnum<SavedViewpointAnimationSmoothing>.Find(SavedViewpointAnimationSmoothing.AccelerateDecelerate, smoothingOptions);
      if ( remove != null)
      {
        smoothingOptions.Remove( remove);
      }

      SmoothingOptions = smoothingOptions;
    }

    public void Load( SavedViewpointAnimation anim)
    {
      Duration = Roamer.Interop.Viewpoints.GetAnimationDuration(anim, Application.MainDocument);
      initialDuration = Duration;
      Loops = anim.Loops;
       var item = LocalisedEnum<SavedViewpointAnimationSmoothing>.Find(anim.Smoothing, SmoothingOptions);
      if ( item != null)
      {
        Smoothing = item;
      }
      else
      {
        // An animation whose smoothing is not offered here, such as the removed
        // AccelerateDecelerate, falls back to the first listed option.
        Smoothing = SmoothingOptions.First();
      }
    }

    public void Save( SavedViewpointAnimation anim)
    {
      // Example: an animation loaded at 10 and set to 5 passes 10 / 5 = 2.
      Roamer.Interop.Viewpoints.SetAnimationDuration(anim, Application.MainDocument, initialDuration / Duration);
      anim.Loops = Loops;
      anim.Smoothing = Smoothing.Value;
    }
  }
}
