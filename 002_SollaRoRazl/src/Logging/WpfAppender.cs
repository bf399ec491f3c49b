using System;
using System.Collections.Generic;
using log4net.Appender;
using log4net.Core;
using SollaRo.Razl.Services;

namespace SollaRo.Razl.Logging
{
    /// <summary>
    /// Keeps every logged line for the log console, and hands each new one to the console on the
    /// view thread as the sender of EventAdded.
    /// </summary>
    public class WpfAppender : AppenderSkeleton
    {
        private readonly IThreadDispatcher _dispatcher;
        private readonly List<string> _events = new List<string>();

        public WpfAppender(IThreadDispatcher dispatcher)
        {
            _dispatcher = dispatcher;
        }

        public event EventHandler EventAdded;

        /// <summary>The lines logged so far, oldest first.</summary>
        public IEnumerable<string> Events
        {
            get
            {
                lock (_events)
                {
                    return _events.ToArray();
                }
            }
        }

        protected override void Append(LoggingEvent loggingEvent)
        {
            var line = RenderLoggingEvent(loggingEvent).TrimEnd('\r', '\n');
            lock (_events)
            {
                _events.Add(line);
            }
            _dispatcher.ViewDispatch(() => EventAdded?.Invoke(line, EventArgs.Empty));
        }
    }
}
