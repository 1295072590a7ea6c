/*
 * Tracks recently used file names, newest first, capped at MaxLength (eight by default), with a
 * pinned flag for each name. The list is mirrored into the "Recent File List" registry section
 * through LcURegistry. A CaseInsensitiveList holds the order, and a dictionary with the same
 * case-insensitive comparison holds the flags; each name gets a flag entry when added or read.
 * InitFromRegistry loads the stored entries, and Add and SetIsPinned write the whole list back,
 * while RemoveAt, Clear and MaxLength change only memory.
 */
using Autodesk.Pelvotor.Api.Interop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Autodesk.Pelvotor.Gui.Command
{
    public class MRUFileList
    {
        public MRUFileList()
        {
        }

        public void InitFromRegistry()
        {
            ReadFromRegistry();
        }

        public int MaxLength 
        {
            get
            {
                return maxFiles;
            }
            // Rejects zero or negative values, then trims from the end: lowering 8 to 5 with 8
            // entries removes index 5 three times, dropping the entries that were at 5, 6 and 7.
            set 
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException("value", value, "MaxLength must be positive");
                }
                maxFiles = value;
                while (Count > maxFiles)
                {
                    this.RemoveAt(maxFiles);
                }
                return;
            }
        }

        /// <summary>
        /// Names not in the list are ignored; otherwise the flag is stored and the whole list is
        /// rewritten so the registry prefix matches.
        /// </summary>
        public void SetIsPinned(string value, bool isPinned)
        {
            if (m_list.Contains(value))
            {
                if (!m_pin_properties.ContainsKey(value))
                {
                    m_pin_properties.Add(value, isPinned);
                }
                else
                {
                    m_pin_properties[value] = isPinned;
                }

                WriteToRegistry();
            }
        }

        /// <summary>
        /// A listed name with no flag entry gets an unpinned entry here, so later flag lookups in
        /// Insert find it.
        /// </summary>
        public bool GetIsPinned(string value)
        {
            if (m_list.Contains(value))
            {
                if (!m_pin_properties.ContainsKey(value))
                {
                    m_pin_properties.Add(value, false);
                    return false;
                }
                else
                {
                    return m_pin_properties[value];
                }
            }
            return false;
        }

        /// <summary>
        /// Called only from Add, with index 0. A name already present, ignoring case, moves to the
        /// index and keeps its flag. A new name on a full list replaces the unpinned entry nearest
        /// the end, at or after the index. For example, with 8 entries where positions 7 and 6 are
        /// pinned, position 5 is removed and the new name goes in at 0. If every candidate is
        /// pinned, the name is not added and nothing is written.
        /// </summary>
        private void Insert(int index, string value)
        {
            if (index >= MaxLength)
            {
                throw new ArgumentOutOfRangeException("index", index, "Index must not be greater or equal to the max number of files");
            }
            if (m_list.Contains(value))
            {
                m_list.Remove(value);
                m_list.Insert(index, value);
            }
            else
            {
                if (m_list.Count == maxFiles)
                {
                    bool sucess = false;
                    for (int i = m_list.Count - 1; i >= index; i--)
                    {
                        String remString = m_list[i];
                        if (m_pin_properties[remString] == false)
                        {
                            m_list.RemoveAt(i);
                            m_pin_properties.Remove(remString);
                            m_list.Insert(index, value);
                            m_pin_properties.Add(value, false);
                            sucess = true;
                            break;
                        }
                    }
                    if (!sucess)
                    {
                        //Too many recent files, this will not be added to recents
                        return;
                    }
                }
                else
                {
                    m_list.Insert(index, value);
                    m_pin_properties.Add(value, false);
                }
            }
            // This guard keeps the list within MaxLength after an insert.
            if (m_list.Count > MaxLength)
            {
                m_list.RemoveAt(MaxLength);
            }
            WriteToRegistry();
            return;
        }

        /// <summary>
        /// Drops the name and its flag together; an index at or past Count throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void RemoveAt(int index)
        {
            if (m_list.Count > index)
            {
                string val = m_list[index];
                m_list.RemoveAt(index);
                bool res = m_pin_properties.Remove(val);
                return;
            }
            throw new ArgumentOutOfRangeException("index", index, "index is out of range");
        }

        public string GetAt(int index)
        {
            return m_list[index];
        }

        public int Count
        {
            get {
                return m_list.Count;
            }
        }

        public void Add(string val)
        {
            Insert(0, val);
        }

        public void Clear()
        {
            m_list.Clear();
            m_pin_properties.Clear();
        }

        /// <summary>
        /// Writes every slot from 0 to MaxLength - 1 under the key "File" plus the slot number
        /// counted from 1, so slot 0 is "File1". Each value carries a two-character prefix, "1 "
        /// for pinned and "0 " otherwise, so a pinned "C:\a.txt" is stored as "1 C:\a.txt". Slots
        /// past Count get an empty string, which overwrites any older entry there.
        /// </summary>
        private void WriteToRegistry()
        {
            for (int i = 0; i != MaxLength; ++i)
            {
                string val = "";
                if (i < m_list.Count)
                {
                    val = m_list[i];
                    if (m_pin_properties.ContainsKey(val))
                    {
                        if (m_pin_properties[val])
                        {
                            val = m_pin_flag + val;
                        }
                        else
                        {
                            val = m_unpin_flag + val;
                        }
                    }
                    else
                    {
                        val = m_unpin_flag + val;
                    }
                }
                string keyName = regKeyPrepend + (i + regFirstFileNumber).ToString();
                LcURegistry.SetString(regSection, keyName, val);
            }
        }

        /// <summary>
        /// Reading stops at the first empty slot. Values starting with "1 " load as pinned and
        /// values starting with "0 " load as unpinned, each with the prefix removed; any other
        /// value is kept whole as unpinned. A name that repeats, ignoring case, keeps only its
        /// first occurrence.
        /// </summary>
        private void ReadFromRegistry()
        {
            Clear();
            for (int i = 0; i < MaxLength; ++i)
            {
                string output;
                string keyName = regKeyPrepend + (i + regFirstFileNumber).ToString();
                LcURegistry.GetString(regSection, keyName, "", out output);
                if (string.IsNullOrEmpty(output))
                {
                    break;
                }
                else
                {
                    string head = output.Substring(0, 2);
                    if (head == m_pin_flag)
                    {
                        output = output.Substring(2);
                        if (!m_pin_properties.ContainsKey(output))
                        {
                            m_pin_properties.Add(output, true);
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else
                    {
                        if (head == m_unpin_flag)
                        {
                            output = output.Substring(2);
                        }
                        if (!m_pin_properties.ContainsKey(output))
                        {
                            m_pin_properties.Add(output, false);
                        }
                        else
                        {
                            continue;
                        }
                    }
                    m_list.Add(output);
                }
            }
        }

        /// <summary>
        /// Keys in this section are regKeyPrepend followed by a number that starts at
        /// regFirstFileNumber.
        /// </summary>
        private string regSection = "Recent File List";

        private string regKeyPrepend = "File";

        private int regFirstFileNumber = 1;

        private Dictionary<string, bool> m_pin_properties = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

        CaseInsensitiveList m_list = new CaseInsensitiveList();

        /// <summary>
        /// Both prefixes are two characters, the length that ReadFromRegistry strips.
        /// </summary>
        readonly string m_pin_flag = "1 ";

        readonly string m_unpin_flag = "0 ";

        private int maxFiles = 8;
    }
}
