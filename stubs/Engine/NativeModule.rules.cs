// Engine stand-in: the engine's rule plug-ins (native LcOpRulePlugin) behind 029's RuleInfo, Rules and
// LcRmRules: each plug-in has a name, the tool it serves (RuleType), a rule text with %1, %2 … for its
// parameters, and per parameter the values offered (drawn from the main document's item properties). A
// native rule (LcOpRule) keeps its plug-in and the values set for its parameters. The TimeLiner plug-in
// attaches to each task the items whose chosen property equals the task's name (applied through
// Bridge.ApplyRules); the clash plug-in is offered in the editor (the clash test applies its rules).
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Timeliner;
using Autodesk.Pelvotor.Internal.ApiImplementation;

internal static unsafe partial class NativeModule
{
    internal class RuleState
    {
        public LcOpRulePlugin* Plugin;
        public readonly Dictionary<int, VariantData> Values = new Dictionary<int, VariantData>();
    }

    internal class RulePluginState
    {
        public string Name;
        public RuleType Type;
        public string RuleText;
        public string[] ParamNames;
        public Func<int, IEnumerable<string>> ParamValues;
        public LcOpRulePlugin* Self;
    }

    internal class ParamDefState
    {
        public LcOpRulePlugin* Plugin;
        public int Index;
    }

    private static List<IntPtr> s_rule_plugins;
    private static readonly Dictionary<KeyValuePair<IntPtr, int>, IntPtr> s_param_defs = new Dictionary<KeyValuePair<IntPtr, int>, IntPtr>();

    private static IEnumerable<PropertyCategory> DocumentCategories()
    {
        return Application.MainDocument.Models.RootItemDescendantsAndSelf.SelectMany(item => item.PropertyCategories);
    }

    private static List<IntPtr> RulePlugins()
    {
        if (s_rule_plugins == null)
        {
            var plugins = new[]
            {
                new RulePluginState
                {
                    Name = "Attach items by property",
                    Type = RuleType.RuleTypeTimeliner,
                    RuleText = "Attach to each task the items whose %1 property %2 equals the task name",
                    ParamNames = new[] { "<category>", "<property>" },
                    ParamValues = idx => idx == 0
                        ? DocumentCategories().Select(c => c.DisplayName)
                        : DocumentCategories().SelectMany(c => c.Properties).Select(p => p.DisplayName),
                },
                new RulePluginState
                {
                    Name = "Items in the same layer",
                    Type = RuleType.Clash,
                    RuleText = "Ignore clashes between items in the same layer",
                    ParamNames = new string[0],
                    ParamValues = idx => Enumerable.Empty<string>(),
                },
            };
            s_rule_plugins = new List<IntPtr>();
            foreach (var plugin in plugins)
            {
                plugin.Self = NativeObjects.New<LcOpRulePlugin>(plugin);
                s_rule_plugins.Add((IntPtr)plugin.Self);
            }
        }
        return s_rule_plugins;
    }

    internal static LcOpRulePlugin* GetRulePluginAt(int index)
    {
        var plugins = RulePlugins();
        return index < 0 || index >= plugins.Count ? null : (LcOpRulePlugin*)plugins[index];
    }

    internal static LcOpRulePlugin* FindRulePlugin(string name)
    {
        return (LcOpRulePlugin*)RulePlugins().FirstOrDefault(p => Plugin((LcOpRulePlugin*)p).Name == name);
    }

    private static RulePluginState Plugin(LcOpRulePlugin* plugin)
    {
        return NativeObjects.State<RulePluginState>(plugin);
    }

    internal static string GetRulePluginName(LcOpRulePlugin* plugin) { return Plugin(plugin).Name; }
    internal static RuleType GetRulePluginType(LcOpRulePlugin* plugin) { return Plugin(plugin).Type; }
    internal static string GetRulePluginText(LcOpRulePlugin* plugin) { return Plugin(plugin).RuleText; }

    internal static LcOpRulePlugin* GetRulePlugin(LcOpRule* rule)
    {
        return rule == null ? null : NativeObjects.State<RuleState>(rule).Plugin;
    }

    internal static int GetParamCount(LcOpRulePlugin* plugin)
    {
        return plugin == null ? 0 : Plugin(plugin).ParamNames.Length;
    }

    internal static LcOpRulePlugin.ParamDef* GetParamDef(LcOpRulePlugin* plugin, int index)
    {
        var key = new KeyValuePair<IntPtr, int>((IntPtr)plugin, index);
        IntPtr def;
        if (!s_param_defs.TryGetValue(key, out def))
            s_param_defs[key] = def = (IntPtr)NativeObjects.New<LcOpRulePlugin.ParamDef>(new ParamDefState { Plugin = plugin, Index = index });
        return (LcOpRulePlugin.ParamDef*)def;
    }

    internal static string GetParamName(LcOpRulePlugin.ParamDef* def)
    {
        var state = NativeObjects.State<ParamDefState>(def);
        return Plugin(state.Plugin).ParamNames[state.Index];
    }

    /// <summary>The values offered for the parameter: distinct, in the order the document holds them.</summary>
    internal static VariantDataCollection GetParamValues(LcOpRule* rule, LcOpRulePlugin.ParamDef* def)
    {
        var state = NativeObjects.State<ParamDefState>(def);
        var values = new VariantDataCollection();
        foreach (string value in Plugin(state.Plugin).ParamValues(state.Index).Distinct())
            values.Add(VariantData.FromDisplayString(value));
        return values;
    }

    /// <summary>The value set for the parameter in the rule; null while unset.</summary>
    internal static VariantData GetParamValue(LcOpRule* rule, LcOpRulePlugin.ParamDef* def)
    {
        VariantData value;
        NativeObjects.State<RuleState>(rule).Values.TryGetValue(NativeObjects.State<ParamDefState>(def).Index, out value);
        return value;
    }

    internal static void SetParamValue(LcOpRule* rule, LcOpRulePlugin.ParamDef* def, VariantData value)
    {
        NativeObjects.State<RuleState>(rule).Values[NativeObjects.State<ParamDefState>(def).Index] = value;
    }

    internal static RuleState GetRuleState(Rule rule)
    {
        return NativeObjects.State<RuleState>((void*)NativeHandleImpl.GetHandle(rule));
    }

    /// <summary>
    /// Applies the enabled TimeLiner rules to the main document's tasks (all levels). Mode 0 replaces what a
    /// task is attached to; otherwise only tasks attached to nothing get items.
    /// </summary>
    internal static void ApplyTimelinerRules(RuleCollection rules, int mode)
    {
        var timeliner = Application.MainDocument.GetTimeliner();
        var tasks = new List<TimelinerTask>();
        var pending = new Stack<TimelinerTask>(timeliner.Tasks);
        while (pending.Count > 0)
        {
            var task = pending.Pop();
            tasks.Add(task);
            foreach (var child in task.Children)
                pending.Push(child);
        }
        foreach (var rule in rules.Where(r => r.IsEnabled))
        {
            var state = GetRuleState(rule);
            if (state.Plugin == null || Plugin(state.Plugin).Type != RuleType.RuleTypeTimeliner || state.Values.Count < 2)
                continue;
            string category = state.Values[0].ToDisplayString(), property = state.Values[1].ToDisplayString();
            foreach (var task in tasks)
            {
                if (mode != 0 && (task.Selection.ExplicitSelection.Count != 0 || task.Selection.SelectionSources.Count != 0))
                    continue;
                var items = Application.MainDocument.Models.RootItemDescendantsAndSelf.Where(item => item.PropertyCategories
                    .Where(c => c.DisplayName == category).SelectMany(c => c.Properties)
                    .Any(p => p.DisplayName == property && p.Value != null && p.Value.IsDisplayString && p.Value.ToDisplayString() == task.DisplayName)).ToList();
                if (items.Count == 0)
                    continue;
                task.Selection.Clear();
                task.Selection.ExplicitSelection.AddRange(items);
            }
        }
    }
}
