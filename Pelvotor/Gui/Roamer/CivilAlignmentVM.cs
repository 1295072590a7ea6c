/*
 * A single shared view model drives the active view's camera along a civil alignment from the main
 * document. Choosing an alignment or a station, or changing any eye or target offset, the view
 * mode or the section-plane flag, leads to MoveToCurrentStation. That method builds a viewpoint
 * from the alignment point and tangent and copies it into the active view. Alignments load lazily
 * from the document, and the first one becomes current on the first read. When the document's
 * model collection changes, the current alignment and any animation are cleared at once, while the
 * cached list, default offsets and speed are reset later on the UI dispatcher.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    using PelvoTor.clr;
    using Autodesk.Pelvotor.Api.Interop;
    // A view model for viewing a Civil Alignment
    public class CivilAlignmentVM : BaseVM
    {
        /// <summary>
        /// eFree aims at a target point built from the target offsets. eHorizontal looks along the
        /// alignment tangent with its vertical part dropped. eDirection looks along the full
        /// tangent, including grade.
        /// </summary>
        public enum ViewDirection
        {
            eFree,
            eHorizontal,
            eDirection
        }
        /// <summary>
        /// Choices offered for MoveIncrement; the constructor starts at 0.1, the first entry.
        /// </summary>
        static readonly List<double> s_move_inc_options = [0.1, 0.2, 0.25, 0.5];

        /// <summary>
        /// Null until Alignments is first read, and again after Clear; a null value is what makes
        /// the getter reload from the document.
        /// </summary>
        List<CivilAlignment> m_alignments;
        CivilAlignment m_current_alignment;
        readonly StationLabelVM m_current_station;
        private bool m_clipping = true;
        readonly LinearUnitVm m_eye_side_offset;
        readonly LinearUnitVm m_eye_up_offset;
        readonly LinearUnitVm m_eye_back_offset;
        readonly LinearUnitVm m_target_side_offset;
        readonly LinearUnitVm m_target_up_offset;
        ViewDirection m_view_direction = ViewDirection.eHorizontal;
        SpeedChoice m_speed_units;
        double m_anim_speed;
        /// <summary>
        /// AnimSpeed converted through the current speed choice and the eye offsets' source units;
        /// refreshed on every AnimSpeed assignment.
        /// </summary>
        double m_anim_dist_per_second;
        /// <summary>
        /// Non-null exactly while an animation is running; PlayAnim both reports and controls it.
        /// </summary>
        AnimateAlignmentCamera m_anim;
        double m_move_increment;


        // Flag set when there are civil alignments in scene to view
        public bool HaveAlignments
        {
            get => Alignments != null && Alignments.Any();
        }

        // The list of civil alignments in scene
        public List<CivilAlignment> Alignments
        {
            get
            {
                // Loads only when nothing is cached and the document has alignments; otherwise
                // returns the cached list or null, which HaveAlignments treats as none.
                if (m_alignments == null && Application.MainDocument?.Alignments != null)
                {
                    m_alignments = Application.MainDocument.Alignments.GetAlignments().ToList();

                    // Goes through the CurrentAlignment setter, so the first read also points the
                    // station at the first alignment, stops animation, sets the document's active
                    // index and redraws; an empty list gives null.
                    CurrentAlignment = m_alignments.FirstOrDefault();
                }

                return m_alignments;
            }
        }

        // the Current alignment
        public CivilAlignment CurrentAlignment
        {
            get => m_current_alignment;
            set
            {
                // Reassigning the same alignment does nothing, so there is no redraw and no
                // animation stop.
                if (m_current_alignment != value)
                {
                    m_current_alignment = value;

                    OnPropertyChanged(nameof(CurrentAlignment));

                    CurrentStation.SetAlignment(m_current_alignment);

                    // Any running animation is stopped and dropped whenever the alignment changes,
                    // including a change to null.
                    PlayAnim = false;

                    if (m_current_alignment != null)
                    {
                        Application.MainDocument.Alignments.ActiveAlignmentIndex = m_alignments.IndexOf(m_current_alignment);
                    }
                    else
                    {
                        // With no alignment, the document index falls back to 0 rather than to a
                        // list position.
                        Application.MainDocument.Alignments.ActiveAlignmentIndex = 0;
                    }

                    Application.MainDocument.ActiveView.RequestDelayedRedraw(ViewRedrawRequests.All);
                }
            }
        }

        public int CurrentAlignmentIndex
        {
            // Read straight from the document; no change notification is raised for it here.
            get => Application.MainDocument.Alignments.ActiveAlignmentIndex;
        }

        // The station as world coordinates
        public StationLabelVM CurrentStation
        {
            get => m_current_station;
        }

        // Select wether to use the section plane
        public bool WithSectionPlane {
            get => m_clipping;
            // No equality check: every assignment notifies and repositions the camera, and
            // MoveToCurrentStation rebuilds the clip set from this flag.
            set {
                m_clipping = value;
                OnPropertyChanged(nameof(WithSectionPlane));

                MoveToCurrentStation();
            }
        }

        // The size offset of the camera from the Station/Alignment  should update view when it changes
        public LinearUnitVm EyeSideOffset => m_eye_side_offset;

        // The z offset of the camera from the Station/Alignment  should update view when it changes
        public LinearUnitVm EyeUpOffset => m_eye_up_offset;

        // The distance offset of the camera from the Station/Alignment  should update view when it changes
        public LinearUnitVm EyeBackOffset => m_eye_back_offset;

        // The size offset from the target point to look torwards
        public LinearUnitVm TargetSideOffset => m_target_side_offset;

        // The z offset from the target point to look torwards
        public LinearUnitVm TargetUpOffset => m_target_up_offset;

        // Determine the type of viewing direction
        public ViewDirection ViewTargetType
        {
            get => m_view_direction;
            set {
                m_view_direction = value;
                OnPropertyChanged(nameof(ViewTargetType));

                MoveToCurrentStation();
            }
        }

        // The speed of animation
        public double AnimSpeed
        {
            get => m_anim_speed;
            set
            {
                m_anim_speed = value;

                // The speed choice must already be set and the offset view models built, since
                // this line reads both; this is why the constructor sets m_speed_units directly
                // before its first AnimSpeed assignment.
                m_anim_dist_per_second = SpeedUnits.Convert(m_anim_speed, m_eye_side_offset.SourceUnits);

                OnPropertyChanged(nameof(AnimSpeed));
            }
        }

        public double AnimSpeedInternal
        {
            get => m_anim_dist_per_second;
        }

        // Play an animation up and down the center aline of the alignment
        public bool PlayAnim
        {
            get => m_anim != null;
            // Starting twice or stopping when idle changes nothing, but the notification is still
            // raised.
            set {
                if (value && m_anim == null)
                {
                    m_anim = new AnimateAlignmentCamera(this);

                    m_anim.Start();
                }
                else if (!value && m_anim != null)
                {
                    m_anim.Stop();
                    m_anim = null;
                }
                OnPropertyChanged(nameof(PlayAnim));
            }
        }

        // The options for movement increment and decrement
        public IEnumerable<double> MoveIncrementOptions
        {
            get => s_move_inc_options;
        }

        // movement increment and decrement
        public double MoveIncrement
        {
            get => m_move_increment;
            set {
                m_move_increment = value;

                OnPropertyChanged(nameof(MoveIncrement));
            }
        }

        /// <summary>
        /// Order matters: the constructor picks index 1 for metric preferences and index 0
        /// otherwise.
        /// </summary>
        static readonly List<SpeedChoice> s_speed_choices = [
            new() { Label = "mph", Units = SpeedChoice.SpeedUnits.MilesPerHour },
            new() { Label = "km/h", Units = SpeedChoice.SpeedUnits.KMPerHour },
            new() { Label = "m/s", Units = SpeedChoice.SpeedUnits.MetersPerSecond }
            ];

        // Made after the speed choices: static fields are set in the order they stand, and the constructor reads them.
        public static readonly CivilAlignmentVM Instance = new CivilAlignmentVM();

        // The options for speed units
        public IEnumerable<SpeedChoice> SpeedUnitOptions
        {
            get => s_speed_choices;
        }

        // The currect speed units
        public SpeedChoice SpeedUnits
        {
            get => m_speed_units;
            set {
                m_speed_units = value;

                // Reassigning the same number reruns the conversion with the new units, so
                // AnimSpeedInternal matches them. The number itself is kept, so 50 km/h switched
                // to mph becomes 50 mph.
                double val = AnimSpeed;

                AnimSpeed = 0.0;
                AnimSpeed = val;

                OnPropertyChanged(nameof(SpeedUnits));
            }
        }

        private CivilAlignmentVM() : base("CivilAlignmentVM")
        {
            m_current_station = new StationLabelVM();

            // Only a Station change repositions the camera; other station label properties are
            // ignored.
            m_current_station.PropertyChanged += (s, e) => {
                if (e.PropertyName == nameof(StationLabelVM.Station))
                {
                    MoveToCurrentStation();
                }
            };
            // Each offset's change callback repositions the camera, so editing any offset moves
            // the view at once.
            m_eye_side_offset = new LinearUnitVm("", false, null, (_val) => { MoveToCurrentStation(); });
            m_eye_up_offset = new LinearUnitVm("", false, null, (_val) => { MoveToCurrentStation(); });
            m_eye_back_offset = new LinearUnitVm("", false, null, (_val) => { MoveToCurrentStation(); });
            m_target_side_offset = new LinearUnitVm("", false, null, (_val) => { MoveToCurrentStation(); });
            m_target_up_offset = new LinearUnitVm("", false, null, (_val) => { MoveToCurrentStation(); });

            // Defaults come from the linear unit preference: one metre converted into it gives a
            // whole power of ten for metric units. For example, millimetres give 1000 and a log of
            // 3, so km/h at 50; feet give about 3.281 and a log of about 0.516, so mph at 30.
            double factor = LcOaUnit.Convert(1.0, Units.Meters, LcOaUnitProps.GetLinearUnitPref(), 1);
            double exp = Math.Log10(factor);
            if (Math.Round(exp) == exp)
            {
                m_speed_units = s_speed_choices[1];
                AnimSpeed = 50.0;
            }
            else
            {
                m_speed_units = s_speed_choices[0];
                AnimSpeed = 30.0;
            }
            m_move_increment = 0.1;

            // Hooks the document already open at construction, then subscribes for later swaps.
            Application_MainDocumentChanged(null, null);
            Application.MainDocumentChanging += Application_MainDocumentChanging;
            Application.MainDocumentChanged += Application_MainDocumentChanged;
        }

        /// <summary>
        /// Unhooks from the outgoing document so handlers do not pile up on old model collections;
        /// the Changed handler hooks the incoming one.
        /// </summary>
        private void Application_MainDocumentChanging(object sender, EventArgs e)
        {
            if (Application.MainDocument != null)
            {
                Application.MainDocument.Models.CollectionChanging -= Application_DocumentChanging;
                Application.MainDocument.Models.CollectionChanged -= Application_DocumentChanged;
            }
        }

        private void Application_MainDocumentChanged(object sender, EventArgs e)
        {
            if (Application.MainDocument != null)
            {
                Application.MainDocument.Models.CollectionChanging += Application_DocumentChanging;
                Application.MainDocument.Models.CollectionChanged += Application_DocumentChanged;
            }
        }

        private void Application_DocumentChanging(object sender, EventArgs e)
        {
            // Runs synchronously before the models change, so animation stops and the current
            // alignment is cleared first.
            PreClear();
        }

        private void Application_DocumentChanged(object sender, EventArgs e)
        {
            // Clear is queued on the WPF dispatcher at Render priority, so it runs after this
            // handler returns rather than inside the collection change.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                Clear();
            }), System.Windows.Threading.DispatcherPriority.Render);
        }

        private void PreClear()
        {
            PlayAnim = false;
            CurrentAlignment = null;
        }

        private void Clear()
        {
            // Dropping the cache makes the next Alignments read reload and pick the first
            // alignment again.
            m_alignments = null;
            if (Application.MainDocument != null)
            {
                // Defaults of 3.5 m up, 5 m back and 0.5 m target up are converted into each
                // offset's own units; the side offsets keep their values.
                m_eye_up_offset.Value = LcOaUnit.Convert(3.5, Units.Meters, m_eye_up_offset.SourceUnits);
                m_eye_back_offset.Value = LcOaUnit.Convert(5.0, Units.Meters, m_eye_back_offset.SourceUnits);
                m_target_up_offset.Value = LcOaUnit.Convert(0.5, Units.Meters, m_target_up_offset.SourceUnits);

                // Reapplies the speed so that AnimSpeedInternal uses the offsets' units after the
                // reset.
                double val = AnimSpeed;

                AnimSpeed = 0.0;
                AnimSpeed = val;
            }

            // These notifications make bound views read Alignments again, which triggers the
            // reload.
            OnPropertyChanged(nameof(HaveAlignments));
            OnPropertyChanged(nameof(Alignments));
        }

        // Move the current camera to the current station
        public void MoveToCurrentStation()
        {
            // Needs both an alignment and a station value, otherwise the view is left alone. If
            // the alignment yields no point for the distance, nothing changes either.
            if (m_current_alignment == null || !m_current_station.Station.HasValue) 
            {
                return;
            }

            double dist = m_current_alignment.GetDistanceForStation(m_current_station.Station.Value);

            if (m_current_alignment.GetPointForDistance(dist, out Point3D pt, out UnitVector3D dir))
            {
                View view = Application.MainDocument.ActiveView;
                var newV = view.CreateViewpointCopy();

                // Crossing the tangent with world Z gives the horizontal right-hand side. Example:
                // with point (10,20,0), tangent (1,0,0), up 3.5, side 2 and back 5, right is
                // (0,-1,0) and the camera lands at (5,18,3.5).
                Vector3D right = dir.Cross(new UnitVector3D(0, 0, 1));
                Point3D cameraPos = pt;
                cameraPos = cameraPos.Add(new Vector3D(0, 0, EyeUpOffset.Value));
                cameraPos = cameraPos.Add(right.Multiply(EyeSideOffset.Value));
                cameraPos = cameraPos.Add(dir.Multiply(-EyeBackOffset.Value));
                newV.Position = cameraPos;

                UnitVector3D vDir = null;
                // Free aiming applies only when some eye offset is non-zero. Free mode with all
                // three at zero falls to the last branch and looks along the raw tangent.
                if (m_view_direction == ViewDirection.eFree
                    &&
                    (EyeUpOffset.Value != 0.0
                      || EyeSideOffset.Value != 0.0
                      || EyeBackOffset.Value != 0.0))
                {
                    // The target uses only the up and side offsets, with no along-track component.
                    Point3D dest = pt;
                    dest = dest.Add(new Vector3D(0, 0, TargetUpOffset.Value));
                    dest = dest.Add(right.Multiply(TargetSideOffset.Value));

                    newV.PointAt(dest);

                    vDir = new UnitVector3D(dest - cameraPos);
                }
                else if (m_view_direction == ViewDirection.eHorizontal)
                {
                    // Dropping the z part keeps the view level on grades; the flattened tangent is
                    // also what the clip plane uses below.
                    dir = new UnitVector3D(dir.X, dir.Y, 0);

                    newV.AlignDirection(dir);
                }
                else
                {
                    newV.AlignDirection(dir);
                }

                double dot = 0;
                // vDir is set only in free aiming, so in the other modes dot stays 0 and the world
                // up vector is used.
                if (vDir != null)
                {
                    dot = vDir.Dot(newV.WorldUpVector);
                }

                // When looking straight up or down, the view direction is parallel to world up, so
                // the flattened tangent serves as up instead. Example: eye up 3.5, side and back
                // 0, and target up 0.5 give vDir (0,0,-1); with a +Z world up the dot is -1 and
                // the test passes.
                if (Math.Abs(Math.Abs(dot) - 1.0) < 1E-6)
                {
                    dir = new UnitVector3D(dir.X, dir.Y, 0);
                    newV.AlignUp(dir);
                }
                else
                {
                    newV.AlignUp(newV.WorldUpVector);
                }

                // A fresh set on each call replaces whatever clip planes the view had. The first
                // plane is placed at the alignment point, facing along dir as adjusted above.
                var clipSet = new ClipPlaneSet();

                if (m_clipping)
                {
                    clipSet.Enabled = true;
                    clipSet.Mode = ClipPlaneSetMode.Planes;
                    ClipPlane cp = clipSet.Get(0);
                    cp.Enabled = true;
                    cp.AlignToPick(ClipPlaneAlignment.Firstcut, pt, dir);
                }
                else
                {
                    clipSet.Enabled = false;
                }

                newV.ClipPlanes = clipSet;

                // The viewpoint is applied as a jump cut, and then a full redraw is requested.
                view.CopyViewpointFrom(newV, ViewChange.JumpCut);

                view.RequestDelayedRedraw(ViewRedrawRequests.All);
            }
        }
    }
}
