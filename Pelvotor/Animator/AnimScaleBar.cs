


namespace Autodesk.Pelvotor.Animator
{
using PelvoTor.clr;
using System;
using System.Diagnostics.CodeAnalysis; //For SuppressMessage.
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Controls;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Internal;
using Autodesk.Pelvotor.Gui.Roamer;
using Autodesk.Pelvotor.Gui.Commands;
    /////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// A specialization of the TransformBar that handles overall scale changes
    /// </summary>
    public class AnimScaleBar : 
        TransCompositeBar<ScaleCenterBar> 
    {
        /// <summary>
        /// Update the display of the object's current scale
        /// </summary>
        protected override void UpdateFromComponents( SelectedAnimState state, Transform3DComponents components )
        {
            // The bar shows the scale as held in the components, one value per axis.
            Vector3D scale = components.Scale;
            this.BarT.Value = scale;
        }

        /// <summary>
        /// Make any change to the components required to fulfil changes to the
        /// displayed object's scale
        ///</summary>
        protected override void ChangeComponents( SelectedAnimState state, ref Transform3DComponents components )
        {
            Vector3D newScale = this.BarT.Value;

            // A zero on any axis would collapse the object and leave a transform that cannot be
            // inverted, so the whole new scale is dropped and the components keep their previous
            // scale.
            if ( !FloatUtils.Equals( newScale.X, 0 ) &&
                !FloatUtils.Equals( newScale.Y, 0 ) &&
                !FloatUtils.Equals( newScale.Z, 0 ) )
            {
                components.Scale = newScale;
            }
        }

        /// <summary>
        /// Convenience typed overide of the ToolBars CenterBar property
        /// </summary>
        protected override VecEntryControl CenterBar
        {
            get
            {
                // Returns the bar's own centre entry so the base class can read and edit the scale
                // centre.
                return this.BarT.CenterControl;
            }
        }
    }
}
