using System.Windows;
using SollaRo.Controls.Common.Contracts;

namespace SollaRo.Razl.Windows
{
	/// <summary>
	/// Interaction logic for ConnectionManager.xaml: the window closes when its view model asks.
	/// </summary>
	public partial class ConnectionManager
	{
		public ConnectionManager()
		{
			InitializeComponent();
			DataContextChanged += (sender, e) =>
			{
				if (e.NewValue is ICloseWindowEventSource source)
				{
					source.CloseWindow += (o, args) => DialogResult = args.DialogResult;
				}
			};
		}
	}
}
