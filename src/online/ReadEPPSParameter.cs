/*
 * Reads one object from the drive at CommunicationUtilities._EEPSParameterAddress through the
 * IocReadObject communication service while holding the protocol lock. ExecuteRequest locks the
 * protocol manager and runs the service with a fixed argument array. It releases the lock in a
 * finally block, so a throwing call still unlocks. When LockProtocol returns false, no request is
 * sent and null is returned. CommService runs the same sequence with the same arguments.
 */
using CommunicationUtilities;
using ArchitectureLayer.Architecture;
using DD.SysDev.Architecture;
using Protocol.ProtocolComServices;

namespace Atv32FactorySettings.src.online
{
    internal class ReadEPPSParameter : IFactorySettingsRequest
    {
        /// <summary>
        /// Signature matches CommService: system device in, object array out.
        /// </summary>
        delegate object[] CommServiceDel(IDeviceBrick systemDevice);

        private const string _ReadObjectCommunicationServiceId = "IocReadObject";
        private const string _ActionId = "ReadEEPS";
        /// <summary>
        /// Sent as the second and third service arguments, byte values 1 and 2.
        /// </summary>
        private const byte _NbObject = 1;
        private const byte _TotalObjectsSize = 2;

        public ReadEPPSParameter()
        {
        }

        /// <summary>
        /// Same lock, call and release steps and arguments as ExecuteRequest.
        /// </summary>
        private object[] CommService(IDeviceBrick systemDevice)
        {
            object[] result = null;

            // Only a successful lock leads to the call, and only then is the lock released.
            if (systemDevice.ProtocolsManager.LockProtocol())
            {
                try
                {
                    // the params: 
                    // objectAddress, uint
                    // _NbObject, byte
                    // _TotalObjectsSize, byte
                    // read EEPS action id (1), byte
                    // default implementation id (0), byte
                    // _ActionId, string

                    result = systemDevice.ProtocolsManager.ExecuteCommunicationService(_ReadObjectCommunicationServiceId,
                        new object[] { CommunicationUtilities._EEPSParameterAddress, _NbObject, _TotalObjectsSize,
                          (byte)1, (byte)0, _ActionId });
                }
                finally
                {
                    // Runs whether the service returned or threw, so the lock is not held after
                    // this method ends.
                    systemDevice.ProtocolsManager.ReleaseProtocolLock();
                }
            }

            return result;
        }

        /// <summary>
        /// The systemDevice argument is the device whose ProtocolsManager is locked and used; null
        /// comes back when the lock fails.
        /// </summary>
        public object[] ExecuteRequest(IDeviceBrick systemDevice)
        {
            object[] result = null;

            // If the lock is refused, the method skips the read and returns null without raising
            // an error.
            if (systemDevice.ProtocolsManager.LockProtocol())
            {
                try
                {
                    // the params: 
                    // objectAddress, uint
                    // _NbObject, byte
                    // _TotalObjectsSize, byte
                    // read EEPS action id (1), byte
                    // default implementation id (0), byte
                    // _ActionId, string

                    result = systemDevice.ProtocolsManager.ExecuteCommunicationService(_ReadObjectCommunicationServiceId,
                        new object[] { CommunicationUtilities._EEPSParameterAddress, _NbObject, _TotalObjectsSize,
                          (byte)1, (byte)0, _ActionId });
                }
                finally
                {
                    // The finally block guarantees one release for each successful lock, even when
                    // the service throws.
                    systemDevice.ProtocolsManager.ReleaseProtocolLock();
                }
            }

            // Either the service's array or null; the read data is not interpreted here.
            return result;
        }
    } // class ReadEPPSParameter
}
