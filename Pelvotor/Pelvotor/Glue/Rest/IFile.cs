using System;

namespace Pelvotor.Glue.Rest
{
    /// <summary>See <c CRef="FileImpl"/>. The interface can then be mocked for testing.</summary>
    public interface IFile
    {
        void Delete(string path);
        bool Exists(string path);
        DateTime GetLastAccessTimeUtc(string path);
        void SetLastAccessTimeUtc(string path, DateTime lastAccessTimeUtc);
    }
}
