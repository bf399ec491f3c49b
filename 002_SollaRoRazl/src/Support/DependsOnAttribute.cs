using System;

namespace SollaRo.Razl.Support
{
  /// <summary>
  /// Put on a dependent property, naming a source property. It may be repeated, and a change to any
  /// named source also raises this property.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = true)]
  public sealed class DependsOnAttribute : Attribute
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="DependsOnAttribute"/> class.
    /// </summary>
    /// <param name="property">The property.</param>
    public DependsOnAttribute(string property)
    {
      Property = property;
    }

    /// <summary>
    /// Gets the property.
    /// </summary>
    /// <value>
    /// The property.
    /// </value>
    public string Property { get; private set; }
  }
}
