/*
 * Registers a Keylock service object with POS for .NET through the ServiceObject attribute, and
 * holds the lock object that keeps opening and closing of its UDM device connection from running
 * at the same time.
 */
using System.Runtime.CompilerServices;
using log4net;
using Microsoft.PointOfService;
using BelleTor.UDM.Client.Contract;

namespace BelleTor.UDM.Client
{
    [ServiceObject("Keylock", "KeylockUDMAdapter", "Generic adapter class for Keylock category for accessing JavaPOS Keylock device service via UDM", 1, 12)]//1.12
    public partial class UDMKeylock : Keylock
    {
        #region Device Instance and event handler management

        /// <summary>
        /// instance for synchronizing opening and closing of device explicitly
        /// </summary>
        private readonly object creationLock = new object();

        #endregion

        #region logging facility
        public UDMKeylock()
        {
        }
        /// <summary>
        /// Shared by all instances; the logging helpers check its IsDebugEnabled before they format
        /// anything.
        /// </summary>
        private static readonly ILog log =
                    LogManager.GetLogger(typeof(UDMKeylock));

        #endregion
    }
}
