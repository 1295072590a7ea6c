// Engine stand-in: Autodesk.Pelvotor.Api.Model (partial): the kind of sheet a model is loaded as: a 2D DWF
// file (.dwf, .dwfx) as a 2D sheet, any other file as a 3D model sheet.
using System;
using System.IO;

namespace Autodesk.Pelvotor.Api
{
    public partial class Model
    {
        internal SheetType SheetType
        {
            get
            {
                string ext = Path.GetExtension(FileName ?? string.Empty);
                return string.Equals(ext, ".dwf", StringComparison.OrdinalIgnoreCase) || string.Equals(ext, ".dwfx", StringComparison.OrdinalIgnoreCase)
                    ? SheetType.Sheet2D : SheetType.StandardView;
            }
        }
    }
}
