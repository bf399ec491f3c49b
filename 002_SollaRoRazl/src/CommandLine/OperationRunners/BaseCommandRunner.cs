/*
 * Runs one command-line operation against a source and a target Sitecore connection. Run has the
 * subclass validate the parameters, opens or reuses both connections, has the subclass build the
 * IOperation, copies the connection details onto it and then executes it. Connectors are cached in
 * a static dictionary keyed by Connection, so all runners in the process share them. Each key is
 * initialised, and its connector installed, at most once. CancelOperation reaches only the
 * operation that Run has stored.
 */
using SollaRo.Razl.Domain.Sitecore;
using SollaRo.Razl.DomainImpl.Sitecore;
using SollaRo.Razl.Models;
using SollaRo.Razl.Operations;
using SollaRo.Razl.Services;
using SollaRo.Razl.Support;
using SollaRo.RazlClient.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SollaRo.Razl.CommandLine.OperationRunners
{
    public abstract class BaseCommandRunner : ICommandRunner
    {

        public abstract SupportedOperations Operation { get; }
        protected abstract void ValidateParameters(Operation operation);
        protected abstract IOperation CreateOperationBase(Operation operation, ISitecoreConnector source, ISitecoreConnector target);

        /// <summary>
        /// Called on every CreateConnection. It is internal and settable, so code in the same
        /// assembly can supply a different connector.
        /// </summary>
        internal Func<ISitecoreConnector> CreateConnectionFactory = () => new SitecoreConnectorImpl(new CancelManager(), new ScriptingDispatcher());

        /// <summary>
        /// Static, so cached connectors outlive the runner that created them. Whether two
        /// operations share a connector depends on how Connection defines equality and hashing.
        /// </summary>
        private static Dictionary<Connection, ISitecoreConnector> _connectionsCache = new Dictionary<Connection, ISitecoreConnector>();

        /// <summary>
        /// Where a cmdlet wants the operation's status messages; null from the command line.
        /// </summary>
        public IOperationLogger Logger { get; set; }

        /// <summary>
        /// Set by Run just before Execute. Until then CancelOperation does nothing, because of the
        /// null-conditional call.
        /// </summary>
        private IOperation _operation;

        /// <summary>
        /// Cancels the operation that Run is executing, from another thread.
        /// </summary>
        public void CancelOperation()
        {
            _operation?.OnCancel(this, EventArgs.Empty);
        }

        /// <summary>
        /// Returns the cached connector for this connection, initialising one on first use. When a
        /// preset is named, the saved known connection is matched by name ignoring case, and its
        /// values are copied onto this Connection first.
        /// </summary>
        protected ISitecoreConnector CreateConnection(Connection connection)
        {

            var conn = CreateConnectionFactory();
            if (!_connectionsCache.ContainsKey(connection))
            {
                // Load from the preset if they specifed it
                if (!string.IsNullOrEmpty(connection.Preset))
                {
                    if (Properties.Settings.Default.Razl != null)
                    {
                        var presetConnection = Properties.Settings.Default.Razl.KnownConnections.FirstOrDefault((x) => x.Name.ToLower() == connection.Preset.ToLower());

                        if (presetConnection == null)
                        {
                            throw new ConsoleSafeException($"Could not find preset connection with name {connection.Preset}");
                        }

                        // Writes into the caller's Connection object, so CreateConnectionModel
                        // later reports the preset's values rather than the command-line ones.
                        connection.Url = presetConnection.Url;
                        connection.Path = presetConnection.WebServerRoot;
                        connection.AccessGuid = presetConnection.AccessGuid;
                        connection.ReadOnly = presetConnection.ReadOnlyConnection;
                        connection.Database = presetConnection.DatabaseName;
                    }
                    else
                    {
                        throw new ConsoleSafeException($"Could not find preset {connection.Preset}, no know connections saved on this machine");
                    }
                }

                conn.InitConnector(connection.Url, connection.Path, connection.AccessGuid, connection.ReadOnly, connection.Credentials);

                // Added only after InitConnector returns, so a connection whose initialisation
                // throws is not cached and is tried again on the next call.
                _connectionsCache.Add(connection, conn);

                // Only install once for each connection
                if (connection.Install == true)
                {
                    Utility.Log.Info($"Installed connector for connection {connection.Name}");
                    conn.InstallConnector();
                    // Install runs only on the first, uncached use of the connection, after it has
                    // been initialised and cached, and the flag is then cleared on the Connection.
                    connection.Install = false;
                }
            }
            return _connectionsCache[connection];
        }

        protected void Map(IOperation operationBase, Operation operation, ISitecoreConnector source, ISitecoreConnector target)
        {
            operationBase.TargetConnection = target;
            operationBase.SourceConnection = source;
            operationBase.TargetConnectionDetails = CreateConnectionModel(operation.Target);
            operationBase.SourceConnectionDetails = CreateConnectionModel(operation.Source);
        }

        /// <summary>
        /// ReadOnly, Credentials and Install are not carried into the model.
        /// </summary>
        protected SitecoreConnectionModel CreateConnectionModel(Connection connection)
        {
            return new SitecoreConnectionModel()
            {
                AccessGuid = connection.AccessGuid,
                DatabaseName = connection.Database,
                Url = connection.Url,
                Name = connection.Name,
                WebRootPath = connection.Path,
                ReadThreads = connection.ReadThreads,
                WriteThreads = connection.WriteThreads
            };
        }

        /// <summary>
        /// Order matters. Validation runs before any connection is opened, and both connections
        /// exist before the subclass builds the operation, because several builders query the
        /// source. The logger is attached before Execute.
        /// </summary>
        public void Run(Operation operation)
        {
            ValidateParameters(operation);

            // Get the source and target
            var source = CreateConnection(operation.Source);
            var target = CreateConnection(operation.Target);
            EnsureSettings();

            if (source == null)
            {
                throw new ConsoleSafeException($"Could not find connection called {operation.Source.Name} for operation {operation.Name}");
            }
            if (target == null)
            {
                throw new ConsoleSafeException($"Could not find connection called {operation.Target.Name} for operation {operation.Name}");
            }

            var op = CreateOperationBase(operation, source, target);
            Map(op, operation, source, target);
            if (Logger != null)
            {
                // Without a Logger, status messages are not forwarded anywhere.
                op.StatusChange += (sender, args) => Logger.Info(args.Message);
            }
            _operation = op;
            op.Execute(new ScriptingDispatcher());
        }

        private void EnsureSettings()
        {
            if (Properties.Settings.Default.Razl == null)
            {
                Properties.Settings.Default.Razl = new Settings.RazlSettings();
                Properties.Settings.Default.Save();
            }
        }
    }
}
