using Autodesk.Pelvotor.Gui.Generic;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;
using System;
using System.Windows;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    /// <summary>
    /// This class is needed to define the dockable window and its' attributes.
    /// </summary>
    public class CivilAlignmentPanelHolder : WPFControlCreator
    {
        /// <summary>
        /// Singleton instance of this class.
        /// </summary>
        public static readonly WPFControlCreator Instance = new CivilAlignmentPanelHolder();
        /// <summary>
        /// The fixed id identifies this dock window between sessions, so changing it makes it a
        /// different window to the host.
        /// </summary>
        private static readonly Guid Id = Guid.Parse("59BBD517-1B36-4917-852A-0A92292E9A34");

        /// <summary>
        /// Private so that Instance stays the only holder and only one dock window definition
        /// exists.
        /// </summary>
        private CivilAlignmentPanelHolder()
        { }

        protected override FrameworkElement CreateControl()
        {
            return new CivilAlignmentPanel();
        }

        /// <summary>
        /// The title comes from localised strings while "CivilAlignments" is a fixed name that does
        /// not change with language.
        /// </summary>
        public override void CreateDockWindow(NWForm mainWin)
        {
            Initialise(mainWin.CreateDockWindow(this,
              UIStrings.AlignmentTitle,
              "CivilAlignments",
              Id,
              false,
              true));

        }

    }
}
