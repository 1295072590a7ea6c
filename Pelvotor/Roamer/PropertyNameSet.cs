/*
 * Keeps named property filters, each stored as one XML file. A filter lists explicit
 * category/property pairs and whole categories. XmlSerializer maps files to plain serialisation
 * classes, and their entries are turned into NamedConstant objects in two lists. A store singleton
 * is created on first access to Instance; it scans the property set resource folder, keeps the
 * loaded sets in a list, saves a set's file when it is added, deletes it when removed, and raises
 * a change event each time. The abstract base class chooses file names and read-only status from
 * the search directory an item came from. Terminate disposes the native handles held by each set
 * in the store.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Serial = Autodesk.Pelvotor.Roamer.Serialisation;

namespace Autodesk.Pelvotor.Roamer
{
    using PelvoTor.clr;
    /// <summary>
    /// A category/property pair used as one explicit filter entry.
    /// </summary>
    public class PropertyName : IEquatable<PropertyName>
    {
        public NamedConstant Category { get; set; }
        public NamedConstant Property { get; set; }
        public PropertyName()
        { }
        public PropertyName(NamedConstant category, NamedConstant property)
        {
            Category = category;
            Property = property;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PropertyName);
        }

        public bool Equals(PropertyName other)
        {
            if (other == null)
            {
                return false;
            }
            // Both members are compared through NativeHandle's == operator, not through UserEquals
            // as the filter methods of PropertyNameSet do.
            return (NativeHandle)Category == other.Category && (NativeHandle)Property == other.Property;
        }

        public override int GetHashCode()
        {
            // Combines the two hashes with bitwise OR; throws NullReferenceException when either
            // member is null, which is how the parameterless constructor leaves them.
            return Category.GetHashCode() | Property.GetHashCode();
        }
    }

    public class NamedConstantHelper
    {
        /// <summary>
        /// Returns null for any element whose local name is not "name"; for a "name" element, a
        /// missing "internal" attribute throws NullReferenceException.
        /// </summary>
        public static NamedConstant ReadXml(System.Xml.XmlNode node)
        {
            if (node.LocalName == "name")
            {
                var internal_name = node.Attributes["internal"].Value;
                var display_name = node.InnerText;
                return new NamedConstant(internal_name, display_name);
            }
            return null;
        }
    }


    public class PropertyNameSet : SingleFilePersistedItem, IDisposable
    {
        /// <summary>
        /// Used both as the sub folder for saving and as the resource section name that
        /// PropertyNameSetStore.LoadAll scans.
        /// </summary>
        public static string PropertySetsDirectory = "PropertySets";

        protected override string ItemType()
        {
            return "property set";
        }

        protected override string SubFolder()
        {
            return PropertySetsDirectory;
        }

        /// <summary>
        /// Reached from the base loading constructor. DTD processing is prohibited and no resolver
        /// is set, so the reader will not fetch external entities.
        /// </summary>
        protected override void LoadFromXml(string filename)
        {
            var xmlSerializer = new XmlSerializer(typeof(global::Autodesk.Pelvotor.Roamer.Serialisation.PropertySet));
            var readerSettings = new System.Xml.XmlReaderSettings { DtdProcessing = System.Xml.DtdProcessing.Prohibit, XmlResolver = null };
            Serial.PropertySet set;
            using (var fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read))
            using (var reader = System.Xml.XmlReader.Create(fileStream, readerSettings))
            {
                set = (Serial.PropertySet)xmlSerializer.Deserialize(reader);
            }

            Name = set.Name;

            // Entries without a category are skipped. With a property, an entry becomes an
            // explicit pair; without one, it marks its whole category. For example, entries (Item,
            // Name) and (Geometry, null) give one explicit pair plus Geometry as an implicit
            // category.
            foreach (var entry in set.Entries)
            {
                if (entry.Category == null)
                    continue;

                if (entry.Property != null)
                {
                    ExplicitProperties.Add(new PropertyName(entry.Category.ToNamedConstant(), entry.Property.ToNamedConstant()));
                }
                else
                {
                    ImplicitCategories.Add(entry.Category.ToNamedConstant());
                }                
            }            
        }

        /// <summary>
        /// Writes to the Filename property rather than the parameter; Save passes that same value.
        /// </summary>
        protected override void SaveToXml(string filename)
        {
            var set = new global::Autodesk.Pelvotor.Roamer.Serialisation.PropertySet();
            set.Name = Name;
            foreach (var prop in ExplicitProperties)
            {
                set.Entries.Add(new Serial.Entry(
                    new Serial.NamedConstant(prop.Category),
                    new Serial.NamedConstant(prop.Property)));
            }
            // Whole categories are written with a null property, which LoadFromXml reads back into
            // ImplicitCategories.
            foreach (var category in ImplicitCategories)
            {
                set.Entries.Add(new Serial.Entry(new Serial.NamedConstant(category),null));
            }            

            var xmlSerializer = new XmlSerializer(typeof(Serial.PropertySet));
            Directory.CreateDirectory(Path.GetDirectoryName(Filename));
            // FileMode.Create truncates an existing file, so the set's file is replaced in full.
            using (var fileStream = new FileStream(Filename, FileMode.Create, FileAccess.Write))
            {
                xmlSerializer.Serialize(fileStream, set);
            }
        }

        private bool disposedValue;

        /// <summary>
        /// Pairs that match only their exact category and property.
        /// </summary>
        public List<PropertyName> ExplicitProperties { get; private set; } = new List<PropertyName>();
        /// <summary>
        /// Categories in which every property passes the filter.
        /// </summary>
        public List<NamedConstant> ImplicitCategories { get; private set; } = new List<NamedConstant>();

        public PropertyNameSet() { }

        /// <summary>
        /// The base constructor calls LoadFromXml before this body runs. C# runs the list field
        /// initializers first, so both lists exist by then. Load errors propagate to the caller,
        /// which is LoadFrom.
        /// </summary>
        private PropertyNameSet(string filename, LcUResourceSearchDir source) : base(filename, source)
        {
        }

        /// <summary>
        /// Creates an empty, writable set (Source 0) with no file until Save generates one.
        /// </summary>
        public PropertyNameSet(string name) : base(name)
        {
        }

        /// <summary>
        /// True when the category is listed whole or when any explicit pair uses it; comparisons
        /// use UserEquals.
        /// </summary>
        public bool FilterContainsCategory(NamedConstant category)
        {
            if (ImplicitCategories.Any(c => category.UserEquals(c)))
            {
                return true;
            }

            return ExplicitProperties.Any(name => category.UserEquals(name.Category));            
        }

        public bool FilterContainsProperty(PropertyName property)
        {
            return FilterContainsProperty(property.Category, property.Property);
        }

        /// <summary>
        /// A category listed whole accepts any property. For example, with Geometry implicit,
        /// (Geometry, Color) passes even if no explicit pair names Color.
        /// </summary>
        public bool FilterContainsProperty(NamedConstant category, NamedConstant property)
        {
            if (ImplicitCategories.Any(c => category.UserEquals(c)))
            {
                return true;
            }
            return ExplicitProperties.Any(name => category.UserEquals(name.Category) && property.UserEquals(name.Property));            
        }

        /// <summary>
        /// Turns any load exception into a logged message and a null result, so one bad file does
        /// not stop the store scan.
        /// </summary>
        public static PropertyNameSet LoadFrom(string filename, LcUResourceSearchDir source)
        {
            try
            {
                return new PropertyNameSet(filename, source);
            }
            catch (Exception ex)
            {
                LcUError.LogWideString($"{filename}: Failed to load property set: {ex.Message}\n");
                return null;
            }            
        }

        /// <summary>
        /// Disposes the native handle behind each NamedConstant held in both lists, then clears the
        /// lists. The disposedValue flag makes later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // dispose managed state (managed objects)

                    foreach (var category in ImplicitCategories)
                    {
                        ((NativeHandle)category).Dispose();
                    }
                    foreach (var property in ExplicitProperties)
                    {
                        ((NativeHandle)property.Category).Dispose();
                        ((NativeHandle)property.Property).Dispose();
                    }
                    ImplicitCategories.Clear();
                    ExplicitProperties.Clear();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }     
    }    

    /// <summary>
    /// Lazily created singleton holding all known sets. Access Instance to load them and Terminate
    /// to release them.
    /// </summary>
    public class PropertyNameSetStore
    {
        private static PropertyNameSetStore m_instance;

        public static PropertyNameSetStore Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new PropertyNameSetStore();
                }
                return m_instance;
            }
        }

        private List<PropertyNameSet> m_named_sets;

        public IEnumerable<PropertyNameSet> NamedSets
        {
            get
            {
                return m_named_sets;
            }
        }

        /// <summary>
        /// Loading happens once here, on first Instance access.
        /// </summary>
        private PropertyNameSetStore()
        {
            m_named_sets = new List<PropertyNameSet>();
            LoadAll();
        }

        /// <summary>
        /// Walks every file found in the property set section. A single file that fails to load is
        /// dropped inside LoadFrom. An exception from the enumeration itself ends the scan
        /// silently, keeping the sets already added.
        /// </summary>
        private void LoadAll()
        {
            LcUResourceSectionHandle section = null;
            try
            {                
                // find all the property set files
                section = LcUResource.OpenSection(PropertyNameSet.PropertySetsDirectory, (uint)LcUResource.FindFlag.eFIND_ALL);
                while (section.IsValid())
                {
                    section.GetFullNameW(out var filename);
                    // The search dir is kept on the set, so IsReadOnly can tell later whether the
                    // set may be saved.
                    var set = PropertyNameSet.LoadFrom(filename, section.GetCurrentSearchDir());
                    if (set != null)
                    {
                        m_named_sets.Add(set);
                    }

                    // move to the next
                    section.Next();                    
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs even when an exception ended the scan, so the section is closed on every
                // path.
                LcUResource.CloseSection(section);
            }
        }

        /// <summary>
        /// Saving is skipped for read-only sets, but they are still added to the list and the event
        /// is still raised.
        /// </summary>
        public void Add(PropertyNameSet set)
        {
            m_named_sets.Add(set);
            set.Save();
            RaiseChangeEvent();
        }
        /// <summary>
        /// Deletes the set's file if it has one. The set is not disposed here, so its native
        /// handles stay alive.
        /// </summary>
        public void Remove(PropertyNameSet set)
        {
            m_named_sets.Remove(set);
            set.Delete();
            RaiseChangeEvent();
        }

        public event EventHandler NamedSetsChanged;

        public void RaiseChangeEvent()
        {
            // Subscribers receive null instead of an EventArgs instance.
            NamedSetsChanged?.Invoke(this, null);
        }

        /// <summary>
        /// Disposes each held set and drops the instance; the next Instance access creates a new
        /// store and rescans the files.
        /// </summary>
        public static void Terminate()
        {
            if (m_instance != null)
            {
                foreach (var set in m_instance.m_named_sets)
                {
                    set.Dispose();
                }

                m_instance = null;
            }            
        }
    }

    ///<summary>
    /// Encapsulating an item that stores its content in an XML file
    /// <see cref="Autodesk.Pelvotor.Roamer.PropertyNameSet"/>
    /// <see cref="Autodesk.Pelvotor.Roamer.NamedView"/>
    ///</summary>
    public abstract class SingleFilePersistedItem
    {
        /// <summary>
        /// Load the item from xml
        /// </summary>
        /// <param name="filename">The filename of the xml</param>
        protected abstract void LoadFromXml(string filename);

        /// <summary>
        /// Save the item to xml file. Should create the folder if it does not exist.
        /// </summary>
        /// <param name="filename">The filename of the xml to write</param>
        protected abstract void SaveToXml(string filename);
        
        /// <summary>
        /// A string to refer to this type in error cases.
        /// </summary>
        /// <returns>Name of item type</returns>
        protected abstract string ItemType();

        /// <summary>
        /// Return a folder within the tools data search paths
        /// </summary>
        /// <returns>Name of a sub folder (can be null)</returns>
        protected abstract string SubFolder();

        /// <summary>
        /// Where was this set loaded from, and thus where should it be saved back to?
        /// </summary>
        LcUResourceSearchDir Source { get; set; }

        ///<summary>
        /// The filename the set is saved in.
        ///</summary>
        public string Filename { get; protected set; }

        ///<summary>
        /// The visible name of the set. Same as the visible name within the opened PropertyNameSet.
        ///</summary>
        public string Name { get; protected set; }

        /// <summary>
        /// Only items whose Source is 0 are writable. Sets built from a name have Source 0; loaded
        /// sets take the search dir they were found in.
        /// </summary>
        public bool IsReadOnly { get => Source != 0; }

        protected SingleFilePersistedItem() { }
        protected SingleFilePersistedItem(string name)
        {
            Name = name;
            Source = 0;
        }

        /// <summary>
        /// Calls the derived LoadFromXml from the constructor, before derived constructor bodies
        /// have run.
        /// </summary>
        protected SingleFilePersistedItem(string filename, LcUResourceSearchDir source)
        {
            Source = source;
            Filename = filename;

            LoadFromXml(filename);
        }

        /// <summary>
        /// Does nothing for read-only items. A new, different name deletes the old file and clears
        /// Filename. A missing filename is then generated and the XML written. For example,
        /// renaming "A" to "B" deletes A.xml and writes B.xml, or B_1.xml if B.xml exists.
        /// </summary>
        public void Save(string new_name = null)
        {
            try
            { 
                if (IsReadOnly)
                {
                    return;
                }                

                if (new_name != null)
                {
                    // Passing the current name again keeps the existing file and simply overwrites
                    // it.
                    if (!string.IsNullOrEmpty(Filename) && Name != new_name)
                    {
                        //delete the file as we have changed the name
                        File.Delete(Filename);
                        Filename = null;
                    }
                    Name = new_name;
                }
                // resolve the filename
                if (string.IsNullOrEmpty(Filename))
                {
                    // resolve a filename
                    Filename = GenerateFilename();
                    // GenerateFilename returns null once all 100 candidate names are taken.
                    if (string.IsNullOrEmpty(Filename))
                        throw new Exception("Unable to come up with a unique filename for item");
                }

                SaveToXml(Filename);
            }
            catch (Exception ex)
            {
                // Failures are logged, not rethrown, so callers cannot tell whether the save
                // succeeded.
                LcUError.LogWideString($"{Filename}: Failed to save {ItemType()}: {ex.Message}\n");
            }
        }

        /// <summary>
        /// Replaces each character the platform forbids in file names with '_'. For example,
        /// "Walls/Doors" becomes "Walls_Doors".
        /// </summary>
        protected string MakeSafeFilename(string name)
        {
            var invalids = Path.GetInvalidFileNameChars();
            foreach (var c in invalids)
            {
                name = name.Replace(c, '_');
            }
            
            return name;
        }

        /// <summary>
        /// Tries name.xml, then name_1.xml up to name_99.xml, under the search dir for Source and
        /// the item's sub folder. It returns the first path not yet on disk, or null after 100
        /// tries.
        /// </summary>
        protected string GenerateFilename()
        {
            var safe_name = MakeSafeFilename(Name);

            string vd_folder = LcUResource.GetDataSearchDir(Source);
            for (var i = 0; i < 100; i++)
            {
                var postfix = "";
                if (i >= 1)
                {
                    postfix = "_" + i.ToString();
                }
                string dir = Path.Combine(vd_folder, SubFolder(), safe_name + postfix + ".xml");                
                if (!File.Exists(dir))
                {
                    return dir;
                }
            }
            return null;
        }

        /// <summary>
        /// Items with no filename, such as unsaved new sets, have nothing to delete and return at
        /// once.
        /// </summary>
        public void Delete()
        {
            try
            {                
                if (string.IsNullOrEmpty(Filename))
                {
                    return;
                }
                File.Delete(Filename);
            }
            catch (Exception ex)
            {
                // The message says property set even for other item types.
                LcUError.LogWideString($"{Filename}: Failed to delete property set: {ex.Message}\n");
            }            
        }
    }
}

/// <summary>
///  Classes for serialisation of the persisted xml format
/// </summary>
namespace Autodesk.Pelvotor.Roamer.Serialisation
{
    /// <summary>
    /// XML form of a NamedConstant: the internal name is the "Internal" attribute and the display
    /// name is the element text.
    /// </summary>
    public class NamedConstant
    {
        [XmlAttribute("Internal")]
        public string InternalName;
        [XmlText()]
        public string DisplayName;
        public NamedConstant()
        {
        }
        public NamedConstant(global::Autodesk.Pelvotor.Api.NamedConstant name)
        {
            InternalName = name.Name;
            DisplayName = name.DisplayName;
        }

        public global::Autodesk.Pelvotor.Api.NamedConstant ToNamedConstant()
        {
            return new global::Autodesk.Pelvotor.Api.NamedConstant(InternalName, DisplayName);
        }
    }

    /// <summary>
    /// Writes VariantData as a typed element inside the serializer's wrapper element, with unit
    /// attributes for some types.
    /// </summary>
    public class VariantData : IXmlSerializable
    {
        public global::Autodesk.Pelvotor.Api.VariantData Data;

        public VariantData()
        {
            Data = new global::Autodesk.Pelvotor.Api.VariantData();
            Units = default(global::Autodesk.Pelvotor.Api.Units);
        }

        public VariantData(global::Autodesk.Pelvotor.Api.VariantData data, global::Autodesk.Pelvotor.Api.Units units)
        {
            Data = data;
            Units = units;
        }

        public global::Autodesk.Pelvotor.Api.Units Units { get; set; }

        public void FromVariantData(global::Autodesk.Pelvotor.Api.VariantData data, global::Autodesk.Pelvotor.Api.Units units)
        {
            Data = data;
            Units = units;
        }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Moves to the VariantData element and collects its type attribute and UnitsId. It reads
        /// the text content, then consumes the wrapper's end tag. Units stay at their default when
        /// UnitsId is absent.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            var units = default(global::Autodesk.Pelvotor.Api.Units);

            reader.ReadToFollowing(global::Autodesk.Pelvotor.Api.VariantData.ElementName());
            string typeText = "";
            for (var i = 0; i < reader.AttributeCount; i++)
            {
                reader.MoveToAttribute(i);
                if (reader.Name == global::Autodesk.Pelvotor.Api.VariantData.XmlAttribName())
                {
                    typeText = reader.Value;
                }

                if (reader.Name == "UnitsId")
                {
                    // int.Parse throws FormatException if UnitsId is not an integer.
                    units = (global::Autodesk.Pelvotor.Api.Units)int.Parse(reader.Value);
                }
            }

            // Attribute iteration left the reader on an attribute node; reading element content
            // needs it back on the element.
            reader.MoveToElement();// move back to the element (not the attribute node)
            var text = reader.ReadElementContentAsString();

            // ReadElementContentAsString already consumed the inner element, so this consumes the
            // end tag of the wrapper that IXmlSerializable owns.
            reader.ReadEndElement();

            Data = global::Autodesk.Pelvotor.Api.VariantData.ReadFromXml(typeText, text, true);
            Units = units;
        }

        /// <summary>
        /// Units are written only for length, area and volume values. Angles are always tagged as
        /// degrees, whatever Units holds, and other types get no unit attributes.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement(global::Autodesk.Pelvotor.Api.VariantData.ElementName());
            Data.XmlAttribValue(out var type_txt);
            writer.WriteAttributeString(global::Autodesk.Pelvotor.Api.VariantData.XmlAttribName(), type_txt);
            //units
            if ((Data.DataType == global::Autodesk.Pelvotor.Api.VariantDataType.DoubleLength) ||
                (Data.DataType == global::Autodesk.Pelvotor.Api.VariantDataType.DoubleArea) ||
                (Data.DataType == global::Autodesk.Pelvotor.Api.VariantDataType.DoubleVolume))
            {
                writer.WriteAttributeString("Units", Units.ToString());
                writer.WriteAttributeString("UnitsId", ((int)Units).ToString());
            }
            else if (Data.DataType == global::Autodesk.Pelvotor.Api.VariantDataType.DoubleAngle)
            {
                // UnitsId here is the degrees value from the angular enum, while ReadXml casts
                // every UnitsId to Units.
                writer.WriteAttributeString("Units", LcOaUnitAngular.eDEGREES.ToString());
                writer.WriteAttributeString("UnitsId", ((int)LcOaUnitAngular.eDEGREES).ToString());
            }
            Data.XmlElementContent(out var content, true);
            writer.WriteString(content);
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// One serialised filter entry; a null Property stands for the whole category.
    /// </summary>
    public class Entry
    {
        public NamedConstant Category = null;
        public NamedConstant Property = null;

        public Entry()
        { }

        public Entry(NamedConstant cat, NamedConstant prop)
        {
            Category = cat;
            Property = prop;
        }
    }

    /// <summary>
    /// Root object of a property set file: the set name as an attribute plus its entries.
    /// </summary>
    public class PropertySet
    {
        [XmlAttribute()]
        public string Name = null;
        public List<Entry> Entries = new List<Entry>();
        public PropertySet()
        { }

    }
}
