/*
 * Single shared creator for the measure tools dock window: it builds one MeasurePanelVM on first
 * use and gives it to every MeasurePanel it creates. Creating its dock window also creates the
 * saved-items window through MeasurePanelItemsHolder, whose panel binds to this same view model,
 * so both windows show and change one set of measurements.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Generic;
using Autodesk.Pelvotor.Gui.Roamer;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    using static Autodesk.Pelvotor.Gui.Generic.WPFControlCreator;

    public class MeasurePanelHolder : WPFControlCreator
    {
        public static readonly MeasurePanelHolder Instance = new MeasurePanelHolder();
        private static readonly Guid Id = new Guid("C5C26072-C23F-435D-8B81-D40EB027136C");
        private MeasurePanelVM m_vm;
        /// <summary>
        /// Built on first access and reused after that, so both panels get the very same instance.
        /// </summary>
        public MeasurePanelVM VM => m_vm ?? (m_vm = new MeasurePanelVM());

        /// <summary>
        /// Private, so Instance is the only object of this type.
        /// </summary>
        private MeasurePanelHolder()
        {
        }

        protected override FrameworkElement CreateControl()
        {
            var panel = new MeasurePanel();
            panel.DataContext = VM;
            return panel;
        }

        public override void CreateDockWindow(NWForm mainWin)
        {
            base.CreateDockWindow(mainWin);
            Initialise(mainWin.CreateDockWindow(this, Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("RoamerGUI_MeasureTools"), WindowType.Measure.ToString(), Id, true, true));
            MeasurePanelItemsHolder.Instance.CreateDockWindow(mainWin);
        }
    }
}
