using SollaRo.Razl.API;

namespace SollaRo.Razl.Credentials
{
    /// <summary>
    /// One set of username/password credentials.
    /// </summary>
    internal class Credential
    {
        /// <summary>
        /// The type of credential that is being represented.
        /// </summary>
        public CredentialType CredentialType { get; }

        /// <summary>
        /// The name of the application that the <see cref="UserName"/> and <see cref="Password"/> apply to.
        /// </summary>
        public string ApplicationName { get; }

        /// <summary>
        /// The username that applies to the <see cref="ApplicationName"/>.
        /// </summary>
        public string UserName { get; }

        /// <summary>
        /// The password that applies to the <see cref="ApplicationName"/>.
        /// </summary>
        public string Password { get; }

        /// <summary>
        /// Intializes a new instance of the <see cref="Credential"/> class.
        /// </summary>
        /// <param name="credentialType">The type of credential being stored.</param>
        /// <param name="applicationName">The name of the application to which the given user name and password apply.</param>
        /// <param name="userName">The user name for the given application.</param>
        /// <param name="password">The password for the given application.</param>
        public Credential(CredentialType credentialType, string applicationName, string userName, string password)
        {
            // No argument is validated; null values are stored as given.
            ApplicationName = applicationName;
            UserName = userName;
            Password = password;
            CredentialType = credentialType;

        }
    }
}
