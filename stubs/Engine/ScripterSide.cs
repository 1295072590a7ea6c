// Engine stand-in: the scripter engine behind LcAnScriptGUI and LcAnScript (Module1's scripter entry
// points hand on to it). It keeps the scripts' root folder, and each script's events and actions as
// native blocks named after their kind, with their properties; it adds, moves, removes them, deletes items from the tree and
// keeps which scripts are active.
// No script runs here: the events never fire and a tested action does nothing.
using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;

internal static unsafe partial class ScripterSide
{
    // The scripts' root folder, made on first use.
    public static void* Root(void* gui)
    {
        IntPtr root = EngineBag.Get<IntPtr>(gui, "root");
        if (root == IntPtr.Zero)
        {
            root = SavedItem.NewNative<global::LcOpSavedItem>(typeof(FolderItem), "Scripts");
            EngineBag.Set(gui, "root", root);
        }
        return root.ToPointer();
    }

    private static List<IntPtr> Lines(void* script, string key)
    {
        var lines = EngineBag.Get<List<IntPtr>>(script, key);
        if (lines == null)
            EngineBag.Set(script, key, lines = new List<IntPtr>());
        return lines;
    }

    private static bool IsScript(void* item)
    {
        return item != null && SavedItem.StateOf((IntPtr)item).Kind == typeof(Autodesk.Pelvotor.Api.Interop.LcAnScript);
    }

    public static int Count(void* script, string key)
    {
        return script == null ? 0 : Lines(script, key).Count;
    }

    public static void* At(void* script, string key, int index)
    {
        var lines = Lines(script, key);
        return index >= 0 && index < lines.Count ? lines[index].ToPointer() : null;
    }

    // Adds an event (key "events") or action (key "actions") of the kind to a script.
    public static bool Add<TNative>(void* item, string key, string kind) where TNative : unmanaged
    {
        if (!IsScript(item))
            return false;
        IntPtr line = (IntPtr)NativeObjects.New<TNative>();
        EngineBag.Set(line.ToPointer(), "name", kind);
        EngineBag.Set(line.ToPointer(), "options", NewOptions(kind));
        Lines(item, key).Add(line);
        return true;
    }

    // An event's or action's properties, the options of its kind: a timer's interval, a key press's
    // key, a pause's delay, the animation played, stopped or waited for, the viewpoint shown (a path
    // into the document's saved animations or saved viewpoints).
    private static PelvoTor.clr.LcUOptionSet NewOptions(string kind)
    {
        var options = new PelvoTor.clr.LcOpOptionSet();
        var state = Application.MainDocument.State;
        var profile = PelvoTor.clr.LcUOptionSet.Profile.Default;
        var flags = PelvoTor.clr.LcUOptionSet.Flag.Default;
        if (kind == "On Timer")
            options.DefineFloat("interval", 1.0, profile, flags, "seconds");
        else if (kind == "On Key Press")
            options.DefineInt32("key", 0, profile, flags, "key");
        else if (kind == "Pause")
            options.DefineFloat("delay", 1.0, profile, flags, "seconds");
        else if (kind == "Play Animation" || kind == "Stop Animation" || kind == "On Animation")
            options.DefineElementItemPath("animation", PathIn(Autodesk.Pelvotor.Api.Interop.LcAnSavedAnimationsElement.Get(state)));
        else if (kind == "Show Viewpoint")
            options.DefineElementItemPath("viewpoint", PathIn(PelvoTor.clr.LcOpSavedViewsElement.Get(state)));
        return options;
    }

    // A path into the element that refers to no item yet.
    private static SavedItemReference PathIn(PelvoTor.clr.LcOpSavedItemsElement element)
    {
        var path = new SavedItemReference();
        element.MakePath(null, path);
        return path;
    }

    public static PelvoTor.clr.LcUOptionSet OptionsOf(void* line)
    {
        return EngineBag.Get<PelvoTor.clr.LcUOptionSet>(line, "options");
    }

    public static bool Remove(void* item, string key, int index)
    {
        if (!IsScript(item) || index < 0 || index >= Lines(item, key).Count)
            return false;
        Lines(item, key).RemoveAt(index);
        return true;
    }

    public static bool Move(void* item, string key, int index, int movement)
    {
        var lines = IsScript(item) ? Lines(item, key) : null;
        int to = index + movement;
        if (lines == null || index < 0 || index >= lines.Count || to < 0 || to >= lines.Count)
            return false;
        IntPtr line = lines[index];
        lines.RemoveAt(index);
        lines.Insert(to, line);
        return true;
    }

    // A script is active until deactivated; a folder is as active as the scripts under it.
    public static global::LcAnScriptGUI.FolderStatus Status(void* item)
    {
        if (IsScript(item))
            return EngineBag.Get(item, "active", true) ? global::LcAnScriptGUI.FolderStatus.eACTIVE : global::LcAnScriptGUI.FolderStatus.eINACTIVE;
        global::LcAnScriptGUI.FolderStatus? status = null;
        foreach (IntPtr child in item == null ? new List<IntPtr>() : SavedItem.StateOf((IntPtr)item).Children)
        {
            var of = Status(child.ToPointer());
            status = status == null || status == of ? of : global::LcAnScriptGUI.FolderStatus.ePARTIAL;
        }
        return status ?? global::LcAnScriptGUI.FolderStatus.eACTIVE;
    }

    // (De)activates a script, or every script under a folder.
    public static bool SetActive(void* item, bool active)
    {
        if (item == null)
            return false;
        if (IsScript(item))
            EngineBag.Set(item, "active", active);
        foreach (IntPtr child in SavedItem.StateOf((IntPtr)item).Children)
            SetActive(child.ToPointer(), active);
        return true;
    }

    // Takes a script or folder out of the tree.
    public static bool Delete(void* item)
    {
        if (item == null)
            return false;
        var state = SavedItem.StateOf((IntPtr)item);
        if (state.Parent == IntPtr.Zero)
            return false;
        SavedItem.StateOf(state.Parent).Children.Remove((IntPtr)item);
        state.Parent = IntPtr.Zero;
        return true;
    }
}
