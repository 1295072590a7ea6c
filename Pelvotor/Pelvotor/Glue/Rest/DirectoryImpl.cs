/*
 * Implements IDirectory by passing each call straight to System.IO.Directory, with no checks or
 * error handling of its own.
 */
namespace Pelvotor.Glue.Rest
{
    public class DirectoryImpl : IDirectory
    {
        public System.IO.DirectoryInfo CreateDirectory(string path)
        {
            return System.IO.Directory.CreateDirectory(path);
        }

        public bool Exists(string path)
        {
            return System.IO.Directory.Exists(path);
        }

    }
}
