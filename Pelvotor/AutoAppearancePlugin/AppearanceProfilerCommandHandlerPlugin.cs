/*
 * Handles two ribbon commands for appearance profiles: a combo selection and a play action. The
 * combo command parses its first parameter as an index into the view model's rule sets and makes
 * that set the current profile; play takes the combo's current index, sets that rule set as
 * current and runs its specification. Both work through the shared singleton view model and the
 * dock pane's static ribbon combo. CanExecuteCommand gates both on whether models exist, and play
 * also on a combo selection.
 */
using System;
using System.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.AutoAppearancePlugin
{
    [Plugin("AppearanceProfilerCommandHandler", "Pelvotor", SupportsIsSelfEnabled = true)]
    [PluginLicense("PLUGIN_LICENSE_KEY")]
    [RibbonTab("ID_TabAppearanceProfiler")]
    [Command("AppearanceProfiler_Play")]
    [Command("AppearanceProfiler_Combo")]
    public class AppearanceProfilerCommandHandlerPlugin : CommandHandlerPlugin
    {
        public AppearanceProfilerCommandHandlerPlugin()
        { }
        public override int ExecuteCommand(string name, params string[] parameters)
        {
            if (name == "AppearanceProfiler_Play")
            {
                int ndx = AutoAppearanceDockPane.RibbonCombo.CurrentItem;
                var vals = AutoAppearanceDockPane.RibbonCombo.GetValidValues();
                // -1 means nothing is selected; with three valid values, for example, only indices
                // 0 to 2 pass.
                if (ndx != -1 && ndx < vals.Count())
                {
                    var rset = ViewModel.AutoAppearanceVM.Instance.RuleSets;
                    ViewModel.AutoAppearanceVM.Instance.CurrentAppearanceProfile = rset[ndx];
                    ViewModel.AutoAppearanceVM.Instance.RunRules(rset[ndx].Specification);
                    return 1;
                }
            }
            else if ((name == "AppearanceProfiler_Combo") && (parameters.Count() > 0))
            {
                int ndx = 0;
                // A non-numeric or out-of-range parameter leaves the current profile unchanged.
                if (int.TryParse(parameters[0], out ndx))
                {
                    var rset = ViewModel.AutoAppearanceVM.Instance.RuleSets;
                    if ((ndx >= 0) && (ndx < rset.Count()))
                    {
                        var x = rset[ndx];
                        ViewModel.AutoAppearanceVM.Instance.CurrentAppearanceProfile = x;
                        return 1;
                    }
                }
            }
            // Reached for an unmatched name, no valid selection, or a bad parameter; the result is
            // 1, as on the success paths.
            return 1;
        }

        public override CommandState CanExecuteCommand(string name)
        {
            var vm = ViewModel.AutoAppearanceVM.Instance;
            // Querying command state also enables or disables the combo, so it follows whether
            // models are present.
            AutoAppearanceDockPane.RibbonCombo.Enabled = vm.HasModels;
            if (!vm.HasModels) return new CommandState(false);
            if (name == "AppearanceProfiler_Play")
                return new CommandState(AutoAppearanceDockPane.RibbonCombo.CurrentItem != -1);
            else
                return new CommandState(true);
        }
    }

}
