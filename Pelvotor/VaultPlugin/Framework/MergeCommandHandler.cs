/*
 * Runs the open workflow in MERGE mode, merging every selected file.
 */
namespace Autodesk.Pelvotor.VaultPlugin.Framework
{
   public class MergeCommandHandler : OpenCommandHandler
   {
      public MergeCommandHandler()
      {
          m_command_type = CommandType.MERGE;
      }
   }
}
