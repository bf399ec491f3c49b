/*
 * Settable username and password pair for IRazlCredentials; the password is held as a plain
 * string.
 */
using SollaRo.RazlClient.Contracts;
using System.Security;

namespace SollaRo.RazlClient.Models
{
    class CmdletCredentials : IRazlCredentials
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
