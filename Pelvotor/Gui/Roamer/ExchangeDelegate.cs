/*
 * Defines a read-only contract for an exchange package, covering its identity, install path,
 * enabled state, update availability, icon and components, and an enum listing window kinds.
 */
namespace Autodesk.Pelvotor.Gui.Roamer {
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// Represents an exchange package.
    /// </summary>
    public interface IExchangePackage {
        bool IsEnabled { get; }

        string InstallPath { get; }

        string Name { get; }

        string Description { get; }

        string Author { get; }

        string Version { get; }

        bool HasUpdate { get; }

        /// <summary>
        /// Nothing in this interface ties UpdateUrl being set to HasUpdate being true.
        /// </summary>
        Uri UpdateUrl { get; }

        BitmapSource Icon { get; }

        /// <summary>
        /// Returns a List, so code holding the interface can add or remove components.
        /// </summary>
        List<ExchangeComponent> Components { get; }
    }

    public enum WindowType {
        SplitViewer,
        SelectionTree,
        Thumbnail,
        Properties,
        SavedItems,
        FindItems,
        Measure,
        ClashDetective,
        SectionPlane
    }
}
