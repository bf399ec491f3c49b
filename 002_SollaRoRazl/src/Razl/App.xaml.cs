/*
 * Entry point for Razl. Main parses /name:value arguments and lets a command-line handler run
 * instead of the UI when its switch is present. Otherwise it hides the console window, shows a
 * splash screen and runs the WPF application, whose startup handler builds the model, dispatcher
 * and controller and stores the controller in Resources. Unhandled domain exceptions are logged
 * and shown in a message box.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using SollaRo.Razl;
using SollaRo.Razl.Controllers;
using SollaRo.Razl.Models;
using SollaRo.Razl.Services;
using System.Runtime.InteropServices;

namespace Razl
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App : Application
	{
		[DllImport("user32.dll")]
		private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

		[DllImport("Kernel32.dll")]
		public static extern bool AttachConsole(int processId);

		public App()
		{
			AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
		}

		internal static System.IO.StreamWriter StandardOutput { get; private set; }

		[STAThread]
		public static void Main(string[] args)
		{
			// Registered before any handler or UI code runs, so later HTTPS requests accept a
			// server certificate only when there are no SSL policy errors.
			SetupCertificateValidation();

			Dictionary<string, string> commandLineArgs;
			try
			{
				commandLineArgs = ParseCommandLineArgs(args);
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
				// A malformed argument prints the parse message and ends the process without
				// starting the UI.
				return;
			}

			// Check the command line
			if (CommandLineCheck(commandLineArgs))
				// Razl was executed from the command line, so exit
				return;

			// Hide the console window
			IntPtr windowHandle = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
			// MainWindowHandle is zero when the process has no main window, and in that case
			// nothing is hidden.
			if (windowHandle != IntPtr.Zero)
				ShowWindow(windowHandle, 0); // 0 = SW_HIDE

			SplashScreen splashScreen = new SplashScreen("resources/splashscreen.png");
			splashScreen.Show(true);
			try
			{
				App app = new App();
				app.InitializeComponent();
				app.Run();
			}
			catch (Exception ex)
			{
				SollaRo.Razl.Support.Utility.Log.Fatal("Fatal Razl error occured", ex);
				SollaRo.Razl.Support.Utility.ShowMessage(String.Format(Strings.ERROR_RazlFailed, ex.Message), MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		private static void SetupCertificateValidation()
		{
			System.Net.ServicePointManager.ServerCertificateValidationCallback +=
				(sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
		}

		private static bool CommandLineCheck(Dictionary<string, string> commandLineArgs)
		{
			// Handlers are checked in order, and only the first whose PrimarySwitch is present
			// runs. The break stops the search after it even if it returned false or threw, and
			// the method then returns false so the UI starts.
			foreach (ArgsHandler handler in new ArgsHandler[] {
				new SollaRo.Razl.CommandLine.ScriptHandler(),
				new SollaRo.Razl.CommandLine.LicenseHandler()
			})
			{
				if (commandLineArgs.ContainsKey(handler.PrimarySwitch))
				{
					try
					{
						if (handler.ExecuteHandler(commandLineArgs))
						{
							// A command line option was completed.  Shut down the app and return.
							if (Current != null) Current.Shutdown();

							// The /pause switch keeps the console open until Enter is pressed.
							if (commandLineArgs.ContainsKey("/pause"))
								Console.ReadLine();

							return true;
						}
					}
					catch (Exception ex)
					{
						WriteExceptions(ex);
					}
					break;
				}
			}

			return false;
		}

		private static void WriteExceptions(Exception ex)
		{
			if (ex != null)
			{
				Console.WriteLine(ex.Message);
				Console.WriteLine(ex.StackTrace);
				Console.WriteLine("");
				if (ex.InnerException != null)
				{
					// Recursion prints the chain of exceptions from the outermost to the
					// innermost.
					WriteExceptions(ex.InnerException);
				}
			}
		}

		private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			var ex = e.ExceptionObject as Exception;

			string message;
			// ExceptionObject can be a non-Exception object; in that case its ToString text is
			// shown and nothing is logged.
			if (ex == null)
			{
				message = e.ExceptionObject.ToString();
			}
			else
			{
				message = String.Format("Exception {0}({1}):{2}", ex.Message, ex.GetType().Name, ex.StackTrace);

				SollaRo.Razl.Support.Utility.Log.Error("Unhandled exception", ex);
			}

			MessageBox.Show(message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
		}

		private void Application_Startup(object sender, StartupEventArgs e)
		{
			CancelManager cancelManager = new CancelManager();

			// Create all the root application components and place them in Application Resources
			RazlModel model = new RazlModel(cancelManager);
			WpfDispatcher dispatcher = new WpfDispatcher(cancelManager);
			Resources.Add("Controller", new RazlController(dispatcher, cancelManager, model));
		}

		internal static Dictionary<string, string> ParseCommandLineArgs(string[] args)
		{
			// Each argument must contain /word:value. For example, "/script:C:\a.xml" yields name
			// "/script" and value "C:\a.xml". The lookahead rejects a value that begins with
			// whitespace followed by another name and colon.
			const string regMask = @"(?<argname>/\w+):(?<argvalue>(?!\s[^:]+:).+)";
			Dictionary<string, string> dict = new Dictionary<string, string>();
			if (args.Length > 0)
			{
				foreach (string currentArg in args)
				{
					Match test = Regex.Match(currentArg, regMask);
					if (!test.Success)
					{
						throw new ArgumentException("The command line arguments are improperly formed. Use /argname:argvalue.");
					}
					// Names keep their leading slash, matching lookups like "/pause", and a
					// repeated name keeps its last value.
					dict[test.Groups["argname"].Value] = test.Groups["argvalue"].Value;
				}
			}

			return dict;
		}
	}
}
