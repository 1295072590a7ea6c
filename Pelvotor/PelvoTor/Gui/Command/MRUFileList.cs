/*
 * Keeps one shared list of recent file paths, newest first and capped at MaxLength, and mirrors it
 * to registry values named "File1", "File2" and so on. Add moves a path to the front, trims the
 * overflow and rewrites the registry. The CollectionBase hooks raise Updated on each insert and
 * removal. InitFromRegistry reloads the list from those values.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace PelvoTor.Gui.Command
{
   public class MRUFileList : CollectionBase
   {
        /// <summary>
        /// Created lazily by GetMRUFileList; the private constructor leaves no other way to get an
        /// instance.
        /// </summary>
        private static MRUFileList recentFiles = null;

        public event EventHandler Updated;
       
        private int maxFiles = 4;
        private string regSection = "Recent File List";
        private string regKeyPrepend = "File";
        /// <summary>
        /// A slot's key is regKeyPrepend plus (slot + regFirstFileNumber), so slot 0 is stored as
        /// "File1".
        /// </summary>
        private int regFirstFileNumber = 1;

        private MRUFileList()
        {
        }

        public static MRUFileList GetMRUFileList()
        {
            if (recentFiles == null)
                recentFiles = new MRUFileList();
            return recentFiles;
        }

        public static void InitFromRegistry()
        {
            MRUFileList list = GetMRUFileList();
            list.ReadFromRegistry();
        }

        public int MaxLength
        {
            get {
                return maxFiles;
            }
            // Shrinking drops entries from the end, which are the oldest. With six entries,
            // setting 4 removes index 4 twice. The registry is not rewritten here.
            set 
            {
              maxFiles = value;
              while (this.Count > maxFiles)
                  RemoveAt(maxFiles);
            }

        }

        // Fires the Updated event
        private void Notify()
        {
            if (Updated != null)
                Updated(this, new EventArgs());
        }

        public string this[int index]
        {
            get { return (string) List[index]; }
        }

        public void Add( string filepath )
        {
            this.Insert( 0, filepath );
        }

        public int IndexOf(string value)
        {
            return List.IndexOf(value);
        }
        
        /// <summary>
        /// An existing copy is removed first, so a path moves rather than repeats. For [a,b,c,d],
        /// Add(c) gives [c,a,b,d]. Add(e) gives [e,a,b,c,d], then index 4 is dropped, leaving
        /// [e,a,b,c]. One Add can raise Updated up to three times.
        /// </summary>
        private void Insert(int index, string value)
        {
            if (List.Contains(value))
            {
                Remove(value);
            }
            
            List.Insert(index, value);

            if (List.Count > MaxLength)
            {
                List.RemoveAt(MaxLength);
            }
            this.WriteToRegistry();
        }

        public void Remove(string value)
        {
            List.Remove(value);
        }

        public bool Contains(string value)
        {
            return List.Contains(value);
        }

        /// <summary>
        /// CollectionBase calls this before the item is stored, so Updated handlers see the list as
        /// it was before the change.
        /// </summary>
        protected override void OnInsert(int index, Object value)
        {
            if (value.GetType() != System.Type.GetType( "System.String"))
                throw new ArgumentException("value must be a String.", "value");
            
            Notify();
        }

        protected override void OnRemove(int index, Object value )
        {
            if (value.GetType() != System.Type.GetType( "System.String" ))
                throw new ArgumentException("value must be a String." ,"value");

            Notify();
        }

        protected override void OnSet(int index, Object oldValue, Object newValue)
        {
            if (newValue.GetType() != System.Type.GetType( "System.String" ))
                throw new ArgumentException("newValue must be a String.", "newValue");
            
            Notify();
        }

        protected override void OnValidate(Object value) 
        {
            if (value.GetType() != System.Type.GetType( "System.String") )
                throw new ArgumentException("value must be a String.");
        }

        /// <summary>
        /// Every slot up to MaxLength is written, and unused ones get an empty string, so entries
        /// from a longer earlier list are blanked.
        /// </summary>
        protected void WriteToRegistry()
        {
            for (int i=0 ; i != MaxLength ; i++)
            {
                string path = "";
                if (i < List.Count)
                    path = (string)List[i]; 

                string index = regKeyPrepend + (i + regFirstFileNumber);
                PelvoTor.clr.LcUSysRegistry.SetWideString(regSection, index, path);
            }
        }

        /// <summary>
        /// Reading stops at the first empty slot, so paths stored after a gap are not loaded. Each
        /// path added fires Updated.
        /// </summary>
        protected void ReadFromRegistry()
        {
            this.List.Clear();
            for (int i=0 ; i < MaxLength ; i++)
            {
                string path = "";
                string index = regKeyPrepend + (i + regFirstFileNumber);
                PelvoTor.clr.LcUSysRegistry.GetWideString(regSection, 
                    index, "", out path);
                if (string.IsNullOrEmpty(path))
                {
                    return;
                }
				this.List.Add(path);
            }
        }
      
   }
}
