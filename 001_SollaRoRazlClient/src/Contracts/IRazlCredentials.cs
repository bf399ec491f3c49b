/*
 * Supplies a read-only username and password for connecting to the service.
 */
namespace SollaRo.RazlClient.Contracts
{
    public interface IRazlCredentials
    {
        string Username { get; }
        string Password { get; }
    }
}
