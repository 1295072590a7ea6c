/*
 * Implements IFile by forwarding each call to the matching static System.IO.File method, so its
 * exceptions reach the caller unchanged.
 */
using System;

namespace Pelvotor.Glue.Rest
{
    public class FileImpl : IFile
    {
        /// <summary>
        /// File.Delete does not throw when the file is already absent.
        /// </summary>
        public void Delete(string path)
        {
            System.IO.File.Delete(path);
        }

        public bool Exists(string path)
        {
            return System.IO.File.Exists(path);
        }

        public DateTime GetLastAccessTimeUtc(string path)
        {
            return System.IO.File.GetLastAccessTimeUtc(path);
        }

        public void SetLastAccessTimeUtc(string path, DateTime lastAccessTimeUtc)
        {
            System.IO.File.SetLastAccessTimeUtc(path, lastAccessTimeUtc);
        }
    }
};
