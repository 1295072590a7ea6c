// Engine stand-in: the native resource store behind 036's LcUResource and LcUResourceSectionHandle:
// the resource directories (user, then install), resource sections (the files of a sub-directory of
// those directories) and resource strings. Strings are added from string files (.txt, one
// `name=value` a line, `#` or `;` starting a comment, as resgen's text format) and found by name.
// The user directory is the PELVOTOR_USER_DATA_DIR environment variable when set, else the user's
// application data directory + "Pelvotor"; the install directory is the program's own directory.
// The engine's own strings are the string files of the Strings section, read before the first look-up.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

internal sealed class EngineResourceSection
{
    public readonly List<string> Entries = new List<string>();
    public int Index;
}

internal static unsafe class EngineResources
{
    private static readonly Dictionary<string, string> s_strings = new Dictionary<string, string>();
    private static readonly Dictionary<string, IntPtr> s_chars = new Dictionary<string, IntPtr>();

    static EngineResources()
    {
        AddStrings("Strings", null);
    }

    public static string Find(string name)
    {
        string value;
        lock (s_strings)
            return name != null && s_strings.TryGetValue(name, out value) ? value : null;
    }

    // Native strings live as long as the process, as the engine's resource strings do.
    public static char* Chars(string text)
    {
        lock (s_chars)
        {
            IntPtr p;
            if (!s_chars.TryGetValue(text, out p))
            {
                p = Marshal.StringToHGlobalUni(text);
                s_chars[text] = p;
            }
            return (char*)p;
        }
    }

    public static string SearchDir(int which)
    {
        switch (which)
        {
            case 0: // eDIR_USER
                string user = Environment.GetEnvironmentVariable("PELVOTOR_USER_DATA_DIR");
                return !string.IsNullOrEmpty(user) ? user
                    : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Pelvotor");
            case 4: // eDIR_APP
            case 5: // eDIR_INSTALL
                return Path.GetDirectoryName(new Uri(typeof(EngineResources).Assembly.CodeBase).LocalPath); // the program's own place, also when loaded from a shadow copy
        }
        return "";
    }

    private static IEnumerable<string> Directories(string subdir)
    {
        var seen = new HashSet<string>();
        foreach (int which in new[] { 0, 1, 2, 3, 4, 5 })
        {
            string root = SearchDir(which);
            if (string.IsNullOrEmpty(root))
                continue;
            string dir = string.IsNullOrEmpty(subdir) ? root : Path.Combine(root, subdir.Replace('\\', Path.DirectorySeparatorChar));
            if (seen.Add(Path.GetFullPath(dir)) && Directory.Exists(dir))
                yield return dir;
        }
    }

    // The files of a section, a file name found in an earlier directory hiding later ones; null when
    // no directory holds the section.
    public static EngineResourceSection OpenSection(string subdir)
    {
        EngineResourceSection section = null;
        var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (string dir in Directories(subdir))
        {
            if (section == null)
                section = new EngineResourceSection();
            foreach (string file in Directory.GetFiles(dir))
                if (names.Add(Path.GetFileName(file)))
                    section.Entries.Add(file);
        }
        return section;
    }

    // The first file name in subdir of the resource directories.
    public static string FindDataFile(string subdir, string name)
    {
        if (string.IsNullOrEmpty(name))
            return null;
        foreach (string dir in Directories(subdir))
        {
            string file = Path.Combine(dir, name.Replace('\\', Path.DirectorySeparatorChar));
            if (File.Exists(file))
                return file;
        }
        return null;
    }

    // Adds the strings of the string file(s) at path (path.txt, or the .txt files of the directory
    // path), each name under prefix. Relative paths are looked up in the resource directories.
    public static bool AddStrings(string path, string prefix)
    {
        if (string.IsNullOrEmpty(path))
            return false;
        path = path.Replace('\\', Path.DirectorySeparatorChar);
        var candidates = new List<string>();
        if (Path.IsPathRooted(path))
            candidates.Add(path);
        else
            foreach (int which in new[] { 0, 1, 2, 3, 4, 5 })
            {
                string root = SearchDir(which);
                if (!string.IsNullOrEmpty(root))
                    candidates.Add(Path.Combine(root, path));
            }
        bool found = false;
        foreach (string candidate in candidates)
        {
            var files = new List<string>();
            if (Directory.Exists(candidate))
                files.AddRange(Directory.GetFiles(candidate, "*.txt"));
            else if (File.Exists(candidate + ".txt"))
                files.Add(candidate + ".txt");
            foreach (string file in files)
            {
                found = true;
                foreach (string line in File.ReadAllLines(file))
                {
                    string text = line.Trim();
                    int eq = text.IndexOf('=');
                    if (text.Length == 0 || text[0] == '#' || text[0] == ';' || eq <= 0)
                        continue;
                    lock (s_strings)
                        s_strings[(prefix ?? "") + text.Substring(0, eq).Trim()] = text.Substring(eq + 1).Trim();
                }
            }
        }
        return found;
    }
}
