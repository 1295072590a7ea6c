/*
 * Tags members, such as enum values, with a TaskField and reads that tag back from a value. It
 * looks up the member whose name matches the value's ToString text, returning null when no member
 * or tag is found.
 */
using Autodesk.Pelvotor.Api.Timeliner;
using System;
using System.Linq;
using System.Reflection;

namespace Autodesk.Pelvotor.Gui.Utilities
{
  [AttributeUsage(AttributeTargets.All, Inherited = true, AllowMultiple = false)]
  public sealed class ColumnTaskMappingAttribute : Attribute
  {
    public ColumnTaskMappingAttribute(TaskField taskProperty)
    {
      this.TaskProperty = taskProperty;
    }

    public TaskField TaskProperty { get; private set; }

    public static TaskField? TaskFieldValue(object value)
    {
      if (value == null)
      {
        throw new ArgumentNullException("value", "Expected a non-null object");
      }

      // An enum value's ToString gives its member name, so its field is found; a flags combination
      // or undefined value yields text that names no member.
      var member = value.GetType().GetMember(value.ToString());
      if (member?.Length > 0)
      {
        var mappings = (ColumnTaskMappingAttribute[])member[0].GetCustomAttributes(typeof(ColumnTaskMappingAttribute), true);
        if (mappings.Length > 0)
        {
          return mappings[0].TaskProperty;
        }
      }
      return null;
    }
  }
}
