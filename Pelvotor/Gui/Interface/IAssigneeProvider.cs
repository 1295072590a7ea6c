using System.Threading.Tasks;

namespace Autodesk.Pelvotor.Gui.Interface
{
    /// <summary>
    /// Supplies the assignees offered by the assignee pickers (see AssigneeProvider.Provider).
    /// </summary>
    public interface IAssigneeProvider
    {
        /// <summary>
        /// Loads the assignees; with forceReload false the provider may hand back its previous
        /// result, with true it loads them afresh.
        /// </summary>
        Task<AssigneeProviderResult> GetAssignees(bool forceReload);
    }
}
