/*
 * Hands out UDM device instances so that all instances of one UPOS category share a single
 * UDMClient connected to the configured host and port, while different categories get separate
 * clients. State lives in three static maps: the client per category, that client's count of live
 * instances (both guarded by the lock on udmClients), and the category of each handed-out instance
 * (guarded by its own lock). createInstance raises the count before asking the client for an
 * instance. releaseInstance and the failure path lower it through removeDeviceInstance, which
 * disposes the client when its last instance goes.
 */
using System;
using System.Collections.Generic;

using log4net;

namespace BelleTor.UDM.Client
{
    #region OnePerCategoryUDMDeviceInstanceFactory

    internal sealed class OnePerCategoryUDMDeviceInstanceFactory :
        Contract.IUDMDeviceInstanceFactory
    {
        /// <summary>
        /// Returns null when the client cannot create an instance. In that case the count raised
        /// here is undone, so a category whose first creation fails ends with no client at all.
        /// </summary>
        public Contract.IUDMDeviceInstance createInstance(string uposCategory)
        {
            if (uposCategory == null)
            {
                throw new ArgumentNullException(
                    "createInstance: uposCategory parameter is null");
            }

            UDMClient udmClient;
            Contract.IUDMDeviceInstance udmDevice;
                                                             
            lock (udmClients)
            {
                // The first request for a category connects a new client and counts it as 1. Later
                // requests reuse it, e.g. a second call for the same category makes the count 2.
                if (!udmClients.ContainsKey(uposCategory))
                {
                    udmClients.Add(uposCategory,
                        new UDMClient(
                            ConfigurationManager.Configuration.Host, 
                            ConfigurationManager.Configuration.Port));

                    udmClientInstances.Add(uposCategory, 1);

                    log.DebugFormat( // verbose log
                                     "createInstance: UDM client for category {0} created",
                                     uposCategory);
                }
                else
                {
                    udmClientInstances[uposCategory] =
                      udmClientInstances[uposCategory] + 1;
                }
                // Read under the lock on udmClients; the entry stays in place after it because this
                // call's own count keeps it above zero.
                udmClient = udmClients[uposCategory];
            }

            // Calls on one client are serialized by locking the client itself;
            // removeDeviceInstance takes the udmClients lock while this lock is held.
            lock (udmClient)
            {
                udmDevice = udmClient.createInstanceFor(uposCategory);
                if (udmDevice == null)
                {
                    log.DebugFormat(  // verbose log
                                      "createInstance: UDM device instance creation for category {0} failed",
                                      uposCategory);

                    // Undoes the increment made above. Example: the first request for a category
                    // fails with the count at 1, so both map entries are removed and the client is
                    // disposed.
                    removeDeviceInstance(udmClient, uposCategory);
                }
            }

            if (udmDevice != null)
            {
                // Written under its own lock, like the other two maps.
                lock (udmInstanceCategory)
                {
                    udmInstanceCategory[udmDevice] = uposCategory;
                }
            }

            log.DebugFormat(  // verbose log
                              "createInstance: UDM device instance for category {0} created",
                              uposCategory);

            return udmDevice;
        }

        /// <summary>
        /// Throws ArgumentException for an instance this factory did not hand out or has already
        /// released, because the category entry is removed at the end of a release.
        /// </summary>
        public void releaseInstance(Contract.IUDMDeviceInstance instance)
        {
            if (instance == null)
            {
                throw new ArgumentNullException(
                    "releaseInstance: instance parameter is null");
            }

            string uposCategory;
            lock (udmInstanceCategory)
            {
                if (!udmInstanceCategory.ContainsKey(instance))
                {
                    throw new ArgumentException(
                        "releaseInstance: instance object unknown");
                }

                uposCategory = udmInstanceCategory[instance];
            }

            UDMClient udmClient;
            lock (udmClients)
            {
                udmClient = udmClients[uposCategory];
            }

            lock (udmClient)
            {
                // Only an instance that still reports a connection is released at the client; the
                // count is lowered either way.
                if (!instance.Disconnected)
                {
                    udmClient.releaseInstance(instance as UDMDeviceInstance);
                }
                removeDeviceInstance(udmClient, uposCategory);
            }

            lock (udmInstanceCategory)
            {
                udmInstanceCategory.Remove(instance);
            }

            log.DebugFormat( // verbose log
                             "releaseInstance: UDM device instance for category {0} released",
                             uposCategory);
        }

        /// <summary>
        /// Lowers the instance count of a category. At 1 it removes both map entries and disposes
        /// the client, so the next createInstance for that category connects a new one. The
        /// category must have an entry, or the indexer throws KeyNotFoundException.
        /// </summary>
        private static void removeDeviceInstance(UDMClient udmClient,
                                                                                 string uposCategory)
        {
            lock (udmClients)
            {
                if (udmClientInstances[uposCategory] == 1)
                {
                    log.DebugFormat( // verbose log
                                     "UDM client for category {0} will be disposed since last UDM instance released",
                                     uposCategory);

                    udmClientInstances.Remove(uposCategory);
                    udmClients.Remove(uposCategory);
                    udmClient.Dispose();
                }
                else
                {
                    udmClientInstances[uposCategory] =
                      udmClientInstances[uposCategory] - 1;
                }
            }
        }

        #region logger

        private static readonly log4net.ILog log =
            LogManager.GetLogger(typeof(OnePerCategoryUDMDeviceInstanceFactory));

        #endregion

        #region state objects

        /// <summary>
        /// Static, so every factory object shares it; its lock also guards udmClientInstances.
        /// </summary>
        private static readonly Dictionary<string, UDMClient>
                        udmClients = new Dictionary<string, UDMClient>();

        private static readonly Dictionary<string, int>
          udmClientInstances = new Dictionary<string, int>();

        /// <summary>
        /// Keys are the instances returned by createInstance; the value is the category needed to
        /// find the shared client again on release.
        /// </summary>
        private static readonly Dictionary<Contract.IUDMDeviceInstance, string>
          udmInstanceCategory = new Dictionary<Contract.IUDMDeviceInstance, string>();

        #endregion
    }

    #endregion

}
