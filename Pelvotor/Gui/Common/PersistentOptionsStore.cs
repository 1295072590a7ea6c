using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Autodesk.Pelvotor.Api.Interop;
using Microsoft.Win32;

namespace Autodesk.Pelvotor.Gui.Common
{
	/// <summary>
	/// A class that provides persistent data storage backed by the system registry
	/// </summary>
	public class PersistentOptionsStore
	{
		/// <summary>
		/// Opened writable and kept for the store's lifetime; every read and write goes through
		/// this key, and it is never disposed here.
		/// </summary>
		private RegistryKey m_key;

		/// <summary>
		/// Create a registry key
		/// </summary>
		private RegistryKey MakeKey(string section, RegistryKey parent = null)
		{
			if (parent != null)
			{
				return parent.CreateSubKey(section, true);
			}

			// Top-level sections live under the per-user application root, as Options\<section> in
			// the current-user hive. CreateSubKey opens the key if it already exists.
			var subpath = LcURegistry.GetUserRoot() + "\\Options\\" + section;
			return Registry.CurrentUser.CreateSubKey(subpath, true);
		}

		/// <summary>
		/// Create a new persistent options store with the specified section name
		/// </summary>
		public PersistentOptionsStore(string section)
		{
			m_key = MakeKey(section);
		}

		/// <summary>
		/// Create a new persistent options store as a subsection of an existing store
		/// </summary>
		private PersistentOptionsStore(PersistentOptionsStore parent, string section)
		{
			// A sub-section is a child registry key of the parent's key, so nested objects map to
			// nested keys.
			m_key = MakeKey(section, parent.m_key);
		}

		/// <summary>
		/// Create a new sub-section of this options store with the specified section name.
		/// </summary>
		public PersistentOptionsStore SubSection(string section)
		{
			return new PersistentOptionsStore(this, section);
		}

		/// <summary>
		/// Read a boolean value from the options store.
		/// </summary>
		/// <param name="name">The name of the value</param>
		/// <param name="default_value">Value to return if no setting has been specified</param>
		public bool ReadBool(string name, bool default_value = false)
		{
			// The stored value is cast straight to int, so a value written as any other registry
			// type throws InvalidCastException. Any nonzero integer reads as true.
			var value = (int) m_key.GetValue(name, default_value ? 1 : 0);
			return value != 0;
		}

		/// <summary>
		/// Write a boolean value to the options store
		/// </summary>
		public void WriteBool(string name, bool value)
		{
			m_key.SetValue(name, value ? 1 : 0);
		}

		/// <summary>
		/// Read a string value from the options store
		/// </summary>
		/// <param name="name">The name of the value to store</param>
		/// <param name="default_value">Value to return if no setting has been specified</param>
		public string ReadString(string name, string default_value = null)
		{
			var value = (string) m_key.GetValue(name, default_value);
			return value;
		}

		/// <summary>
		/// Write a string value to the options store
		/// </summary>
		public void WriteString(string name, string value)
		{
			m_key.SetValue(name, value);
		}

		/// <summary>
		/// Read an integer value from the options store
		/// </summary>
		/// <param name="name">The name of the value to read</param>
		/// <param name="default_value">Value to return if no setting has been specified</param>
		public int ReadInt32(string name, int default_value = 0)
		{
			// Same cast rule as ReadBool: a value stored as a string or other non-DWORD type
			// throws here.
			var value = (int) m_key.GetValue(name, default_value);
			return value;
		}

		/// <summary>
		/// Write an integer to the options store
		/// </summary>
		public void WriteInt32(string name, int value)
		{
			m_key.SetValue(name, value);
		}

		/// <summary>
		/// Read a floating-point value from the options store
		/// </summary>
		/// <param name="name">The name of the value to read</param>
		/// <param name="default_value">Value to return if no setting has been specified</param>
		public float ReadFloat(string name, float default_value = 0)
		{
			// Floats are stored as strings formatted with the current culture, so a value written
			// under one decimal separator may not parse under another.
			var default_str = default_value.ToString();
			var value = (string) m_key.GetValue(name, default_str);
			var fvalue = 0.0f;
			// On a parse failure fvalue is left at 0, not at default_value, so a malformed stored
			// string silently reads as zero.
			float.TryParse(value, out fvalue);
			return fvalue;
		}

		/// <summary>
		/// Write a floating-point value to the options store
		/// </summary>
		public void WriteFloat(string name, float value)
		{
			m_key.SetValue(name, value.ToString());
		}

		/// <summary>
		/// Read a double value from the options store
		/// </summary>
		/// <param name="name">The name of the value to read</param>
		/// <param name="default_value">Value to return if no setting has been specified</param>
		public double ReadDouble(string name, double default_value = 0)
		{
			var default_str = default_value.ToString();
			var value = (string) m_key.GetValue(name, default_str);
			var fvalue = 0.0;
			// As with ReadFloat, an unparseable stored string yields 0 rather than the supplied
			// default.
			double.TryParse(value, out fvalue);
			return fvalue;
		}

		/// <summary>
		/// Write a double value to the options store
		/// </summary>
		public void WriteDouble(string name, double value)
		{
			m_key.SetValue(name, value.ToString());
		}

		/// <summary>
		/// Write a list of strings to the options store
		/// </summary>
		public void WriteStringList(string name, IList<string> items)
		{
			// The old list subkey is removed first so a shorter list leaves no stale items behind;
			// false means no error if it is absent. An empty list therefore leaves no subkey at
			// all.
			m_key.DeleteSubKey(name, false);

			if (items.Count > 0)
			{
				var subkey = m_key.CreateSubKey(name, true);

				// Item names are one-based: Item1, Item2, and so on.
				int index = 1;
				foreach (string item in items)
				{
					var itemName = "Item" + index.ToString();
					subkey.SetValue(itemName, item);
					++index;
				}
			}
		}

		/// <summary>
		/// Read a list of strings from the options store
		/// </summary>
		public List<string> ReadStringList(string name)
		{
			var items = new List<string>();

			var key = m_key.OpenSubKey(name);
			if (key != null)
			{
				// Items come back in the order the registry enumerates value names, not sorted by
				// the Item number, and every value must be a string or the cast throws.
				var itemNames = key.GetValueNames();
				foreach (string itemName in itemNames)
				{
					items.Add((string) key.GetValue(itemName));
				}
			}

			return items;
		}

		/// <summary>
		/// Read all data-contract properties of an object from the options store.
		/// </summary>
		/// <remarks>The object must be a .Net class with properties marked up with
		/// the DataMember attribute.</remarks>
		public void ReadObject(object obj)
		{
			var properties = obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
				.Where(prop => prop.GetCustomAttribute<DataMemberAttribute>() != null);

			foreach (var property in properties)
			{
				ReadProperty(obj, property);
			}
		}

		private void ReadProperty(object obj, PropertyInfo prop)
		{
			var type = prop.PropertyType;
			// String is a reference type, so the string test inside this value-type branch never
			// matches; strings are handled after it.
			if (type.IsValueType)
			{
				if (type == typeof(bool))
				{
					prop.SetValue(obj, ReadBool(prop.Name, (bool) prop.GetValue(obj)));
					return;
				}
				else if (type == typeof(string))
				{
					// Unreachable for the reason noted above; string properties are read by the
					// check that follows this branch.
					prop.SetValue(obj, ReadString(prop.Name, (string) prop.GetValue(obj)));
					return;
				}
				else if (type == typeof(int))
				{
					prop.SetValue(obj, ReadInt32(prop.Name, (int) prop.GetValue(obj)));
					return;
				}
				else if (type == typeof(float))
				{
					prop.SetValue(obj, ReadFloat(prop.Name, (float) prop.GetValue(obj)));
					return;
				}
				else if (type == typeof(double))
				{
					prop.SetValue(obj, ReadDouble(prop.Name, (double) prop.GetValue(obj)));
					return;
				}

				throw new InvalidDataContractException($"Unsupported data type for member {prop.Name}");
			}

			// Strings must be tested before IsClass, because string is itself a class and would
			// otherwise be recursed into as a sub-object.
			if (type.UnderlyingSystemType == typeof(string))
			{
				prop.SetValue(obj, ReadString(prop.Name, (string) prop.GetValue(obj)));
				return;
			}
			else if (type.IsClass)
			{
				// A class-typed member is stored in a sub-section named after the property. The
				// existing instance is filled in place, so a null member stays null and its stored
				// data is ignored.
				var section = this.SubSection(prop.Name);
				var value = prop.GetValue(obj);
				if (value != null)
					section.ReadObject(value);
				return;
			}

			throw new InvalidDataContractException($"Unsupported data type for member {prop.Name}");
		}

		/// <summary>
		/// Write all data-contract properties of an object to the options store.
		/// </summary>
		/// <remarks>The object must be a .Net class with properties marked up with
		/// the DataMember attribute.</remarks>
		public void WriteObject(object obj)
		{
			// Only public instance properties marked DataMember are written; any other property is
			// skipped.
			var properties = obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
				.Where(prop => prop.GetCustomAttribute<DataMemberAttribute>() != null);

			foreach (var property in properties)
			{
				WriteProperty(obj, property);
			}
		}

		private void WriteProperty(object obj, PropertyInfo prop)
		{
			var type = prop.PropertyType;
			if (type.IsValueType)
			{
				if (type == typeof(bool))
				{
					WriteBool(prop.Name, (bool) prop.GetValue(obj));
					return;
				}
				else if (type == typeof(string))
				{
					// Unreachable for the same reason as in ReadProperty.
					WriteString(prop.Name, (string) prop.GetValue(obj));
					return;
				}
				else if (type == typeof(int))
				{
					WriteInt32(prop.Name, (int) prop.GetValue(obj));
					return;
				}
				else if (type == typeof(float))
				{
					WriteFloat(prop.Name, (float) prop.GetValue(obj));
					return;
				}
				else if (type == typeof(double))
				{
					WriteDouble(prop.Name, (double) prop.GetValue(obj));
					return;
				}

				throw new InvalidDataContractException($"Unsupported data type for member {prop.Name}");
			}

			if (type.UnderlyingSystemType == typeof(string))
			{
				// A null string passed to SetValue makes the registry call throw
				// ArgumentNullException.
				WriteString(prop.Name, (string) prop.GetValue(obj));
				return;
			}
			else if (type.IsClass)
			{
				// The sub-section key is created even when the member is null, leaving an empty
				// key behind.
				var section = this.SubSection(prop.Name);
				var value = prop.GetValue(obj);
				if (value != null)
					section.WriteObject(value);
				return;
			}

			throw new InvalidDataContractException($"Unsupported data type for member {prop.Name}");
		}
	}
}
