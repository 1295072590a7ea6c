/*
 * Declares the loader contract, an item by index plus a total count, and a wrapper that keeps one
 * index and asks the loader for its item only when Item is read. The wrapper implements
 * ICustomTypeDescriptor: type metadata is taken from T through TypeDescriptor, and each property
 * descriptor of T is wrapped so that a binding that reads a property on the wrapper is redirected
 * to the loaded item. Listing properties needs only the type, so no data loads until a value is
 * read.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace Autodesk.Pelvotor.Gui.Common.DataVirtualization
{
  public interface IVirtualLoader<T>
  {
    T GetAtIndex( int Index );
    int Count { get; }
  }

  public class VirtualItem<T> : INotifyPropertyChanged, ICustomTypeDescriptor
  {
    /// <summary>
    /// base(pd) copies the name and attributes of T's property; the original descriptor is kept for
    /// reading values and for the type.
    /// </summary>
    private class VirtualItemPropertyDescriptor : PropertyDescriptor
    {
      PropertyDescriptor propDesc;

      internal VirtualItemPropertyDescriptor( PropertyDescriptor pd )
        : base( pd )
      {
        this.propDesc = pd;
      }

      public override bool CanResetValue(object component)
      {
        throw new NotImplementedException();
      }

      public override Type ComponentType
      {
        get { throw new NotImplementedException(); }
      }

      public override object GetValue(object component)
      {
        // The component must be a VirtualItem<T>, since the cast throws otherwise; reading the
        // value is what makes the wrapper load its item.
        return ( (VirtualItem<T>)component ).GetValue( this.propDesc );
      }

      public override bool IsReadOnly
      {
        get { return true; }
      }

      public override Type PropertyType
      {
        // Taken from T's property, so bindings see the real value type rather than object.
        get { return this.propDesc.PropertyType; }
      }

      public override void ResetValue(object component)
      {
        throw new NotImplementedException();
      }

      public override void SetValue(object component, object value)
      {
        ( (VirtualItem<T>)component ).SetValue( this, value );
      }

      public override bool ShouldSerializeValue(object component)
      {
        throw new NotImplementedException();
      }
    }

    public VirtualItem(IVirtualLoader<T> loader, int index)
    {
      this.loader = loader;
      this.Index = index;
    }

    public int Index { get; private set; }

    private T item = default(T);
    public T Item
    {
      get
      {
        // The field starts at default(T). While it compares equal to null, each read asks the
        // loader again, so a null result is requested anew next time instead of being cached.
        if (this.item == null)
          this.item = this.loader.GetAtIndex( this.Index );
        return this.item;
      }
    }

    private IVirtualLoader<T> loader;

    private void SetValue(VirtualItemPropertyDescriptor propertyDescriptor, object value)
    {
      if( this.Item != null )
      {
        propertyDescriptor.SetValue( this.Item, value );
        this.OnPropertyChanged( propertyDescriptor.Name );
      }
    }

    /// <summary>
    /// Gives null when the loader yielded null, so a bound property shows nothing rather than
    /// failing on a missing item.
    /// </summary>
    private object GetValue(PropertyDescriptor propertyDescriptor)
    {
      if( this.Item != null )
        return propertyDescriptor.GetValue( this.Item );
      return null;
    }

    public AttributeCollection GetAttributes()
    {
      return TypeDescriptor.GetAttributes( typeof(T) );
    }

    public string GetClassName()
    {
      return TypeDescriptor.GetClassName( typeof(T) );
    }

    public string GetComponentName()
    {
      return TypeDescriptor.GetComponentName( typeof(T) );
    }

    public TypeConverter GetConverter()
    {
      return TypeDescriptor.GetConverter( typeof(T) );
    }

    public EventDescriptor GetDefaultEvent()
    {
      return TypeDescriptor.GetDefaultEvent( typeof(T) );
    }

    public PropertyDescriptor GetDefaultProperty()
    {
      return TypeDescriptor.GetDefaultProperty( typeof(T) );
    }

    public object GetEditor(Type editorBaseType)
    {
      return TypeDescriptor.GetEditor( typeof(T), editorBaseType );
    }

    public EventDescriptorCollection GetEvents(Attribute[] attributes)
    {
      return TypeDescriptor.GetEvents( typeof(T), attributes );
    }

    public EventDescriptorCollection GetEvents()
    {
      return TypeDescriptor.GetEvents( typeof( T ) );
    }

    /// <summary>
    /// The attribute filter isn't applied; the same full set as GetProperties() is returned.
    /// </summary>
    public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
    {
      return this.GetProperties();
    }

    public PropertyDescriptorCollection GetProperties()
    {
      // Rebuilt on every call, with one wrapper for each property of the type T, not of a loaded
      // instance.
      var properties = TypeDescriptor.GetProperties( typeof( T ) ).OfType<PropertyDescriptor>().Select(x => new VirtualItemPropertyDescriptor(x)).ToArray();
      return new PropertyDescriptorCollection( properties );
    }

    /// <summary>
    /// Returning the wrapper makes it the component passed to the descriptors, which is what the
    /// cast in GetValue expects.
    /// </summary>
    public object GetPropertyOwner(PropertyDescriptor pd)
    {
      return this;
    }

    public event PropertyChangedEventHandler PropertyChanged;
    private void OnPropertyChanged(string property)
    {
      if (this.PropertyChanged != null)
        this.PropertyChanged( this, new PropertyChangedEventArgs( property ) );
    }
  }
}
