/*
 * Base class for command-line operation runners. Run validates the operation's parameters, gets
 * the source and target connectors through CreateConnection, asks the subclass for an operation
 * object, fills in connection details with Map, and executes it. Connectors are cached in a static
 * dictionary keyed by Connection, so a given connection is initialized once per process and then
 * reused by every runner. Preset connections are resolved from saved settings before
 * initialization. A connection flagged Install gets its connector installed right after it is
 * cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SollaRo.Razl.Domain.Sitecore;
using SollaRo.Razl.DomainImpl.Sitecore;
using SollaRo.Razl.Services;
using SollaRo.Razl.Support.Utility;

namespace SollaRo.Razl.CommandLine.OperationRiunners
{
    public abstract class BaseCommandRunner : ICommandRunner
    {
        /// <summary>
        /// Internal and replaceable, so connector creation can be substituted. It is called on
        /// every CreateConnection call, but only a cache miss keeps the instance it returns.
        /// </summary>
        internal Func<ISitecoreConnector> CreateConnectionFactory = () => new SitecoreConnectorImpl(new CancelManager());
        /// <summary>
        /// Static, so all runner instances share it. Lookups use Connection's equality, and this
        /// class only ever adds entries.
        /// </summary>
        private static Dictionary<Connection, ISitecoreConnector> _connectionsCache = new Dictionary<Connection, ISitecoreConnector>();
        public abstract SupportedOperations Operation { get; }

        protected abstract void ValidateParameters(Operation operation);

        protected ISitecoreConnector CreateConnection(Connection connection)
        {
            ISitecoreConnector sitecoreConnector = CreateConnectionFactory();
            // Cache miss: resolve any preset, initialize the connector, cache it, then optionally
            // install.
            if (!_connectionsCache.ContainsKey(connection))
            {
                #region presets
                // is this a preset? apply saved settings if so
                if (!string.IsNullOrEmpty(connection.Preset))
                {
                    if (Properties.Settings.Default.Razl != null)
                    {
                        // Preset names match case-insensitively because both sides are lowercased.
                        // The first saved connection with that name wins.
                        var conn = Properties.Settings.Default.Razl.KnownConnections.FirstOrDefault(x => x.Name.ToLower() == connection.Preset.ToLower());
                        if (conn == null)
                        {
                            throw new ConsoleSafeException($"Could not find preset connection with name {connection.Name}");
                        }
                        // The preset's saved values overwrite the fields of the caller's
                        // Connection object in place, before it is used to initialize the
                        // connector.
                        connection.Url = conn.Url;
                        connection.Path = conn.WebServerRoot;
                        connection.AccessGuid = conn.AccessGuid;
                        connection.ReadOnly = conn.ReadOnlyConnection;
                        connection.Database = conn.DatabaseName;

                    }
                    else
                    {
                        throw new ConsoleSafeException($"Could not find preset {connection.Name}, no know connections saved on this machine");
                    }
                }
                #endregion
                sitecoreConnector.InitConnector(connection.Url, connection.Path, connection.AccessGuid, connection.ReadOnly);
                // Cached before InstallConnector runs, so the connector stays cached even if
                // installation throws.
                _connectionsCache.Add(connection, sitecoreConnector);
                if (connection.Install)
                {
                    Log.Info($"Installed connector for connection {connection.Name}");
                    sitecoreConnector.InstallConnector();
                    // Clears the flag on the Connection so the install request counts as done.
                    connection.Install = false;
                }
            }
            // Returns whatever is cached for this connection, which on a hit is not the instance
            // created above.
            return _connectionsCache[connection];
        }

        /// <summary>
        /// Subclasses build the concrete operation from the already-validated parameters and the
        /// two connectors.
        /// </summary>
        protected abstract Operations.OperationBase<ViewModel.SitecoreItemPairView>
            CreateOperationBase(Operation operation, ISitecoreConnector source, ISitecoreConnector target);

        /// <summary>
        /// Attaches the live connectors and display models. Run calls it after CreateOperationBase,
        /// so every subclass's operation gets connection details.
        /// </summary>
        protected void Map(Operations.OperationBase<ViewModel.SitecoreItemPairView> operationBase, Operation operation,
            ISitecoreConnector source, ISitecoreConnector target)
        {
            operationBase.TargetConnection = target;
            operationBase.SourceConnection = source;
            operationBase.TargetConnectionDetails = CreateConnectionModel(operation.Target);
            operationBase.SourceConnectionDetails = CreateConnectionModel(operation.Source);
        }

        /// <summary>
        /// Copies only the display fields. ReadOnly and Install are not carried into the model.
        /// </summary>
        protected Models.SitecoreConnectionModel CreateConnectionModel(Connection connection)
        {
            Models.SitecoreConnectionModel model = new Models.SitecoreConnectionModel();
            model.AccessGuid = connection.AccessGuid;
            model.DatabaseName = connection.Database;
            model.WebRootPath = connection.Path;
            model.Url = connection.Url;
            model.Name = connection.Name;
            return model;
        }

        public void Run(Operation operation)
        {
            // Validation runs first, so bad parameters fail before any connection is initialized
            // or installed.
            ValidateParameters(operation);
            ISitecoreConnector sourceConnector = CreateConnection(operation.Source);
            ISitecoreConnector targetConnector = CreateConnection(operation.Target);
            if (sourceConnector == null)
            {
                throw new ConsoleSafeException(
                    $"Could not find connection called {operation.Source.Name} for operation {operation.Name}");
            }
            if (targetConnector == null)
            {
                throw new ConsoleSafeException(
                    $"Could not find connection called {operation.Target.Name} for operation {operation.Name}");
            }
            var operationBase = CreateOperationBase(operation, sourceConnector, targetConnector);
            Map(operationBase, operation, sourceConnector, targetConnector);
            operationBase.Execute();
        }
    }
}
