/*
 * Base class for option panels that arrange their child controls themselves. Subclasses put their
 * layout code in CreateCustomLayout, and PaneGenT calls it right after construction instead of
 * leaving it to the constructor. The two-argument constructor passes an empty panel id to the
 * three-argument one.
 */
using PelvoTor.clr;
using PelvoTor.Gui;
using PelvoTor.Gui.Assemble;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Utilities;

namespace PelvoTor.CommonGUI.OptionsEditor
{
    public abstract class CustomLayoutPanel : SetControlHandle<LogContainer>
    {
        #region Control construction
        /// <summary>
        /// Called by PaneGenT's maker with the settings used for construction, so the panel and its
        /// state already exist when it runs.
        /// </summary>
        public abstract void CreateCustomLayout(CreateSettings settings);

        // no extra options
        protected CustomLayoutPanel(Option optSet, CreateSettings fromSettings) : this(optSet, fromSettings, string.Empty)
        {
        }

        // with panel IDs
        protected CustomLayoutPanel(Option optSet, CreateSettings fromSettings, string panelId) : base(optSet, fromSettings, panelId)
        {
        }
        #endregion

    }
}
