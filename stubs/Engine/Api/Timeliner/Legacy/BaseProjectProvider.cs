// Stand-in: Autodesk.Pelvotor.Internal.Timeliner.BaseProjectProvider, the base of an older TimeLiner data source
// plug-in's provider (the library its COM proxies are built on): it makes projects, offers the default
// fields, localises strings and dialogs, and keeps the last exception a project met.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Internal.Timeliner
{
    public abstract class BaseProjectProvider
    {
        public abstract BaseProject CreateProject();

        public abstract bool ProviderAvailable { get; }

        public abstract List<BaseProjectField> DefaultFields { get; }

        /// <summary>The window the provider's dialogs are shown over; null when none is known.</summary>
        public virtual PluginParentWindow ParentWindow { get { return null; } }

        /// <summary>The string whose resource id is stringID (the id itself when there is none).</summary>
        public virtual string LocaliseString(string stringID)
        {
            return stringID;
        }

        /// <summary>The last exception met while a project was selected or read; null when none.</summary>
        public Exception LastException { get; set; }

        /// <summary>Replaces the resource ids that a control and its children show as text by their strings.</summary>
        public void LocaliseControl(Control control)
        {
            if (!string.IsNullOrEmpty(control.Text))
                control.Text = LocaliseString(control.Text);
            foreach (Control child in control.Controls)
                LocaliseControl(child);
        }
    }
}
