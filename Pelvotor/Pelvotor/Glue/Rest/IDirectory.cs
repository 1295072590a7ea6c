using System.IO;

namespace Pelvotor.Glue.Rest
{
    /// <summary>See <c CRef="DirectoryImpl"/>. The interface can then be mocked for testing.</summary>
    public interface IDirectory
    {
        DirectoryInfo CreateDirectory(string path);
        bool Exists(string path);
    }
}
