using System.ComponentModel;

namespace SollaRo.Razl.Support
{
	/// <summary>
	/// A class that provides a way to bind UI elements to properties
	/// </summary>
	public class BindingObject : INotifyPropertyChanged
	{
		#region Public Events

		/// <summary>
		/// Occurs when [property changed].
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

    #endregion

    #region Protected Methods

    /// <summary>
    /// Raises the <see cref="PropertyChangedEventHandler" /> event for the property that has been changed.
    /// </summary>
    /// <param name="propertyName">The propertyName of the property that was changed.</param>
    protected virtual void OnPropertyChanged(string propertyName)
		{
			// The delegate is copied so that a handler removed on another thread between the check
			// and the call cannot cause a null invocation.
			var handlers = PropertyChanged;
			if (handlers != null)
			{
				handlers(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion
	}
}
