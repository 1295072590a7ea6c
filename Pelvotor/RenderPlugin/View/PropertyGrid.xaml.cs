/*
 * Declares two option enums: one for when input validation runs, and one for which input mask
 * applies.
 */
using System.Windows;
using System.Windows.Controls;
using System;
using Autodesk.Pelvotor.RenderPlugin.VM;
using Autodesk.Pelvotor.Api.Interop;
using System.Windows.Interop;
using Microsoft.Win32;

namespace Autodesk.Pelvotor.RenderPlugin.View
{   
    public enum ValidateTrigger
    {
        PropertyChanged,

        LostFocus
    };
    public enum MaskType
    {
        Any,
        Integer,
        Decimal
    };
}
