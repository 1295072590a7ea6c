// Host API stand-in: Autodesk.Pelvotor.Api.Comment, what the takeoff's export shows of a comment: its number,
// author and when it was made.
using System;

namespace Autodesk.Pelvotor.Api
{
    public partial class Comment
    {
        public int Id { get; set; }
        public string Author { get; set; }
        public DateTime CreationDate { get; set; }
    }
}
