// Engine stand-in: the C++/CLI runtime's initialization progress of a module.
namespace c
{
    internal enum Progress
    {
        NotStarted,
        Started,
        Finished
    }
}
