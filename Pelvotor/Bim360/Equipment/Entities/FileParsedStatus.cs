/*
 * Records a file's parse state: not yet parsed, parsed, or unparseable.
 */
namespace Autodesk.Pelvotor.Bim360.Equipment.Entities 
{
	public enum FileParsedStatus
	{
		NotParsed = 0,
		Parsed = 1,
		CannotBeParsed = 2
	}
}
