/*
 * Declares the calls a playback target implements, with times given as doubles.
 */
namespace Autodesk.Pelvotor.Animator
{
    public interface IPlayTarget
    {
        void UpdateStatus();
        void BeginPlay(double time);
        bool PlayTo(double time);
        void EndPlay();
    }//end of interface IPlayTarget
}
