// Engine stand-in: option sets saved to and loaded from an XML file (PelvoTor.clr.LcOpRegistry,
// partial), as 031's options editor exports and imports options. The file holds the set's options,
// each with its name, store type and value, and its sub-sets nested. The global options are kept
// the same way in the user data folder (GlobalOptions.xml) between starts.
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;

namespace PelvoTor.clr
{
    public partial class LcOpRegistry
    {
        public static unsafe bool SaveXMLOptions(LcUOptionSet set, string filename)
        {
            return Save(EngineOptions.SetOf(set.Handle.ToPointer()), filename);
        }

        private static string GlobalOptionsFile
        {
            get { return Path.Combine(EngineResources.SearchDir(0), "GlobalOptions.xml"); }
        }

        internal static void SaveGlobal()
        {
            Directory.CreateDirectory(EngineResources.SearchDir(0));
            Save(EngineOptions.Root, GlobalOptionsFile);
        }

        // The saved values go into the options defined at their paths; one not defined yet is added,
        // so that its definition keeps the value.
        internal static unsafe void LoadGlobal()
        {
            if (!File.Exists(GlobalOptionsFile))
                return;
            LcUOptionSet saved = LoadXMLOptions(GlobalOptionsFile);
            if (saved != null)
                Merge(EngineOptions.SetOf(saved.Handle.ToPointer()), EngineOptions.Root);
        }

        private static void Merge(EngineOptionSet from, EngineOptionSet to)
        {
            foreach (var entry in from.Options)
            {
                EngineOption option = to.Get(entry.Key);
                if (option == null)
                    to.Put(entry.Key, entry.Value);
                else if (option.Set != null && entry.Value.Set != null)
                    Merge(entry.Value.Set, option.Set);
                else if (option.Set == null && entry.Value.Set == null && option.Type == entry.Value.Type)
                    option.Value = entry.Value.Value;
            }
        }

        private static bool Save(EngineOptionSet set, string filename)
        {
            try
            {
                var doc = new XmlDocument();
                XmlElement root = doc.CreateElement("optionset");
                doc.AppendChild(root);
                Write(root, set);
                doc.Save(filename);
                return true;
            }
            catch (Exception ex)
            {
                LcUError.LogWideString(filename + ": " + ex.Message + "\n");
                return false;
            }
        }

        /// <summary>The option set in the file; null if it cannot be read.</summary>
        public static unsafe LcUOptionSet LoadXMLOptions(string filename)
        {
            try
            {
                var doc = new XmlDocument { XmlResolver = null };
                doc.Load(filename);
                if (doc.DocumentElement == null || doc.DocumentElement.Name != "optionset")
                    return null;
                var set = new LcUExOptionSet();
                Read(doc.DocumentElement, EngineOptions.SetOf(set.Handle.ToPointer()));
                return set;
            }
            catch (Exception ex)
            {
                LcUError.LogWideString(filename + ": " + ex.Message + "\n");
                return null;
            }
        }

        private static void Write(XmlElement parent, EngineOptionSet set)
        {
            foreach (var entry in set.Options)
            {
                EngineOption option = entry.Value;
                XmlElement element = parent.OwnerDocument.CreateElement(option.Set != null ? "optionset" : "option");
                element.SetAttribute("name", entry.Key);
                if (option.Set != null)
                    Write(element, option.Set);
                else
                {
                    element.SetAttribute("type", option.Type.ToString(CultureInfo.InvariantCulture));
                    element.InnerText = ValueText(option.Type, option.Value);
                }
                parent.AppendChild(element);
            }
        }

        private static void Read(XmlElement parent, EngineOptionSet set)
        {
            foreach (XmlNode node in parent.ChildNodes)
            {
                var element = node as XmlElement;
                if (element == null)
                    continue;
                var option = new EngineOption();
                if (element.Name == "optionset")
                {
                    option.Set = new EngineOptionSet();
                    Read(element, option.Set);
                }
                else
                {
                    option.Type = int.Parse(element.GetAttribute("type"), CultureInfo.InvariantCulture);
                    option.Value = option.Default = ParseValue(option.Type, element.InnerText);
                }
                set.Put(element.GetAttribute("name"), option);
            }
        }

        private static unsafe string ValueText(int type, object value)
        {
            if (type == EngineOptions.TypeName)
            {
                IntPtr name = value is IntPtr ? (IntPtr)value : IntPtr.Zero;
                return name == IntPtr.Zero ? string.Empty
                    : new LcUName(new NWInit(name.ToPointer(), NWInit.EPtrType.eDOES_NOT_OWN, null)).GetName();
            }
            if (value is double)
                return ((double)value).ToString("R", CultureInfo.InvariantCulture);
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static unsafe object ParseValue(int type, string text)
        {
            switch (type)
            {
                case EngineOptions.TypeFloat:
                case EngineOptions.TypeLinearFloat:
                case EngineOptions.TypeAngularFloat:
                    return double.Parse(text, CultureInfo.InvariantCulture);
                case EngineOptions.TypeInt32: return int.Parse(text, CultureInfo.InvariantCulture);
                case EngineOptions.TypeBoolean: return bool.Parse(text);
                case EngineOptions.TypeTime: return long.Parse(text, CultureInfo.InvariantCulture);
                case EngineOptions.TypeName:
                    IntPtr ansi = Marshal.StringToHGlobalAnsi(text);
                    try
                    {
                        return (IntPtr)LcUNameWrapper.CreateLcUName(0, (sbyte*)ansi.ToPointer());
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(ansi);
                    }
            }
            return text;
        }
    }
}
