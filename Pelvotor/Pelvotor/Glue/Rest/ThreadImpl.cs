/*
 * Sleep blocks the calling thread for the given milliseconds; id does not affect it.
 */
namespace Pelvotor.Glue.Rest
{
    public class ThreadImpl : IThread
    {
        public void Sleep(int millisecondsTimeout, string id)
        {
            System.Threading.Thread.Sleep(millisecondsTimeout);
        }

    }
}
