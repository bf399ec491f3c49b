namespace SollaRo.Razl.Windows {
	using System.Windows;
	using System.Windows.Controls;
	using System;
	using SollaRo.Razl.Support;

	/// <summary>
	///   Asynchronous events console
	/// </summary>
	public partial class LogConsole
	{
	    /// <summary>
	    ///   Initializes a new instance of the <see cref="LogConsole" /> class.
	    /// </summary>
	    public LogConsole()
	    {
	        try
	        {
	            InitializeComponent();
	        }
	        catch (Exception ex)
	        {
	            Utility.Log.Fatal("failed to open LogConsole", ex);
	            Utility.ShowMessage(ex.Message, MessageBoxButton.OK, MessageBoxImage.Hand);
	        }

	        // EventsConsole is subscribed outside the try block, after InitializeComponent.
	        // TextChanged is only hooked once the console has loaded, so text set before the
	        // window is shown does not scroll the box.
	        EventsConsole.Loaded += new RoutedEventHandler(EventsList_Loaded);
	    }

	    /// <summary>
	    /// Sets the event handler for the Events Console Text Changed event
	    /// </summary>
	    /// <param name="sender">The Control that invoked the handler</param>
	    /// <param name="e">The handler parameters</param>
	    private void EventsList_Loaded(object sender, RoutedEventArgs e)
	    {
	        EventsConsole.TextChanged += new TextChangedEventHandler(
	            delegate(object o, TextChangedEventArgs args)
	            {
	                // IsChecked is a nullable bool. An indeterminate check box (null) is treated
	                // like unchecked, so the view stays where the user left it.
	                if (FollowEnd.IsChecked.HasValue)
	                {
	                    if (FollowEnd.IsChecked.Value)
	                    {
	                        (o as TextBox).ScrollToEnd();
	                    }
	                }
	            }
	        );
	    }

	}
}
