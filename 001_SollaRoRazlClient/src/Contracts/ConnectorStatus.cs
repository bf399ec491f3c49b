/*
 * Result of GetConnectorStatus: either Ready or one reason the connector cannot be used.
 */
namespace SollaRo.RazlClient.Contracts
{
    public enum ConnectorStatus
    {
        Ready,
        NotInstalled,
        OldVersion,
        InvalidAccessGuid,
        Deactivated,
        NeedCredentials,
        AccessDenied,
        ServerNotFound
    }
}
