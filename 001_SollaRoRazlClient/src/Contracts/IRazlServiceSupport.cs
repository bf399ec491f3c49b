/*
 * Callbacks for reporting busy state, status, errors and deactivation, and for requesting
 * connector installation or an access GUID.
 */
namespace SollaRo.RazlClient.Contracts
{
    public interface IRazlServiceSupport
    {
        void OnConnectorBusy(bool isBusy);
        void InstallConnector();
        void SetAccessGuid();
        void LogError(string message, System.Exception ex);
        void HandleServiceDeactivated();
        void OnStatusChange(string message);
    }
}
