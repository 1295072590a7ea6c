/*
 * Pairs one file path with a pinned flag, both set by the constructor and changeable afterward.
 */
namespace Autodesk.Pelvotor.Gui.Roamer
{
    class MRUFileData
    {
        #region Properties

        public MRUFileData(string filepath, bool pinned)
        {
            Filepath = filepath;
            Pinned = pinned;
        }

        public string Filepath { get; set; }

        public bool Pinned { get; set; }

        #endregion
    }
}
