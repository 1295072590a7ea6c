/*
 * Edits one camera keyframe in a dialog that lays out five value bars: position, look-at point,
 * vertical and horizontal field of view, and roll. Refresh fills each bar from the frame given by
 * Frame when the bar's Capture flag is set, and otherwise from the frame passed to the
 * constructor. Edits to position, either field of view or roll are written to Frame as soon as
 * they change. The look-at point is applied only when OK is clicked, where it sets the focal
 * distance and aims the camera.
 */
using System;
using PelvoTor.clr;
using PelvoTor.Gui;
using PelvoTor.Gui.Interface;
using PelvoTor.CommonGUI;

namespace PelvoTor.Animator
{
	public class CameraDlg : KeyFrameDlg<LcAnCameraKeyFrame>
	{
        private TranslateBar m_position = null;
        private TranslateBar m_look_at = null;
        private AngleBar     m_vfov    = null;
        private AngleBar     m_hfov    = null;
        private AngleBar     m_rot     = null;
        /// <summary>
        /// The frame passed to the constructor; Refresh reads from it for every bar except look-at
        /// whenever that bar's Capture is off.
        /// </summary>
        private LcAnCameraKeyFrame m_original_frame = null;
        public CameraDlg(LcAnCameraKeyFrame frame) : base(frame)
        {
            m_original_frame = frame;
            m_position = new TranslateBar(false);
            // Only the position row's axis labels get the two-space prefix; the look-at row keeps
            // its labels as they are.
            m_position.FloatControlLabel(0).Text = "  " + m_position.FloatControlLabel(0).Text;
            m_position.FloatControlLabel(1).Text = "  " + m_position.FloatControlLabel(1).Text;
            m_position.FloatControlLabel(2).Text = "  " + m_position.FloatControlLabel(2).Text;
            // Within one bar the first CellProperties argument changes for each control while the
            // second stays fixed, so each bar fills one row (1 to 5). The first value 1 is never
            // used here.
            AddGridCell(m_position.LabelControl,        new CellProperties(0, 1, 1, 1));
            AddGridCell(m_position.FloatControlLabel(0), new CellProperties(2, 1, 1, 1));
            AddGridCell(m_position.FloatControl(0),      new CellProperties(3, 1, 1, 1, AlignH.CENTER, AlignV.TOP, NWDirection.NW_X));
            AddGridCell(m_position.FloatControlLabel(1), new CellProperties(4, 1, 1, 1));
            AddGridCell(m_position.FloatControl(1),      new CellProperties(5, 1, 1, 1, AlignH.CENTER, AlignV.TOP, NWDirection.NW_X));
            AddGridCell(m_position.FloatControlLabel(2), new CellProperties(6, 1, 1, 1));
            AddGridCell(m_position.FloatControl(2),      new CellProperties(7, 1, 1, 1, AlignH.CENTER, AlignV.TOP, NWDirection.NW_X));
            AddGridCell(m_position.UnitsControl,         new CellProperties(8, 1, 1, 1, AlignH.LEFT, AlignV.TOP)); 

            m_look_at = new TranslateBar(false);
            AddGridCell(m_look_at.LabelControl,        new CellProperties(0, 2, 1, 1));
            AddGridCell(m_look_at.FloatControlLabel(0), new CellProperties(2, 2, 1, 1));
            AddGridCell(m_look_at.FloatControl(0),      new CellProperties(3, 2, 1, 1, AlignH.CENTER, AlignV.TOP, NWDirection.NW_X));
            AddGridCell(m_look_at.FloatControlLabel(1), new CellProperties(4, 2, 1, 1));
            AddGridCell(m_look_at.FloatControl(1),      new CellProperties(5, 2, 1, 1, AlignH.CENTER, AlignV.TOP, NWDirection.NW_X));
            AddGridCell(m_look_at.FloatControlLabel(2), new CellProperties(6, 2, 1, 1));
            AddGridCell(m_look_at.FloatControl(2),      new CellProperties(7, 2, 1, 1, AlignH.CENTER, AlignV.TOP, NWDirection.NW_X));
            AddGridCell(m_look_at.UnitsControl,         new CellProperties(8, 2, 1, 1, AlignH.LEFT, AlignV.TOP));

            m_vfov = new AngleBar(false);
            AddGridCell(m_vfov.LabelControl,       new CellProperties(0, 3, 1, 1, AlignH.CENTER, AlignV.TOP));
            // The single angle field sits at the same first value as the first axis field above,
            // and its units cell is given a first span of 6.
            AddGridCell(m_vfov.FloatControl,       new CellProperties(3, 3, 1, 1, AlignH.CENTER, AlignV.TOP, NWDirection.NW_X));   
            AddGridCell(m_vfov.UnitsControl,       new CellProperties(4, 3, 6, 1, AlignH.LEFT, AlignV.TOP));      

            m_hfov = new AngleBar(false);
            AddGridCell(m_hfov.LabelControl,       new CellProperties(0, 4, 1, 1, AlignH.CENTER, AlignV.TOP));
            AddGridCell(m_hfov.FloatControl,       new CellProperties(3, 4, 1, 1, AlignH.CENTER, AlignV.TOP, NWDirection.NW_X));    
            AddGridCell(m_hfov.UnitsControl,       new CellProperties(4, 4, 6, 1, AlignH.LEFT, AlignV.TOP));   

            m_rot = new AngleBar(false);
            AddGridCell(m_rot.LabelControl,        new CellProperties(0, 5, 1, 1, AlignH.CENTER, AlignV.TOP));
            AddGridCell(m_rot.FloatControl,        new CellProperties(3, 5, 1, 1, AlignH.CENTER, AlignV.TOP, NWDirection.NW_X));     
            AddGridCell(m_rot.UnitsControl,        new CellProperties(4, 5, 6, 1, AlignH.LEFT, AlignV.TOP));     


            m_position.Label        = NWString.GetResString("GenericGUI_Bar_Position");
            m_look_at.Label         = NWString.GetResString("GenericGUI_Bar_LookAt");
            m_vfov.Label            = NWString.GetResString("GenericGUI_Bar_VFov");
            m_hfov.Label            = NWString.GetResString("GenericGUI_Bar_HFov");
            m_rot.Label             = NWString.GetResString("GenericGUI_Bar_Roll");
            

            // m_look_at gets no ControlChanged handler, so editing it does not change Frame until
            // CameraDlg_OKClicked runs.
            m_position.ControlChanged      += new System.EventHandler(this.m_position_ControlChanged);
            m_vfov.ControlChanged          += new System.EventHandler(this.m_vfov_ControlChanged);
            m_hfov.ControlChanged          += new System.EventHandler(this.m_hfov_ControlChanged);
            m_rot.ControlChanged           += new System.EventHandler(this.m_rot_ControlChanged);
            this.OKClicked                 += new System.ComponentModel.CancelEventHandler(CameraDlg_OKClicked);
            // Add the interpolation mode control.
            AddInterpolate(6);
            // Refresh reads all five bars, so it must run after they are created.
            Refresh();
        }

        /// <summary>
        /// Applies the look-at bar only when it is captured, using the position and target shown in
        /// the bars rather than read back from the frame. For example, position (0,0,0) and target
        /// (3,4,0) give a focal distance of 5. It never sets e.Cancel, so this handler does not
        /// block closing.
        /// </summary>
        private void CameraDlg_OKClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (m_look_at.Capture)
            {
                LcLPos3f pos_f     = VecUtils.ToPos(m_position.Value);
                LcLPos3f target_f  = VecUtils.ToPos(m_look_at.Value);
                double focal_dist = target_f.DistanceTo(pos_f);
                Frame.SetFocalDistance(focal_dist);

                Frame.GetCamera().PointAt(target_f);
            }

           
        }

        /// <summary>
        /// Roll is pushed to Frame on every change, before OK is clicked.
        /// </summary>
        private void m_rot_ControlChanged(object sender, System.EventArgs e)
        {
            Frame.SetRoll(m_rot.Value);
        }

        /// <summary>
        /// Horizontal field of view is pushed to Frame on every change.
        /// </summary>
        private void m_hfov_ControlChanged(object sender, System.EventArgs e)
        {
            Frame.SetHFOV(m_hfov.Value);
        }

        /// <summary>
        /// Vertical field of view is pushed to Frame on every change.
        /// </summary>
        private void m_vfov_ControlChanged(object sender, System.EventArgs e)
        {
            Frame.SetVFOV(m_vfov.Value);
        }

        private void m_position_ControlChanged(object sender, System.EventArgs e)
        {
            // The bar holds a vector, so it is converted to a position before it is stored.
            Frame.SetPosition(VecUtils.ToPos(m_position.Value));
        }

        private void Refresh()
        {
            LcAnCameraKeyFrame current_frame = Frame;
       
            LcLVec3f         temp_vec        = new LcLVec3f();
            LcLPos3f         pos;

            // Capture picks the source: the live frame when set, else the constructor's frame.
            if (m_position.Capture)
            {
                pos = current_frame.GetPosition();
            }
            else
            {
                pos =m_original_frame.GetPosition();
            }

            // Copies the position's three components into a vector, because that is the type the
            // bar's Value takes.
            temp_vec.SetValue(pos.GetValue(0), pos.GetValue(1), pos.GetValue(2));
            m_position.Value = temp_vec;

            // The target is position plus view direction times focal distance. With position
            // (1,0,0), direction (0,0,-1) and distance 10, it is (1,0,-10). When Capture is off
            // the bar is left unchanged, with no fallback to the original frame.
            if (m_look_at.Capture)
            {
                temp_vec = current_frame.GetCamera().ViewDir();
                // A frame with no focal distance is given the toolbar's value here, so Refresh can
                // change the frame itself.
                if (!current_frame.HasFocalDistance())
                    current_frame.SetFocalDistance(AnimatorToolbar.GetFocalDistance());
                temp_vec.MulFloat(current_frame.GetFocalDistance());
                temp_vec.Add(VecUtils.FromPos(current_frame.GetPosition()));
                m_look_at.Value = temp_vec;
            }

            
            // The field of view and roll bars use the same Capture rule as position.
            if (m_vfov.Capture)
            {
                m_vfov.Value = current_frame.GetVFOV();
            }
            else
            {
                m_vfov.Value =m_original_frame.GetVFOV();
            }
            
            if (m_hfov.Capture)
            {
                m_hfov.Value = current_frame.GetHFOV();
            }
            else
            {
                m_hfov.Value =m_original_frame.GetHFOV();
            }
            
          
            if (m_rot.Capture)
            {
                m_rot.Value = current_frame.GetRoll();
            }
            else
            {
                m_rot.Value = m_original_frame.GetRoll();
            }
                
        }
	}
}
