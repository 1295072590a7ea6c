// Engine stand-in: Autodesk.Pelvotor.Roamer.Interop.LcRmRules reading and writing a rule set as an XML file
// (each rule's name, whether it is enabled and whether its plug-in is loaded, its plug-in and the text of
// its parameter values), so what is written is what is read back.
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Roamer.Interop
{
    public partial class LcRmRules
    {
        /// <summary>Adds the rules of the file to rules; false when the file cannot be read as rules.</summary>
        public static bool ReadFromXml(RuleCollection rules, string fileName)
        {
            XDocument document;
            try
            {
                document = XDocument.Load(fileName);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is XmlException || e is ArgumentException || e is NotSupportedException)
            {
                return false;
            }
            if (document.Root == null || document.Root.Name != "Rules")
                return false;
            foreach (var element in document.Root.Elements("Rule"))
            {
                var rule = new Rule
                {
                    DisplayName = (string)element.Attribute("name") ?? string.Empty,
                    IsEnabled = (bool?)element.Attribute("enabled") ?? false,
                    IsImplemented = (bool?)element.Attribute("implemented") ?? false,
                };
                var state = NativeModule.GetRuleState(rule);
                unsafe { state.Plugin = NativeModule.FindRulePlugin((string)element.Attribute("plugin")); }
                foreach (var param in element.Elements("Param"))
                    state.Values[(int)param.Attribute("index")] = VariantData.FromDisplayString((string)param.Attribute("value"));
                rules.Add(rule);
            }
            return true;
        }

        public static void WriteToXml(RuleCollection rules, string fileName)
        {
            new XDocument(new XElement("Rules", rules.Select(rule => new XElement("Rule",
                new XAttribute("name", rule.DisplayName ?? string.Empty),
                new XAttribute("enabled", rule.IsEnabled),
                new XAttribute("implemented", rule.IsImplemented),
                PluginAttribute(rule),
                NativeModule.GetRuleState(rule).Values.Select(value => new XElement("Param",
                    new XAttribute("index", value.Key),
                    new XAttribute("value", value.Value.IsDisplayString ? value.Value.ToDisplayString() : value.Value.ToString()))))))).Save(fileName);
        }

        private static unsafe XAttribute PluginAttribute(Rule rule)
        {
            var plugin = NativeModule.GetRuleState(rule).Plugin;
            return plugin == null ? null : new XAttribute("plugin", NativeModule.GetRulePluginName(plugin));
        }
    }
}
