// Engine stand-in: the C++/CLI runtime's marker type for this module.
namespace c
{
    internal class ThisModule
    {
    }
}
