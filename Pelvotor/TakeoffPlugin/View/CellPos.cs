/*
 * Stores a grid cell's table and visible row and column indexes. A new instance starts invalid
 * through SetToInvalidPos, and IsValidPos reports whether the three indexes it checks are all
 * non-negative.
 */
using System;

namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
    public class CellPos
    {
        public CellPos()
        {
            this.SetToInvalidPos();
        }

        public Boolean IsValidPos
        {
            get
            {
                // VisibleRowIndex plays no part here and is not reset by SetToInvalidPos, so it
                // stays 0 on a new instance.
                if (VisibleColumnIndex >= 0 && TableRowIndex >= 0 && TableColumnIndex >= 0)
                {
                    return true;
                }
                return false;
            }
        }

        public void SetToInvalidPos()
        {
            this.VisibleColumnIndex = -1;
            this.TableRowIndex = -1;
            this.TableColumnIndex = -1;
        }
        public int TableRowIndex { get; set; }
        public int TableColumnIndex { get; set; }
        public int VisibleRowIndex { get; set; }
        public int VisibleColumnIndex { get; set; }
    }
}
