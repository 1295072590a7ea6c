/*
 * Forwards simulation-helper callbacks to the simulate tab view model given at construction:
 * time-control updates and task highlights are passed on to it, and animator state changes are
 * ignored.
 */
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Timeliner;

namespace Autodesk.Pelvotor.Timeliner.VM
{
  public class SimulateTabCallbacks : LcTlSimulationHelperCallbacks
  {
    private SimulateTabVM m_simulate_tab_vm;

    public SimulateTabCallbacks(SimulateTabVM vm)
    {
      m_simulate_tab_vm = vm;
    }

    public override void OnUpdateTimeControls()
    {
      m_simulate_tab_vm.UpdateControls();
    }

    public override void OnAnimatorStateChanged()
    {
    }

    public override void OnHighlightTask(TimelinerTask task)
    {
      m_simulate_tab_vm.OnHighlightTask(task);
    }
  }
}
