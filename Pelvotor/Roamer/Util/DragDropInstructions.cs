namespace Autodesk.Pelvotor.Roamer.Util
{
    /// <summary>
    /// What a drop onto a tree item means: the item hit, and whether the drop lands above it, below it
    /// or on it. The selection sets pane hands it to the drop target as the drop's instructions.
    /// (Written for the program: no file holds it; its callers give its shape.)
    /// </summary>
    public class DragDropInstructions
    {
        public enum HitType
        {
            Top,
            Bottom,
            Over
        }

        public DragDropInstructions(object item, HitType hit)
        {
            Item = item;
            Hit = hit;
        }

        public object Item { get; }

        public HitType Hit { get; }
    }
}
