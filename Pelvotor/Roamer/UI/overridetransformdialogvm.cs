/*
 * Holds the translation and rotation values entered in the override transform dialog. On Apply, it
 * writes them to each selected model item that has a transform. The values start at zero, and the
 * setters raise no change notifications.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common.VM;
using Syncfusion.UI.Xaml.TreeView.Engine;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Pelvotor.Roamer.UI
{
    /// <summary>
    /// A view model for the OverrideTransformDialog
    /// </summary>
    public class OverrideTransformDialogVM 
    {
        public void Apply()
        {
            // Every item receives the same two vectors, position first and rotation second; items
            // without a transform are skipped.
            Vector3D rotation = new Vector3D(RotationX, RotationY, RotationZ);
            Vector3D translation = new Vector3D(TranslationX, TranslationY, TranslationZ);

            foreach(ModelItem i in ModelItems)
            { 
                if(i.HasTransform)
                {
                    i.Transform.SetPosition(translation);
                    i.Transform.SetRotation(rotation);
                }
            }
        }

        /// <summary>
        /// Reads the active document's current selection on each access, so Apply works on the
        /// selection as it is when OK is pressed. ToList returns a new list every time.
        /// </summary>
        public List<ModelItem> ModelItems 
        {
            get
            {
                return Autodesk.Pelvotor.Api.Application.ActiveDocument.CurrentSelection.SelectedItems.ToList();
            }
        }

        public double TranslationX
        {
            get
            {
                return m_translation_x;
            }
            set
            {
                m_translation_x = value;
            }
        }
        public double TranslationY
        {
            get
            {
                return m_translation_y;
            }
            set
            {
                m_translation_y = value;
            }
        }

        public double TranslationZ
        {
            get
            {
                return m_translation_z;
            }
            set
            {
                m_translation_z = value;
            }
        }

        public double RotationX
        {
            get
            {
                return m_rotation_x;
            }
            set
            {
                m_rotation_x = value;
            }
        }
        public double RotationY
        {
            get
            {
                return m_rotation_y;
            }
            set
            {
                m_rotation_y = value;
            }
        }

        public double RotationZ
        {
            get
            {
                return m_rotation_z;
            }
            set
            {
                m_rotation_z = value;
            }
        }

        private double m_translation_x = 0.0;
        private double m_translation_y = 0.0;
        private double m_translation_z = 0.0;

        private double m_rotation_x = 0.0;
        private double m_rotation_y = 0.0;
        private double m_rotation_z = 0.0;
    }
}
