// The program's own classes the app manager names and no file holds, written from their callers
// (AppManager.cs, ExchangeDelegate.cs): a module of an installed app package, and the design-time
// sample of a package the app manager's view shows in the designer.
using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    /// <summary>A module of an installed app package: the path of the module file.</summary>
    public class ExchangeComponent
    {
        public string FullPath { get; set; }
    }

    /// <summary>Design-time data of a package in the app manager's list.</summary>
    public class ExchangePackageSampleData
    {
        public bool IsEnabled { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Author { get; set; }
        public string Version { get; set; }
        public bool HasUpdate { get; set; }
        public Uri UpdateUrl { get; set; }
        public List<ExchangeComponent> Components { get; set; }
    }
}
