// Host API stand-in: the comments shown as "current" in a document, with the owner that put them there.
using System;

namespace Autodesk.Pelvotor.Api
{
    public partial class DocumentCurrentComments
    {
        public CommentCollection Value { get; private set; } = new CommentCollection();
        public string Owner { get; private set; }
        public int Index { get; private set; } = -1;

        public event EventHandler Changed;

        public void ChangeSource(string owner, CommentCollection comments)
        {
            ChangeSource(owner, comments, -1);
        }

        public void ChangeSource(string owner, CommentCollection comments, int index)
        {
            Owner = owner;
            Value = comments;
            Index = index;
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public void ClearSource()
        {
            Owner = null;
            Value = new CommentCollection();
            Index = -1;
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
