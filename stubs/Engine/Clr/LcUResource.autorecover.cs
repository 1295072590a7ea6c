// Engine stand-in: the newer engine's names of the resource search folders (LcUResourceSearchDir.lcUSERCACHE_DIR,
// as the auto-recover options name it), on the PelvoTor.clr LcUResource.SearchDir: the user's cache is kept in the
// user's data folder.
namespace PelvoTor.clr
{
    public partial class LcUResource
    {
        public static class NewerSearchDirNames
        {
            public const SearchDir lcUSERCACHE_DIR = SearchDir.eDIR_USER;
        }
    }
}
