/*
 * Declares two Microsoft Project COM-interop enums, matched to the library's types by their type
 * identifiers. The provider passes pjDoNotOpenPool when it opens a plan and pjDoNotSave whenever
 * it closes files or quits Microsoft Project.
 */
namespace Microsoft.Office.Interop.MSProject
{
    using System.Runtime.InteropServices;

    [Guid("DB4765B0-2C5B-11D0-8FF5-00A0C903AACF")]
    [TypeIdentifier("a7107640-94df-1068-855e-00dd01075445", "Microsoft.Office.Interop.MSProject.PjPoolOpen")]
    public enum PjPoolOpen
    {
        pjPromptPool,
        pjPoolReadOnly,
        pjPoolReadWrite,
        pjPoolAndSharers,
        pjDoNotOpenPool
    }

    [Guid("B8EBEA20-922E-11CF-982C-00AA00322803")]
    [TypeIdentifier("a7107640-94df-1068-855e-00dd01075445", "Microsoft.Office.Interop.MSProject.PjSaveType")]
    public enum PjSaveType
    {
        pjDoNotSave,
        pjSave,
        pjPromptSave
    }
}
