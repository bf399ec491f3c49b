using System;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Xml.Linq;

namespace SollaRo.RazlClient.Services
{
    /// <summary>
    /// A channel factory whose endpoint is a BasicHttpBinding for the given address, sized and
    /// timed by the first basicHttpBinding binding of the given configuration file (the desktop
    /// program's Razl.exe.config) where that file exists. The file is read here because a host
    /// such as PowerShell has its own application configuration.
    /// </summary>
    public class CustomConfigChannelFactory<T> : ChannelFactory<T>
    {
        public CustomConfigChannelFactory(string configurationPath, Uri address)
            : base(CreateBinding(configurationPath), new EndpointAddress(address))
        {
        }

        private static BasicHttpBinding CreateBinding(string configurationPath)
        {
            var binding = new BasicHttpBinding();
            if (!File.Exists(configurationPath)) return binding;

            var settings = XDocument.Load(configurationPath)
                .Descendants("basicHttpBinding").Elements("binding").FirstOrDefault();
            if (settings == null) return binding;

            foreach (var attribute in settings.Attributes())
            {
                switch (attribute.Name.LocalName)
                {
                    case "maxReceivedMessageSize": binding.MaxReceivedMessageSize = long.Parse(attribute.Value); break;
                    case "maxBufferSize": binding.MaxBufferSize = int.Parse(attribute.Value); break;
                    case "openTimeout": binding.OpenTimeout = TimeSpan.Parse(attribute.Value); break;
                    case "closeTimeout": binding.CloseTimeout = TimeSpan.Parse(attribute.Value); break;
                    case "sendTimeout": binding.SendTimeout = TimeSpan.Parse(attribute.Value); break;
                    case "receiveTimeout": binding.ReceiveTimeout = TimeSpan.Parse(attribute.Value); break;
                }
            }
            return binding;
        }
    }
}
