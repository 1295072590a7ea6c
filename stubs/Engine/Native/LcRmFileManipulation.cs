// Engine stand-in: the native LcRmFileManipulation: edits the models (files) of the selected items.
// It can edit when a selected item stands in a model; applying units sets them on those models (the
// document's units are its first model's), applying a transform sets a copy of it on them.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Pelvotor.Api;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal unsafe struct LcRmFileManipulation
{
    private long value;

    // The models of the main document's selected items, each once.
    internal static List<Model> SelectedModels()
    {
        Document document = Autodesk.Pelvotor.Api.Application.MainDocument;
        return document.CurrentSelection.SelectedItems.Select(item => item.Model).Where(m => m != null).Distinct().ToList();
    }

    public static bool CanEdit()
    {
        return SelectedModels().Count > 0;
    }

    public static void ApplyUnits(Units units)
    {
        foreach (Model model in SelectedModels())
            model.Units = units;
        Document document = Autodesk.Pelvotor.Api.Application.MainDocument;
        if (document.Models.Count > 0)
            document.Units = document.Models.First.Units;
    }

    public static void ApplyUnitsAndTransform(Units units, LcLTransform3f* transform)
    {
        ApplyUnits(units);
        if (transform != null)
            ApplyTransform(Transform3D.InternalCreator((IntPtr)transform, NativeHandleOwnership.NotOwned, null));
    }

    internal static void ApplyTransform(Transform3D transform)
    {
        foreach (Model model in SelectedModels())
            model.Transform = new Transform3D(transform);
    }
}
