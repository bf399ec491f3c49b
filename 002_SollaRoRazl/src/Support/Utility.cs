/*
 * Static helpers shared across the application: log4net setup, per-type caching of DependsOn
 * property maps, message boxes, connection files and debug-only thread checks. The static
 * constructor configures log4net and sets Log before any member runs, so the appender methods can
 * reach Log.Logger. MapDependencies builds a property map by reflection, CacheDependencyMappings
 * stores it once per type, and GetDependencyMappings reads it without a lock. ExportConnection and
 * ImportConnection share one XML layout; the import's element readers either throw, which
 * ImportConnection catches, or fall back to a default.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using System.Xml.Linq;
using SollaRo.Razl.Domain;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;
using log4net.Repository.Hierarchy;
using Razl;
using SollaRo.Razl.Models;

namespace SollaRo.Razl.Support
{
  /// <summary>
  /// A utility class
  /// </summary>
  static class Utility
  {
    #region Constants
    /// <summary>
    /// log4net layout: thread padded to four characters, time of day, level left-aligned in five
    /// columns, then the message and a newline.
    /// </summary>
    public const string ConversionPattern = "%4t %d{ABSOLUTE} %-5p %m%n";
    /// <summary>
    /// The quoted part is literal, so each day's file name is an eight-digit date followed by
    /// -Razl.log.
    /// </summary>
    public const string DatePattern = "yyyyMMdd'-Razl.log'";
    public const string DateTimePattern = "yyyyMMdd_hhmmss'-Razl.log'";
    #endregion

    #region Static Fields
    private static bool _loggerInitialized = false;
    private static object _debugLogLock = new object();
    /// <summary>
    /// Maps each type to its inverted DependsOn table, from a property name to the properties that
    /// depend on it.
    /// </summary>
    private static ThreadSafeAddDictionary<Type, Dictionary<string, List<string>>> typeDependencyMappings = new ThreadSafeAddDictionary<Type, Dictionary<string, List<string>>>();
    #endregion

    /// <summary>
    /// Gets or sets the log.
    /// </summary>
    /// <value>
    /// The log.
    /// </value>
    public static ILog Log { get; set; }

    static Utility()
    {
      // Reads the log4net settings from the application's configuration file before Log is
      // fetched.
      XmlConfigurator.Configure();
      Log = LogManager.GetLogger(typeof(Utility));
    }

    #region Static Methods

    /// <summary>
    /// Verifies that a property exists on the type
    /// </summary>
    /// <param name="type">The type</param>
    /// <param name="propertyName">The property name</param>
    [Conditional("DEBUG")]
    internal static void VerifyProperty(Type type, string propertyName)
    {
      var property = type.GetProperty(propertyName);
    }

    /// <summary>
    /// Configures and opens a file for logging.  Logs output to %filepath%\Razl.log
    /// </summary>
    /// <param name="filePath">The path to create or append the log to.  Pass in null to disable logging.</param>
    /// <param name="createNewLogAtStart">if set to <c>true</c> a new log file is created at start.</param>
    public static void ConfigureFileLogger(string filePath, bool createNewLogAtStart)
    {
      // If the logger has several rolling file appenders, the last one found is used.
      var log4netLogger = Log.Logger as Logger;
      RollingFileAppender fileAppender = null;
      foreach (var appender in log4netLogger.Appenders)
      {
        if (appender is RollingFileAppender)
          fileAppender = appender as RollingFileAppender;
      }

      // A null or empty path turns file logging off by removing and closing the appender.
      if (string.IsNullOrEmpty(filePath))
      {
        if (fileAppender != null)
        {
          log4netLogger.RemoveAppender(fileAppender);
          fileAppender.Close();
        }
      }
      else
      {
        // An existing rolling appender is kept unchanged, so a later call with another path or
        // mode has no effect.
        if (fileAppender == null)
        {
          fileAppender = new RollingFileAppender();
          if (createNewLogAtStart)
          {
            // Fresh-file mode: filePath is a folder, and each start writes a new timestamped file
            // there that rolls at 1GB; -1 backups means log4net sets no limit on them.
            fileAppender.AppendToFile = false;
            fileAppender.RollingStyle = RollingFileAppender.RollingMode.Size;
            fileAppender.MaxSizeRollBackups = -1;
            fileAppender.MaximumFileSize = "1GB";
            fileAppender.File = Path.Combine(filePath, string.Format("{0:yyyyMMdd_hhmmss}-Razl.log", DateTime.Now));
          }
          else
          {
            // Append mode: filePath is the base name, and because the file name is not static, a
            // new file is started each day with DatePattern appended.
            fileAppender.AppendToFile = true;
            fileAppender.StaticLogFileName = false;
            fileAppender.DatePattern = DatePattern;
            fileAppender.RollingStyle = RollingFileAppender.RollingMode.Date;
            fileAppender.File = filePath;
          }
          fileAppender.Layout = new PatternLayout(ConversionPattern);
          log4netLogger.AddAppender(fileAppender);
          // The appender opens its file only here, so this call must come after all the properties
          // are set.
          fileAppender.ActivateOptions();
        }
      }
    }

    /// <summary>
    /// Adds a generic logging appender
    /// </summary>
    /// <param name="appender">The appender.</param>
    public static void AddLoggingAppender(log4net.Appender.IAppender appender)
    {
      // Attaches to the same logger as ConfigureFileLogger, so the new appender receives
      // everything written through Log.
      var log4netLogger = Log.Logger as Logger;
      log4netLogger.AddAppender(appender);
    }


    /// <summary>
    /// Maps the dependencies.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <returns></returns>
    public static Dictionary<string, List<string>> MapDependencies(Type type)
    {
      // Inverts DependsOn over public properties, including inherited attributes. For example,
      // FullName marked DependsOn("First") and DependsOn("Last") gives First→[FullName] and
      // Last→[FullName].
      var dependencyMappings = new Dictionary<string, List<string>>();

      var properties = type.GetProperties();
      for (int i = 0; i < properties.Length; ++i)
      {
        var property = properties[i];
        var dependencies = property.GetCustomAttributes(typeof(DependsOnAttribute), true);

        if (dependencies != null)
        {
          foreach (DependsOnAttribute dependency in dependencies)
          {
            if (!dependencyMappings.ContainsKey(dependency.Property))
              dependencyMappings.Add(dependency.Property, new List<string>());

            // If a property names the same source twice, it appears twice in that source's list.
            dependencyMappings[dependency.Property].Add(property.Name);
          }
        }
      }

      return dependencyMappings;
    }

    internal static void DebugLog(string logMessage)
    {
    }

    public static void CacheDependencyMappings(Type type, Dictionary<string, List<string>> dependencyMappings)
    {
      // The unlocked check skips the locked add in the common case; if two threads race, the first
      // table stored is kept and the other is dropped.
      if (!typeDependencyMappings.ContainsKey(type))
        typeDependencyMappings.SafeAddIfNotContains(type, dependencyMappings);
    }

    public static Dictionary<string, List<string>> GetDependencyMappings(Type type)
    {
      // Read without a lock; the concurrent dictionary may be read during an add.
      if (typeDependencyMappings.ContainsKey(type))
        return typeDependencyMappings[type];
      // Null means the type has not been cached yet; DependentBindingObject then builds the map
      // and caches it.
      return null;
    }
    #endregion

    internal static MessageBoxResult ShowMessage(string message, MessageBoxButton buttons, MessageBoxImage icon)
    {
      var result = MessageBoxResult.OK;
      if (Application.Current != null)
      {
        // Invoke is synchronous, so a caller on a worker thread blocks until the user closes the
        // box.
        Application.Current.Dispatcher.Invoke(delegate
        {
          // OK is the result when there is no application: the message goes to the log at Info
          // level instead.
          result = MessageBox.Show(Application.Current.MainWindow, message, Strings.Razl, buttons, icon);
        });
      }
      else
        Log.Info(message);

      return result;
    }

    internal static string GetVersionNumber()
    {
      // Reads the file version of the executing assembly's file, not its assembly version.
      return FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
    }

    internal static string GetPackageName(string connectionName)
    {
      return String.Format("{1}-RazlWebService-{0}.zip", GetVersionNumber(), connectionName);
    }

    internal static string GetConnectionFileName(string connectionName)
    {
      return String.Format("{0}.rconn", connectionName);
    }

    internal static void ExportConnection(ISitecoreConnectionModel Model, string filename)
    {
      // ImportConnection reads back these same element names under the RazlConnection root.
      var doc = new XDocument(new XElement("RazlConnection",
            new XElement("Name", Model.Name),
            new XElement("AccessGuid", Model.AccessGuid),
            new XElement("DatabaseName", Model.DatabaseName),
            new XElement("InstallAsAPackage", Model.InstallAsAPackage),
            new XElement("ReadOnlyConnection", Model.ReadOnlyConnection),
            new XElement("Url", Model.Url),
            new XElement("WebRootPath", Model.WebRootPath),
            new XElement("WriteThreads", Model.WriteThreads),
            new XElement("ReadThreads", Model.ReadThreads)));
      doc.Save(filename);
    }

    internal static SitecoreConnectionModel ImportConnection(string filename)
    {
      // Load is outside the try, so a missing or malformed file throws to the caller instead of
      // returning null.
      var doc = XDocument.Load(filename);
      // A root with another name leaves node null; the first lookup inside the try then throws,
      // and the method returns null.
      var node = doc.Element("RazlConnection");
      try
      {
        // Missing or malformed strict fields throw ApplicationException, which is caught below.
        // WriteThreads and ReadThreads fall back to 4, so files without them still import.
        return new SitecoreConnectionModel
        {
          AccessGuid = GetGuidFromXmlElement(node, "AccessGuid"),
          DatabaseName = GetStringFromXmlElement(node, "DatabaseName"),
          InstallAsAPackage = GetBoolFromXmlElement(node, "InstallAsAPackage"),
          Name = GetStringFromXmlElement(node, "Name"),
          ReadOnlyConnection = GetBoolFromXmlElement(node, "ReadOnlyConnection"),
          Url = GetStringFromXmlElement(node, "Url"),
          WebRootPath = GetStringFromXmlElement(node, "WebRootPath"),
          WriteThreads = GetIntFromXmlElement(node, "WriteThreads", 4),
          ReadThreads = GetIntFromXmlElement(node, "ReadThreads", 4)
        };
      }
      catch (Exception e)
      {
        // Only the message is logged, and the caller receives null.
        Log.Error(e.Message);
        return null;
      }
    }

		private static bool GetBoolFromXmlElement(XElement razlConnection, string elementName)
		{
			bool ret;

			// bool.TryParse ignores case, so the lowercase true or false that XElement writes for
			// a bool parses back.
			if (!bool.TryParse(GetStringFromXmlElement(razlConnection, elementName), out ret))
				throw new ApplicationException(String.Format(Strings.ERROR_InvalidBoolInConnectionFile, elementName));

			return ret;
		}

    private static int GetIntFromXmlElement(XElement razlConnection, string elementName, int defaultValue)
    {
      int ret;
      var stringResult = GetSafeStringFromXmlElement(razlConnection, elementName);
      // Missing, empty or non-numeric text gives the default: "8" gives 8, and "eight" gives 4
      // when the default is 4.
      if (string.IsNullOrEmpty(stringResult) || !int.TryParse(stringResult, out ret))
        return defaultValue;

      return ret;
    }

    private static Guid GetGuidFromXmlElement(XElement razlConnection, string elementName)
		{
			Guid ret;

			if (!Guid.TryParse(GetStringFromXmlElement(razlConnection, elementName), out ret))
				throw new ApplicationException(String.Format(Strings.ERROR_InvalidGuidInConnectionFile, elementName));

			return ret;
		}

		private static string GetStringFromXmlElement(XElement razlConnection, string elementName)
		{
			var result = razlConnection.Element(elementName);

			// A missing element throws, but an empty element returns an empty string, which the
			// bool and Guid parsers then reject.
			if (result == null)
				throw new ApplicationException(String.Format(Strings.ERROR_MissingElementInConnectionFile, elementName));

			return result.Value;
		}

    private static string GetSafeStringFromXmlElement(XElement razlConnection, string elementName)
    {
      var result = razlConnection.Element(elementName);

      // This lenient form returns an empty string for a missing element, so optional fields can
      // take defaults.
      if (result == null)
        return string.Empty;

      return result.Value;
    }

		/// <summary>
		/// Conditional("DEBUG") removes every call, arguments included, from builds without DEBUG
		/// defined.
		/// </summary>
		[Conditional("DEBUG")]
    internal static void ThrowIfNotOnUIThread()
    {
      // With no WPF application there is no UI thread, so the check is skipped.
      if (Application.Current == null)
        return;

      var dispatcher = Application.Current.Dispatcher;
      if (dispatcher != null && !dispatcher.CheckAccess())
        throw new ApplicationException("Invalid operation on non-UI Thread");
    }

		[Conditional("DEBUG")]
		internal static void ThrowIfOnUIThread()
		{
			if (Application.Current == null)
				return;

			var dispatcher = Application.Current.Dispatcher;
			if (dispatcher != null && dispatcher.CheckAccess())
				throw new ApplicationException("Invalid operation on UI Thread");
		}

    internal static bool HasWriteAccessToFolder(string folderPath)
    {
      try
      {
        // Returns false only for UnauthorizedAccessException while reading the folder's access
        // control; any other exception reaches the caller.
        Directory.GetAccessControl(folderPath);
        return true;
      }
      catch (UnauthorizedAccessException)
      {
        return false;
      }
    }
	}
}
