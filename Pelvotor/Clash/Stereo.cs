// The program's own Stereo<T> (no file held it), written from its callers: a left/right pair (the
// two sides of a clash test) that can also be indexed 0 (left) and 1 (right) and enumerated.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Clash
{
    public class Stereo<T> : IEnumerable<T>
    {
        public T Left { get; set; }
        public T Right { get; set; }

        public T this[int index]
        {
            get { return index == 0 ? Left : Right; }
            set { if (index == 0) Left = value; else Right = value; }
        }

        public int Count() { return 2; }

        public IEnumerator<T> GetEnumerator()
        {
            yield return Left;
            yield return Right;
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
