/*
 * Holds one connection's service and its PowerShell support connector. SitecoreWebUrl, AccessGuid
 * and Credentials are read from the service on every access, so they follow its current state. The
 * other settings can be set only inside this assembly.
 */
using SollaRo.RazlClient.CmdLets;
using SollaRo.RazlClient.Contracts;
using SollaRo.RazlClient.Support;
using System;

namespace SollaRo.RazlClient.Models
{
    public class RazlConnection
    {
        internal RazlConnection(ISitecoreRazlService service, RazlPowershellSupportConnector support)
        {
            this.Service = service;
            this.Support = support;
        }

        /// <summary>
        /// The support connector given at construction; it is internal, so callers outside the
        /// assembly see only the connection's settings.
        /// </summary>
        internal RazlPowershellSupportConnector Support;

        public string SitecoreWebUrl
        {
            get
            {
                return Service.WebServerUrl;
            }
        }

        public string DatabaseName { get; internal set; }

        public Guid AccessGuid
        {
            get
            {
                return Service.AccessGuid;
            }
        }

        internal ISitecoreRazlService Service { get; set; }

        public bool ReadOnly { get; internal set; }
        public string Name { get; internal set; }
        public int ReadThreads { get; internal set; }
        public int WriteThreads { get; internal set; }
        public IRazlCredentials Credentials
        {
            get
            {
                return Service.Credentials;
            }
        }
    }
}
