/*
 * Decides an element's visibility when the XAML is loaded: Visible when LcOpSecurity.Check passes
 * for LicenseName, and Collapsed otherwise.
 */
using System;
using Autodesk.Pelvotor.Api.Interop;
using System.Windows.Markup;
using System.Windows;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    using PelvoTor.clr;
    [MarkupExtensionReturnType(typeof(System.Windows.Visibility))]
    public class ShowForLicenseExtension : MarkupExtension
    {
        public ShowForLicenseExtension(string license)
        {
            LicenseName = license;
        }
        public string LicenseName { get; set; }
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // The check runs once and its result is a fixed value rather than a binding, so a
            // later change does not update the element.
            if (LcOpSecurity.Check(LicenseName))
            {
                return Visibility.Visible;
            }
            else
            {
                return Visibility.Collapsed;
            }
        }
    }
}
