// Engine stand-in: the line (negation, brackets, operator) of each script event, made with the event's
// first use (ScripterSide, partial), and the scripter engine's SetItemData, which copies a line into it.
internal static unsafe partial class ScripterSide
{
    public static void* LineOf(void* scriptEvent)
    {
        if (scriptEvent == null)
            return null;
        System.IntPtr line = EngineBag.Get<System.IntPtr>(scriptEvent, "line");
        if (line == System.IntPtr.Zero)
            EngineBag.Set(scriptEvent, "line", line = (System.IntPtr)NativeObjects.New<global::LcOpBoolLineItem>());
        return line.ToPointer();
    }

    public static bool SetLine(void* script, int index, void* line)
    {
        var target = (global::LcOpBoolLineItem*)LineOf(At(script, "events", index));
        if (target == null || line == null)
            return false;
        *target = *(global::LcOpBoolLineItem*)line;
        return true;
    }
}
