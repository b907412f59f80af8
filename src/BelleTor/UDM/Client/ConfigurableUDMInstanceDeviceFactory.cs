/*
 * Chooses one device instance factory from the loaded configuration when it is built, and forwards
 * every create and release call to that factory. Reading ConfigurationManager.Configuration runs
 * that class's static constructor first, so the configuration file is read before the strategy is
 * checked.
 */
using log4net;
using BelleTor.UDM.Client.Contract;

namespace BelleTor.UDM.Client
{
    sealed class ConfigurableUDMInstanceDeviceFactory : IUDMDeviceInstanceFactory
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ConfigurableUDMInstanceDeviceFactory));
        private readonly IUDMDeviceInstanceFactory configuredFactory;


        internal ConfigurableUDMInstanceDeviceFactory()
        {
            switch (ConfigurationManager.Configuration.ClientCreationStrategy)
            {
                case Configuration.UDMClientCreationStrategy.OnePerCategory :
                    configuredFactory = new OnePerCategoryUDMDeviceInstanceFactory();
                    log.Debug("OnePerCategoryUDMDeviceInstanceFactory instantiated");
                    break;

                case Configuration.UDMClientCreationStrategy.Singleton:
                    configuredFactory = new SingletonUDMDeviceInstanceFactory();
                    log.Debug("SingletonUDMDeviceInstanceFactory instantiated");
                    break;

                // Any strategy value other than the two named ones falls back to the singleton
                // factory, and this is logged at debug level only.
                default:
                    configuredFactory = new SingletonUDMDeviceInstanceFactory();
                    log.DebugFormat("configured client creation strategy {0} is unknown - SingletonUDMDeviceInstanceFactory instantiated instead",
                                    ConfigurationManager.Configuration.ClientCreationStrategy);
                    break;
            }
        }
        #region IUDMDeviceInstanceFactory
        public IUDMDeviceInstance createInstance(string uposCategory)
        {
            return configuredFactory.createInstance(uposCategory);
        }
        public void releaseInstance(IUDMDeviceInstance instance)
        {
            // Instances go back to the factory that created them, because both calls use the same
            // configuredFactory.
            configuredFactory.releaseInstance(instance);
        }
        #endregion
    }
}
