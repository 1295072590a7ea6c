/*
 * Targets that Player drives through playback from start to end.
 */
namespace PelvoTor.Animator
{
    public interface IPlayTarget
    {
        void BeginPlay( double time );
        bool PlayTo( double time );
        void EndPlay();
        void UpdateStatus();
    }
}
