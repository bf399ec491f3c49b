/*
 * Holds the program's settings as plain serializable classes whose defaults come from property
 * initializers. A new instance has an empty connection list, default logging options, a history
 * period of 7*24*60*60 = 604800 seconds (seven days), a blob timeout of 10*60*1000 = 600000 ms
 * (ten minutes) and a window 1100 wide by 700 high. The log console starts at 600 by 400, with
 * FollowEnd on.
 */
using System;
using System.Collections.Generic;

namespace SollaRo.Razl.Settings
{
    /// <summary>
    /// The program's own settings, kept as XML in the user's settings file (Properties.Settings.Razl).
    /// </summary>
    [Serializable]
    public class RazlSettings
    {
        /// <summary>
        /// Lists start empty rather than null, so a new instance can be added to at once.
        /// </summary>
        public List<SitecoreConnection> KnownConnections { get; set; } = new List<SitecoreConnection>();

        public Logging LoggingSettings { get; set; } = new Logging();

        /// <summary>How far back, in seconds, the server's history engine keeps changes.</summary>
        public int HistoryEnginePeriod { get; set; } = 7 * 24 * 60 * 60;

        /// <summary>Milliseconds allowed for each blob transfer.</summary>
        public int Timeout { get; set; } = 10 * 60 * 1000;

        public bool IgnoreFieldTypeDifferences { get; set; }

        public List<string> CompareIgnoreFields { get; set; } = new List<string>();

        public List<string> CompareIgnoreLanguages { get; set; } = new List<string>();

        public bool LightningCompare { get; set; }

        public bool ShowSameFields { get; set; }

        public bool UseTLS12 { get; set; }

        public bool WasUpdated { get; set; }

        public double WindowHeight { get; set; } = 700;

        public double WindowWidth { get; set; } = 1100;

        [Serializable]
        public class SitecoreConnection
        {
            public string Name { get; set; }
            public string Url { get; set; }
            public string WebServerRoot { get; set; }
            public Guid AccessGuid { get; set; }
            public string DatabaseName { get; set; }
            public bool InstallAsAPackage { get; set; }
            public bool ReadOnlyConnection { get; set; }
            /// <summary>
            /// A connection created without explicit counts gets four read threads and four write
            /// threads.
            /// </summary>
            public int ReadThreads { get; set; } = 4;
            public int WriteThreads { get; set; } = 4;
        }

        [Serializable]
        public class Logging
        {
            public string LogFolder { get; set; }
            public bool CreateNewLogAtStart { get; set; }
            public double ConsoleWidth { get; set; } = 600;
            public double ConsoleHeight { get; set; } = 400;
            public bool FollowEnd { get; set; } = true;
        }
    }
}
