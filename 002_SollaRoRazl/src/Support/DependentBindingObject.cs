namespace SollaRo.Razl.Support
{
  /// <summary>
  /// An extension of <see cref="AutoBindingObject"/> that has the functionality to automatically raise
  /// PropertyChanged on dependent properties
  /// </summary>
  public class DependentBindingObject : AutoBindingObject
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="DependentBindingObject"/> class.
    /// </summary>
    public DependentBindingObject()
    {
      // Reflection over DependsOn attributes runs once per concrete type; later instances reuse
      // the cached map. If two threads race, the first map added is kept.
      var type = GetType();

      // Check the cache first to see if we have dependency information for this type
      var dependencyMappings = Utility.GetDependencyMappings(type);
      if (dependencyMappings == null)
        Utility.CacheDependencyMappings(type, Utility.MapDependencies(type));
    }

    /// <summary>
    /// Raises the specified trigger event.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    protected override void OnManagedValueChanged(string propertyName)
    {
      // The changed property is raised first, then the properties that depend on it.
      base.OnManagedValueChanged(propertyName);

      // Check if there are any DependsOn attributes associated with this propertyName
      OnNotifyDependentPropertiesOfChange(propertyName);
    }

    /// <summary>
    /// Override this method if you need to know more information than what is available in <see cref="DependentBindingObject.OnManagedValueChanged(string)" />.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    protected virtual void OnNotifyDependentPropertiesOfChange(string propertyName)
    {
      // GetType is the runtime type, so a subclass's own mappings are used.
      var type = GetType();

      var mappings = Utility.GetDependencyMappings(type);
      if (mappings != null)
      {
        if (mappings.ContainsKey(propertyName))
        {
          var properties = mappings[propertyName];

          for (int i = 0; i < properties.Count; ++i)
          {
            var dependentPropertyName = properties[i];
            // Skipped because the base call has already raised this property.
            if (dependentPropertyName != propertyName)
              OnPropertyChanged(dependentPropertyName);
          }
        }
      }
    }
  }
}
