/*
 * Hands out UDM device instances for any UPOS category from one UDMClient shared by all
 * categories, created on first use from the configured host and port. Every step runs under
 * singletonLock. The list of handed-out instances decides the client's lifetime: when it becomes
 * empty, the client is disposed and cleared, so the next createInstance connects a new one.
 */
using System;
using System.Collections.Generic;

using log4net;

namespace BelleTor.UDM.Client
{
    #region SingletonUDMDeviceInstanceFactory

    internal sealed class SingletonUDMDeviceInstanceFactory :
        Contract.IUDMDeviceInstanceFactory
    {
        #region logger

        private static readonly log4net.ILog log =
            LogManager.GetLogger(typeof(SingletonUDMDeviceInstanceFactory));

        #endregion

        public Contract.IUDMDeviceInstance createInstance(string uposCategory)
        {
            if (uposCategory == null)
            {
                throw new ArgumentNullException(
                    "createInstance: uposCategory parameter is null");
            }

            Contract.IUDMDeviceInstance udmDeviceInstance;
            lock (singletonLock)
            {
                if (singletonUDMClient == null)
                {
                    singletonUDMClient =
                        new UDMClient(ConfigurationManager.Configuration.Host,
                                                    ConfigurationManager.Configuration.Port);

                    log.Debug("new UDM client created");
                }

                // A null result is returned as is and not recorded, so it needs no release; the
                // client then stays open even with no listed instances.
                udmDeviceInstance = singletonUDMClient.createInstanceFor(uposCategory);

                if (udmDeviceInstance != null)
                {
                    createdInstances.Add(udmDeviceInstance);
                    return udmDeviceInstance;
                }
            }

            return null;
        }

        public void releaseInstance(Contract.IUDMDeviceInstance instance)
        {
            if (instance == null)
            {
                throw new ArgumentNullException(
                    "releaseInstance: instance parameter is null");
            }

            lock (singletonLock)
            {
                // Only an instance that still reports a connection is released at the client, and
                // this happens before the list checks below.
                if (!instance.Disconnected)
                {
                    singletonUDMClient.releaseInstance(instance as UDMDeviceInstance);
                }

                if (createdInstances.Count <= 0)
                {
                    throw new InvalidOperationException("no instance left to release");
                }

                if (!createdInstances.Contains(instance))
                {
                    throw new ArgumentException("instance unkown");
                }

                createdInstances.Remove(instance);

                // When the last listed instance is released, the client is disposed and the field
                // set to null, which makes the next createInstance build a new client.
                if (createdInstances.Count <= 0)
                {
                    singletonUDMClient.Dispose();
                    singletonUDMClient = null;

                    log.Debug("UDM client disposed since last UDM instance released");
                }
            }
        }

        #region state

        /// <summary>
        /// Static, so one client is shared by every factory object; null means none is connected
        /// yet or the last one was disposed.
        /// </summary>
        private static UDMClient singletonUDMClient = null;
        private static object singletonLock = new object();

        private static List<Contract.IUDMDeviceInstance> createdInstances =
            new List<Contract.IUDMDeviceInstance>();

        #endregion
    }

    #endregion

}
