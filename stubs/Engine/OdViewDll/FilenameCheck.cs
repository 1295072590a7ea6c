// Engine stand-in: Autodesk.Pelvotor.OdViewDll.FilenameCheck, the check a user save makes on the name it saves
// under. The GUI sets one checker (Instance); without one, a name is taken as it stands (STANDARD).
namespace Autodesk.Pelvotor.OdViewDll
{
    public class FilenameCheck
    {
        public enum CheckResult { STANDARD, ACCEPTED, CANCEL }

        public static FilenameCheck Instance { get; set; }

        public virtual CheckResult CheckForAutoSaveName(ref string filename)
        {
            return CheckResult.STANDARD;
        }
    }
}
