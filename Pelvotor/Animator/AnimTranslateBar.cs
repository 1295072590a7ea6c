


namespace Autodesk.Pelvotor.Animator
{
using PelvoTor.clr;
using System.Diagnostics.CodeAnalysis; //For SuppressMessage.
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Internal;
using Autodesk.Pelvotor.Gui.Roamer;
using Autodesk.Pelvotor.Gui.Commands;
    /// <summary>
    /// Base bar for editing the transform of the selected animated objects
    /// </summary>
    public abstract class TransformBar<BarType> : 
        AnimEditBarT<BarType>
        where BarType : EntryControlBar, new()
    {
        /// <summary>
        /// Convenience method to get the transform of the currently selected
        /// object
        /// </summary>
        protected Transform3D CurrentTransform( SelectedAnimState state )
        {
            Transform3D currTrans =  new Transform3D();

            ModelGeometry item = GetFirstFragPath(state);

            // With no geometry in the selection there is nothing to read, so the freshly
            // constructed transform is returned as is.
            if ( item == null )
            {
                return currTrans;
            }

            //First getting the saved transform, or the temp one.
            //Identity if neither is set.
            if ( !LcOpShadFragTransformElement.GetTempOverride( state.Document.State, item, currTrans ) &&
                 !LcOpShadFragTransformElement.GetOverride( state.Document.State, item, currTrans ) )
            {
                // The temporary override is tried first and wins over the saved one; when neither
                // is set, identity is used.
                currTrans = Transform3D.CreateIdentity();
            }

            //Add on any temprarory translation
            Transform3D tempTrans = this.EditState.WorkingTempTransform;

            if ( tempTrans != null )
            {
                // The working temporary transform is applied after the stored one, so the result
                // reflects edits not yet committed.
                currTrans = Transform3D.Multiply( currTrans, tempTrans );
            }

            return currTrans;
        }

        /// <summary>
        /// Apply new temporary transform to all our selected items
        /// </summary>
        protected void ApplyTempTransform( Transform3D trans, SelectedAnimState state )
        {
            // The same transform goes to every selected path, not only the first one that
            // CurrentTransform reads.
            LcOpShadFragTransformElement.ApplyTempOverride( state.Document.State, GetPaths(state), trans);
        }
    }

     /////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// A specialization of TransformBar to just handle position changes
    /// </summary>
    public class AnimTranslateBar : 
        TransformBar<TranslateBar>
    {
        /// <summary>
        /// Update the display of the object to account for new values
        /// </summary>
        protected override void UpdateI( SelectedAnimState state )
        {
            Transform3D currTrans = CurrentTransform( state );

            //Set the new value to the translation part of the current trans
            Vector3D newTrans = currTrans.Translation;
            this.BarT.Value = newTrans;
        }

        /// <summary>
        /// Make any change to the components required to fulfil changes to the
        /// displayed object's translation
        ///</summary>
        protected override void ControlChangedI( SelectedAnimState state )
        {
            // The bar holds an absolute position, but only a relative offset is applied.
            Vector3D newTrans = this.BarT.Value;

            Transform3D currTrans = CurrentTransform( state );

            //Find the difference between the current value and the new one
            newTrans -= currTrans.Translation;

            //Apply a translation transform of the cartesean difference
            Transform3D tempTrans = Transform3D.CreateTranslation( newTrans );

            // The offset is computed from the first item only, so other selected items move by the
            // same delta. For example, moving the bar from (1,2,3) to (4,2,3) applies a
            // translation of (3,0,0) to each item.
            ApplyTempTransform( tempTrans, state );
        }
    }
}
