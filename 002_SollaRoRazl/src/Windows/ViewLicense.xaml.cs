using System.Windows;

namespace SollaRo.Razl.Windows
{
	/// <summary>
	/// Interaction logic for ViewLicense.xaml: Update stores the key and closes; Cancel closes.
	/// </summary>
	public partial class ViewLicense
	{
		public ViewLicense()
		{
			InitializeComponent();
		}

		private void OnUpdate(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
		}

		// A cancel button with a command does not close the dialog by itself.
		private void OnCancel(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
		}
	}
}
