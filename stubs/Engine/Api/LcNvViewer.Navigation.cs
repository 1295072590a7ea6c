// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcNvViewer (partial): the viewer's navigation settings
// the viewpoint dialogs edit (collision, gravity, crouch, the avatar's size and eye offset, first or third
// person and the third-person avatar, angle and distance), kept with the native viewer block and read back.
namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcNvViewer
    {
        private sealed class Settings
        {
            public bool Collision, Gravity, AutoCrouch, FirstToThirdCorrection;
            public double Radius, Height, EyeHeightOffset, FirstToThirdAngle, FirstToThirdDistance;
            public CameraMode Mode = CameraMode.FirstPerson;
            public string Avatar = "";
        }

        private unsafe Settings State
        {
            get { return SideState<Settings>.Of(m_handle.ToPointer()); }
        }

        internal void CopyFrom(LcNvViewer other)
        {
            Settings to = State, from = other.State;
            to.Collision = from.Collision; to.Gravity = from.Gravity; to.AutoCrouch = from.AutoCrouch;
            to.FirstToThirdCorrection = from.FirstToThirdCorrection; to.Radius = from.Radius; to.Height = from.Height;
            to.EyeHeightOffset = from.EyeHeightOffset; to.FirstToThirdAngle = from.FirstToThirdAngle;
            to.FirstToThirdDistance = from.FirstToThirdDistance; to.Mode = from.Mode; to.Avatar = from.Avatar;
        }

        public bool IsCollisionDetection() { return State.Collision; }
        public void SetCollisionDetection(bool on) { State.Collision = on; }
        public bool IsGravity() { return State.Gravity; }
        public void SetGravity(bool on) { State.Gravity = on; }
        public bool IsAutoCrouch() { return State.AutoCrouch; }
        public void SetAutoCrouch(bool on) { State.AutoCrouch = on; }
        public double GetRadius() { return State.Radius; }
        public void SetRadius(double radius) { State.Radius = radius; }
        public double GetHeight() { return State.Height; }
        public void SetHeight(double height) { State.Height = height; }
        public double GetEyeHeightOffset() { return State.EyeHeightOffset; }
        public void SetEyeHeightOffset(double offset) { State.EyeHeightOffset = offset; }
        public CameraMode GetCameraMode() { return State.Mode; }
        public void SetCameraMode(CameraMode mode) { State.Mode = mode; }
        public bool IsFirstToThirdCorrection() { return State.FirstToThirdCorrection; }
        public void SetFirstToThirdCorrection(bool on) { State.FirstToThirdCorrection = on; }
        public string GetAvatar() { return State.Avatar; }
        public void SetAvatar(string avatar) { State.Avatar = avatar ?? ""; }
        public double GetFirstToThirdAngle() { return State.FirstToThirdAngle; }
        public void SetFirstToThirdAngle(double angle) { State.FirstToThirdAngle = angle; }
        public double GetFirstToThirdDistance() { return State.FirstToThirdDistance; }
        public void SetFirstToThirdDistance(double distance) { State.FirstToThirdDistance = distance; }
    }
}
