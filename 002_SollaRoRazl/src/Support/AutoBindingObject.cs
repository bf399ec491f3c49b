using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace SollaRo.Razl.Support
{
  /// <summary>
  /// This is an extension of <see cref="BindingObject"/> which will automatically raise OnPropertyChanged when the value has changed.
  /// </summary>
  public abstract class AutoBindingObject : BindingObject, INotifyPropertyChanging
  {
    /// <summary>
    /// Created on first read. Holds boxed values keyed by property name.
    /// </summary>
    private Dictionary<string, object> managedFields;

    /// <summary>
    /// Occurs when [property changing].
    /// </summary>
    public event PropertyChangingEventHandler PropertyChanging;

    #region Protected Methods

    /// <summary>
    /// Raises the specified trigger event.
    /// </summary>
    /// <param name="propertyName">The trigger event.</param>
    protected virtual void OnPropertyChanging(string propertyName)
    {
      var propertyChanging = this.PropertyChanging;
      if (propertyChanging != null)
      {
        propertyChanging(this, new PropertyChangingEventArgs(propertyName));
      }
    }

    /// <summary>
    /// Gets the managed value.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="propertyName">Name of the property; the calling property's own name when left out.</param>
    /// <returns></returns>
    protected T GetManagedValue<T>([CallerMemberName] string propertyName = null)
    {
      if(managedFields == null)
      {
        managedFields = new Dictionary<string, object>();
      }

      if (!managedFields.ContainsKey(propertyName))
      {
        // The first read stores default(T). Reading the same name later with a different T can
        // throw InvalidCastException.
        managedFields.Add(propertyName, default(T));
      }

      return (T)managedFields[propertyName];
    }

    /// <summary>
    /// Sets the bound value.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="propertyName">The property name.</param>
    /// <param name="value">The value.</param>
    /// <returns>True if the value changed, otherwise false</returns>
    [OverloadResolutionPriority(1)]
    protected bool SetManagedValue<T>(string propertyName, T value)
    {
      var oldValue = GetManagedValue<T>(propertyName);

      // Two nulls count as equal, so no events are raised.
      if (oldValue == null && value == null)
      {
        return false;
      }
      // Equality is checked only when a side implements IEquatable<T>. Other types always count as
      // changed, even when the same reference is set again.
      if(oldValue is IEquatable<T> || value is IEquatable<T>)
      {
        if (EqualityComparer<T>.Default.Equals(oldValue, value))
          return false;
      }

      // Order: changing, then store, then changed, then OnManagedValueChanged, which is where
      // dependent properties are raised.
      OnPropertyChanging(propertyName);
      managedFields[propertyName] = value;
      OnPropertyChanged(propertyName);
      OnManagedValueChanged(propertyName);
      return true;
    }

    /// <summary>
    /// Gets the managed value of the property that the expression names, as in () => Name.
    /// </summary>
    protected T GetManagedValue<T>(Expression<Func<T>> property)
    {
      return GetManagedValue<T>(PropertyName(property));
    }

    /// <summary>
    /// Sets the managed value of the calling property. A call with a name and a string value
    /// takes the named form above.
    /// </summary>
    protected bool SetManagedValue<T>(T value, [CallerMemberName] string propertyName = null)
    {
      return SetManagedValue(propertyName, value);
    }

    /// <summary>
    /// Sets the managed value of the property that the expression names, as in () => Name.
    /// </summary>
    protected bool SetManagedValue<T>(Expression<Func<T>> property, T value)
    {
      return SetManagedValue(PropertyName(property), value);
    }

    private static string PropertyName<T>(Expression<Func<T>> property)
    {
      return ((MemberExpression)property.Body).Member.Name;
    }

    /// <summary>
    /// Override this method if you need to trigger something after <see cref="AutoBindingObject.SetManagedValue{T}"/> is called
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    protected virtual void OnManagedValueChanged(string propertyName)
    { }

    /// <summary>
    /// Sets the value of a field directly.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="propertyName">The property name.</param>
    /// <param name="currentValue">The current value.</param>
    /// <param name="value">The value.</param>
    /// <returns></returns>
    protected bool SetValue<T>(string propertyName, ref T currentValue, T value)
    {
      if(currentValue == null && value == null)
      {
        return false;
      }
      else if(currentValue is IComparable || value is IComparable)
      {
        if (Comparer<T>.Default.Compare(currentValue, value) == 0)
          return false;
      }

      OnPropertyChanging(propertyName);
      currentValue = value;
      OnPropertyChanged(propertyName);
      
      return true;
    }
    #endregion
  }
}
