using System;
using System.Configuration;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;

namespace DALVELIA.iCart.Proxies
{
    /// <summary>
    /// A channel factory whose endpoint is read from a client config file given by path, not from
    /// the running program's own config. The endpoint is built before the base constructor runs,
    /// because Mono's ChannelFactory constructor already creates the description.
    /// </summary>
    public class CustomClientChannel<T> : ChannelFactory<T>
    {
        public CustomClientChannel(string endpointName, string configFile)
            : this(endpointName, configFile, string.Empty)
        {
        }

        /// <summary>
        /// A non-empty url replaces the config file's address.
        /// </summary>
        public CustomClientChannel(string endpointName, string configFile, string url)
            : base(LoadEndpoint(endpointName, configFile, url))
        {
        }

        private static ServiceEndpoint LoadEndpoint(string endpointName, string configFile, string url)
        {
            ExeConfigurationFileMap map = new ExeConfigurationFileMap();
            map.ExeConfigFilename = configFile;
            Configuration config = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
            ServiceModelSectionGroup serviceModel = ServiceModelSectionGroup.GetSectionGroup(config);

            foreach (ChannelEndpointElement endpoint in serviceModel.Client.Endpoints)
            {
                if (endpoint.Name != endpointName)
                    continue;

                BindingCollectionElement bindings = serviceModel.Bindings[endpoint.Binding];
                Binding binding = (Binding)Activator.CreateInstance(bindings.BindingType);
                foreach (IBindingConfigurationElement bindingConfiguration in bindings.ConfiguredBindings)
                {
                    if (bindingConfiguration.Name == endpoint.BindingConfiguration)
                        bindingConfiguration.ApplyConfiguration(binding);
                }

                string address = string.IsNullOrEmpty(url) ? endpoint.Address.ToString() : url;
                return new ServiceEndpoint(ContractDescription.GetContract(typeof(T)), binding, new EndpointAddress(address));
            }

            throw new ConfigurationErrorsException("No client endpoint named '" + endpointName + "' in " + configFile);
        }
    }
}
